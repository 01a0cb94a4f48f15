/*
 * Xunit tests that build each wrapper from managed values and check what its properties,
 * comparisons and edits return. Every object is made through the wrappers' constructors, and the
 * array tests read items back with their own native import rather than a wrapper accessor.
 * Assert.Throws<Exception> passes only when the thrown type is exactly Exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;
namespace CoreFoundation.Tests
{
	public class CFDataRefTests
	{
		[Fact]
		public void TextAndBytesComeBack ()
		{
			CFDataRef text = new CFDataRef ("Bonjour");
			// "Bonjour" has seven ASCII characters, so it takes seven bytes.
			Assert.Equal (7, text.Length);
			Assert.Equal ("Bonjour", text.ToString ());
			// A zero byte and a byte above 127 check that the bytes come back unchanged.
			CFDataRef bytes = new CFDataRef (new byte[] { 0, 200, 7 });
			Assert.Equal (new byte[] { 0, 200, 7 }, bytes.Value);
			// Wrapping the handle of an existing data object must give the same bytes back.
			Assert.Equal (bytes.Value, new CFDataRef (bytes._Handle).Value);
		}

		[Fact]
		public void HandleOfAnotherKindThrows ()
		{
			// A number handle passed to the data constructor must be refused.
			Assert.Throws<Exception> (() => new CFDataRef (new CFNumberRef (1L)._Handle));
		}
	}

	public class CFDateRefTests
	{
		// .ci/run runs the tests outside UTC, where a shifted reference date would show here.
		static readonly DateTime Noon = new DateTime (2024, 3, 9, 12, 5, 7);

		[Fact]
		public void ValueAndPatternGiveTheDateBack ()
		{
			CFDateRef date = new CFDateRef (Noon);
			Assert.Equal (Noon, date.Value);
			Assert.Equal ("09.03.2024 12:05:07", date.ToString ("dd.MM.yyyy HH:mm:ss"));
		}

		[Fact]
		public void CompareAndEquals ()
		{
			CFDateRef earlier = new CFDateRef (Noon);
			CFDateRef later = new CFDateRef (Noon.AddSeconds (1));
			Assert.Equal (CFComparisonResult.kCFCompareLessThan, earlier.Compare (later));
			Assert.Equal (CFComparisonResult.kCFCompareGreaterThan, later.Compare (earlier));
			// The test expects two dates 300 ms apart to count as equal.
			Assert.True (earlier.Equals (new CFDateRef (Noon.AddMilliseconds (300))));
			Assert.False (earlier.Equals (later));
		}
	}

	public class CFNumberRefTests
	{
		/// <summary>
		/// Each row gives a value, the native type it should map to, and whether that type is a
		/// floating one.
		/// </summary>
		[Theory]
		[InlineData (1234567890123L, CFNumberType.kCFNumberSInt64Type, false)]
		[InlineData (-7, CFNumberType.kCFNumberSInt32Type, false)]
		[InlineData ((short) 300, CFNumberType.kCFNumberSInt16Type, false)]
		[InlineData (2.5, CFNumberType.kCFNumberDoubleType, true)]
		[InlineData (1.25f, CFNumberType.kCFNumberFloat32Type, true)]
		public void ValueComesBackWithItsType (object value, CFNumberType type, bool isFloat)
		{
			CFNumberRef number = new CFNumberRef (value);
			// The boxed Value must keep the exact managed type it was given, not just an equal
			// number.
			Assert.IsType (value.GetType (), number.Value);
			Assert.Equal (value, number.Value);
			Assert.Equal (type, number.Type);
			Assert.Equal (isFloat, number.IsFloatType);
		}

		[Fact]
		public void EqualityAndCompare ()
		{
			// Since C# 11 an int argument converts to IntPtr and picks the handle constructor.
			CFNumberRef five = new CFNumberRef ((object) 5);
			CFNumberRef otherFive = new CFNumberRef ((object) 5);
			CFNumberRef fiveDouble = new CFNumberRef (5.0);
			CFNumberRef six = new CFNumberRef (6L);
			Assert.True (five == otherFive);
			Assert.False (five != otherFive);
			Assert.True (five.Equals ((object) otherFive));
			// Equals (CFNumberRef) compares the native values; == and Equals (object) the boxed ones,
			// whose types must match too.
			Assert.True (five.Equals (fiveDouble));
			Assert.False (five.Equals ((object) fiveDouble));
			Assert.True (five != fiveDouble);
			Assert.False (five == six);
			Assert.False (five.Equals (six));
			Assert.Equal (CFComparisonResult.kCFCompareLessThan, five.Compare (six));
			Assert.Equal (CFComparisonResult.kCFCompareEqualTo, fiveDouble.Compare (five));
			Assert.Equal (CFComparisonResult.kCFCompareGreaterThan, six.Compare (fiveDouble));
		}

		[Fact]
		public void IndexTypeComesBackAsInteger ()
		{
			IntPtr value = Marshal.AllocHGlobal (4);
			Marshal.WriteInt32 (value, 42);
			// The value is created with the raw native call, so the test checks how an index-typed
			// number reads back.
			CFNumberRef index = new CFNumberRef (CoreFoundation.CFNumberCreate (IntPtr.Zero, CFNumberType.kCFNumberCFIndexType, value));
			Marshal.FreeHGlobal (value);
			// The expected boxed 42 is an int, so Value must come back as an int.
			Assert.Equal (42, index.Value);
		}

		[Fact]
		public void OtherTypeThrows ()
		{
			// A decimal has no native number type, so the constructor throws.
			Assert.Throws<Exception> (() => new CFNumberRef (1.5m));
		}
	}

	public class CFMutableArrayRefTests
	{
		/// <summary>
		/// This test-only import returns the raw item handle at an index.
		/// </summary>
		[DllImport ("CoreFoundation")]
		static extern IntPtr CFArrayGetValueAtIndex (IntPtr theArray, int idx);

		/// <summary>
		/// Shared numbers 0 to 4, so an array's contents can be given as a list of ints.
		/// </summary>
		static readonly CFNumberRef[] Numbers = Enumerable.Range (0, 5).Select (i => new CFNumberRef ((object) i)).ToArray ();

		/// <summary>
		/// Builds a mutable array whose items are the shared numbers at the given positions.
		/// </summary>
		static CFMutableArrayRef Array (params int[] items)
		{
			List<CFPropertyListRef> list = new List<CFPropertyListRef> ();
			foreach (int item in items)
				list.Add (Numbers [item]);
			return new CFMutableArrayRef (list);
		}

		static int[] Items (CFArrayRef array)
		{
			int[] items = new int[array.Count];
			for (int i = 0; i < items.Length; i++)
				items [i] = (int) new CFNumberRef (CFArrayGetValueAtIndex (array._Handle, i)).Value;
			return items;
		}

		[Fact]
		public void Edits ()
		{
			CFMutableArrayRef array = Array (0, 1);
			Assert.Equal (new[] { 0, 1 }, Items (array));
			array.AppendValue (Numbers [2]);
			array.AppendArray (Array (3));
			// The handle overload must append the same way as the wrapper overload.
			array.AppendArray (Array (4)._Handle);
			Assert.Equal (new[] { 0, 1, 2, 3, 4 }, Items (array));
			array.InsertValueAtIndex (0, Numbers [4]);
			array.SetValueAtIndex (1, Numbers [3]);
			array.ExchangeValuesAtIndices (0, 2);
			array.RemoveValueAtIndex (3);
			// Trace: [0,1,2,3,4], insert 4 at the front, set index 1 to 3, swap 0 and 2, remove
			// index 3, gives [1,3,4,3,4].
			Assert.Equal (new[] { 1, 3, 4, 3, 4 }, Items (array));
			// Replaces the three items from index 1 with only the first two new values, so
			// [1,3,4,3,4] becomes [1,0,2,4].
			array.ReplaceValues (new CFPropertyListRef[] { Numbers [0], Numbers [2], Numbers [1] }, new CFRange { Location = 1, Length = 3 }, 2);
			Assert.Equal (new[] { 1, 0, 2, 4 }, Items (array));

			CFMutableArrayRef copy = array.CreateMutableCopy ();
			Assert.Equal (Items (array), Items (copy));
			// Emptying the copy must leave the source's four items in place.
			copy.RemoveAllValues ();
			Assert.Equal (0, copy.Count);
			Assert.Equal (4, array.Count);
		}

		[Fact]
		public void IndexPastTheEndOrOtherHandleThrows ()
		{
			CFMutableArrayRef array = Array (0);
			// With one item, index 1 is past the end, and either order must throw.
			Assert.Throws<Exception> (() => array.ExchangeValuesAtIndices (0, 1));
			Assert.Throws<Exception> (() => array.ExchangeValuesAtIndices (1, 0));
			Assert.Throws<Exception> (() => new CFMutableArrayRef (new CFDataRef ("x")._Handle));
		}
	}
}
