using System;
using System.Collections.Generic;
namespace CoreFoundation.Example
{
	/// <summary>
	/// Makes one of each wrapper from values that it sets and prints what comes back
	/// </summary>
	public static class Program
	{
		public static void Main ()
		{
			CFDataRef data = new CFDataRef ("Bonjour");
			Console.WriteLine ("Data: " + data + " (" + data.Length + " bytes)");
			CFDateRef date = new CFDateRef (new DateTime (2024, 3, 9, 12, 5, 7));
			Console.WriteLine ("Date: " + date.ToString ("dd/MM/yyyy HH:mm:ss"));
			CFNumberRef number = new CFNumberRef (2.5);
			Console.WriteLine ("Number: " + number + " (" + number.Type + ")");
			CFMutableArrayRef array = new CFMutableArrayRef (new List<CFPropertyListRef> { data, date });
			array.AppendValue (number);
			array.RemoveValueAtIndex (0);
			Console.WriteLine ("Array: " + array.Count + " items");
		}
	}
}
