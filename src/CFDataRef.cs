/*
 * Wraps a native CoreFoundation data object. The constructors either copy managed bytes into a
 * temporary unmanaged buffer for CFDataCreate to copy into a new object, or adopt an existing
 * handle. Each path rejects a zero handle or one whose type ID is not CFData. Length and Value
 * read the size and contents back through the native getters, and ToString decodes those bytes as
 * ASCII.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
namespace CoreFoundation
{
	/// <summary>
	/// CFDataRef wrapper
	/// </summary>
	public class CFDataRef : CFPropertyListRef
	{
		public CFDataRef (string data)
		{
			// ASCII encoding gives one byte per character, so data.Length is also the number of
			// bytes copied.
			IntPtr dataPtr = Marshal.AllocHGlobal (data.Length);
			Marshal.Copy(ASCIIEncoding.ASCII.GetBytes(data), 0, dataPtr, data.Length); 
			try{
				_Handle = CoreFoundation.CFDataCreate(IntPtr.Zero, dataPtr, data.Length);
			}
			catch{
			}
			// CFDataCreate has already copied the bytes, so the buffer can be freed here. An
			// exception from the native call is swallowed and shows up as the zero-handle check
			// below.
			Marshal.FreeHGlobal (dataPtr);
			if (_Handle == IntPtr.Zero || CoreFoundation.CFGetTypeID (_Handle) != CFTypeID.CFData) {
				throw new System.Exception ("Erreur lors de la création du CFDataRef");
			}
		}

		public CFDataRef(byte[] data)
		{
			IntPtr dataPtr = Marshal.AllocHGlobal (data.Length);
			Marshal.Copy(data, 0, dataPtr, data.Length); 
			try{
				_Handle = CoreFoundation.CFDataCreate(IntPtr.Zero, dataPtr, data.Length);
			}
			catch{
				
			}
			Marshal.FreeHGlobal (dataPtr);
			if (_Handle == IntPtr.Zero || CoreFoundation.CFGetTypeID (_Handle) != CFTypeID.CFData) {
				throw new System.Exception ("Erreur lors de la création du CFDataRef");

			}
		}

		public CFDataRef(IntPtr handle)
		{
			this._Handle = handle; 
			if (_Handle == IntPtr.Zero || CoreFoundation.CFGetTypeID (_Handle) != CFTypeID.CFData) {
				throw new System.Exception ("Erreur lors de la création du CFDataRef");
			}
		}
		public int Length
		{
			get{
				return CoreFoundation.CFDataGetLength(_Handle);
			}
		}
		public byte[] Value
		{
			get{
				int length = CoreFoundation.CFDataGetLength (_Handle);
				byte[] content = new byte[length];
				IntPtr data = CoreFoundation.CFDataGetBytePtr (_Handle);
				Marshal.Copy(data, content, 0, length);
				return content;
			}
		}
		public override string ToString ()
		{
			return ASCIIEncoding.ASCII.GetString (this.Value);
		}
	}
}
