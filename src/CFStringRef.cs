using System;
using System.Runtime.InteropServices;
namespace CoreFoundation
{
	/// <summary>
	/// CFStringRef wrapper
	/// </summary>
	public class CFStringRef : CFPropertyListRef
	{
		/// <summary>
		/// Call to import an existing CFStringRef from a handle
		/// </summary>
		public CFStringRef (IntPtr handle)
		{
			this._Handle = handle;
		}

		public override string ToString ()
		{
			// UTF-8 takes at most three bytes for each UTF-16 unit that the length counts,
			// plus the closing zero.
			int size = CoreFoundation.CFStringGetLength (_Handle) * 3 + 1;
			IntPtr buffer = Marshal.AllocHGlobal (size);
			CoreFoundation.CFStringGetCString (_Handle, buffer, size, CoreFoundation.kCFStringEncodingUTF8);
			string text = Marshal.PtrToStringUTF8 (buffer);
			Marshal.FreeHGlobal (buffer);
			return text;
		}
	}
}
