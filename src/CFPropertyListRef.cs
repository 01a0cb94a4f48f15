using System;
namespace CoreFoundation
{
	/// <summary>
	/// Base of the wrappers: holds the native handle
	/// </summary>
	public class CFPropertyListRef
	{
		/// <summary>
		/// The native object that this wrapper stands for
		/// </summary>
		public IntPtr _Handle;
	}
}
