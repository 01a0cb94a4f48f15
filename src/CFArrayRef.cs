namespace CoreFoundation
{
	/// <summary>
	/// CFArrayRef wrapper
	/// </summary>
	public class CFArrayRef : CFPropertyListRef
	{
		/// <summary>
		/// Gets the number of items in the array
		/// </summary>
		public int Count
		{
			get{
				return CoreFoundation.CFArrayGetCount (_Handle);
			}
		}
	}
}
