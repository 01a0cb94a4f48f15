/*
 * Declares the managed counterparts of CoreFoundation enums and structs, plus the P/Invoke entry
 * points the wrapper classes call. Enum values are the native constants, so they pass to and from
 * the native functions unchanged, and struct fields follow the native field order. Functions named
 * with Create or Copy return a new reference that the caller owns and releases with CFRelease.
 * Getters such as CFDataGetBytePtr return pointers owned by the object.
 */
using System;
using System.Runtime.InteropServices;
namespace CoreFoundation
{
	#region CFArray

	/// <summary>
	/// Native comparison functions return -1, 0 or 1, which map to these three members in order.
	/// </summary>
	public enum CFComparisonResult : int
	{
		kCFCompareLessThan = -1,
		kCFCompareEqualTo,
		kCFCompareGreaterThan,
	}

	/// <summary>
	/// Location is the first index and Length the item count, so Location 0 with Length n covers a
	/// whole array of n items. The struct is passed by value to the native array functions.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CFRange
	{
		public int Location;
		public int Length;
	};

	#endregion

	#region CFDate

	/// <summary>
	/// Mirrors the native Gregorian date record: month through minute are single signed bytes, and
	/// second is a double that can carry fractions.
	/// </summary>
	public struct CFGregorianDate
	{
		public int year;
		public sbyte month;
		public sbyte day;
		public sbyte hour;
		public sbyte minute;
		public double second;
	};

	/// <summary>
	/// These are bit flags combined with OR; for example, Years | Days gives 5.
	/// kCFGregorianAllUnits sets the low 24 bits, since 16777215 is 0xFFFFFF.
	/// </summary>
	public enum CFGregorianUnitFlags : int
	{
		kCFGregorianUnitsYears = 1,
		kCFGregorianUnitsMonths = 2,
		kCFGregorianUnitsDays = 4,
		kCFGregorianUnitsHours = 8,
		kCFGregorianUnitsMinutes = 16,
		kCFGregorianUnitsSeconds = 32,
		kCFGregorianAllUnits = 16777215
	}

	public struct CFGregorianUnits
	{
		public int years;
		public int months;
		public int days;
		public int hours;
		public int minutes;
		public double seconds;
	};

	#endregion 

	#region CFDateFormatter

	public enum CFDateFormatterStyle
	{
		kCFDateFormatterNoStyle = 0,
		kCFDateFormatterShortStyle = 1,
		kCFDateFormatterMediumStyle = 2,
		kCFDateFormatterLongStyle = 3,
		kCFDateFormatterFullStyle = 4
	}

	#endregion

	#region CFNumber
	/// <summary>
	/// kCFNumberMaxType shares the value 14 with kCFNumberCFIndexType, so it marks the highest
	/// valid type rather than adding a new one.
	/// </summary>
	public enum CFNumberType : int
	{
		kCFNumberSInt8Type = 1,
		kCFNumberSInt16Type = 2,
		kCFNumberSInt32Type = 3,
		kCFNumberSInt64Type = 4,
		kCFNumberFloat32Type = 5,
		kCFNumberFloat64Type = 6,
		kCFNumberCharType = 7,
		kCFNumberShortType = 8,
		kCFNumberIntType = 9,
		kCFNumberLongType = 10,
		kCFNumberLongLongType = 11,
		kCFNumberFloatType = 12,
		kCFNumberDoubleType = 13,
		kCFNumberCFIndexType = 14,
		kCFNumberMaxType = 14
	};
	#endregion

	#region CFPropertyList

	public enum CFPropertyListFormat : int
	{
		kCFPropertyListOpenStepFormat = 1,
		kCFPropertyListXMLFormat_v1_0 = 100,
		kCFPropertyListBinaryFormat_v1_0 = 200
	}

	public enum CFPropertyListMutabilityOptions : int
	{
		kCFPropertyListImmutable = 0,
		kCFPropertyListMutableContainers = 1,
		kCFPropertyListMutableContainersAndLeaves = 2
	}

	#endregion

	#region CFString

	/// <summary>
	/// These flags combine bitwise; for example, case-insensitive plus numeric comparison gives 65.
	/// </summary>
	public enum CFStringCompareFlags : int
	{
		kCFCompareCaseInsensitive = 1,
		kCFCompareBackwards = 4,
		kCFCompareAnchored = 8,
		kCFCompareNonliteral = 16,
		kCFCompareLocalized = 32,
		kCFCompareNumerically = 64,
		kCFCompareDiacriticInsensitive = 128,
		kCFCompareWidthInsensitive = 256,
		kCFCompareForcedOrdering = 512
	}

	#endregion

	#region CFType

	/// <summary>
	/// The wrapper constructors compare these values with CFGetTypeID results to confirm that a
	/// handle refers to the expected kind of object.
	/// </summary>
	public enum CFTypeID : int
	{
		CFString = 7,
		CFDictionary = 17,
		CFArray = 18,
		CFData = 19,
		CFBoolean = 21,
		CFNumber = 22,
		CFDate = 256
	}

	#endregion

	#region Native calls

	/// <summary>
	/// The calls into the native CoreFoundation library
	/// </summary>
	public static class CoreFoundation
	{
		/// <summary>
		/// CoreFoundation's encoding value for UTF-8, which matches how CFStringCreateWithCString
		/// marshals its string argument.
		/// </summary>
		public const uint kCFStringEncodingUTF8 = 0x08000100;

		/// <summary>
		/// Gives the native string handle for a .NET string
		/// </summary>
		public static IntPtr CFSTR (string text)
		{
			// Each call creates a new native string that the caller owns, so repeated calls with
			// the same text give distinct objects.
			return CFStringCreateWithCString (IntPtr.Zero, text, kCFStringEncodingUTF8);
		}

		[DllImport ("CoreFoundation")]
		public static extern CFTypeID CFGetTypeID (IntPtr cf);
		[DllImport ("CoreFoundation")]
		public static extern void CFRelease (IntPtr cf);

		/// <summary>
		/// LPUTF8Str marshals the .NET string as a null-terminated UTF-8 buffer, matching the
		/// encoding argument that CFSTR passes.
		/// </summary>
		[DllImport ("CoreFoundation")]
		public static extern IntPtr CFStringCreateWithCString (IntPtr alloc, [MarshalAs (UnmanagedType.LPUTF8Str)] string cStr, uint encoding);
		[DllImport ("CoreFoundation")]
		public static extern int CFStringGetLength (IntPtr theString);
		/// <summary>
		/// A native Boolean is one byte, which is why this call and the other bool-returning calls
		/// use I1 return marshaling.
		/// </summary>
		[DllImport ("CoreFoundation")]
		[return: MarshalAs (UnmanagedType.I1)]
		public static extern bool CFStringGetCString (IntPtr theString, IntPtr buffer, int bufferSize, uint encoding);

		[DllImport ("CoreFoundation")]
		public static extern IntPtr CFDataCreate (IntPtr alloc, IntPtr bytes, int length);
		[DllImport ("CoreFoundation")]
		public static extern int CFDataGetLength (IntPtr theData);
		/// <summary>
		/// The returned pointer points into the data object's own storage and is valid only while
		/// that object lives, so callers copy the bytes out of it.
		/// </summary>
		[DllImport ("CoreFoundation")]
		public static extern IntPtr CFDataGetBytePtr (IntPtr theData);

		[DllImport ("CoreFoundation")]
		public static extern IntPtr CFDateCreate (IntPtr alloc, double at);
		[DllImport ("CoreFoundation")]
		public static extern CFComparisonResult CFDateCompare (IntPtr theDate, IntPtr otherDate, IntPtr context);
		[DllImport ("CoreFoundation")]
		public static extern IntPtr CFDateFormatterCreate (IntPtr alloc, IntPtr locale, CFDateFormatterStyle dateStyle, CFDateFormatterStyle timeStyle);
		[DllImport ("CoreFoundation")]
		public static extern void CFDateFormatterSetFormat (IntPtr formatter, IntPtr formatString);
		[DllImport ("CoreFoundation")]
		public static extern IntPtr CFDateFormatterCreateStringWithDate (IntPtr alloc, IntPtr formatter, IntPtr date);

		[DllImport ("CoreFoundation")]
		public static extern IntPtr CFNumberCreate (IntPtr alloc, CFNumberType theType, IntPtr valuePtr);
		[DllImport ("CoreFoundation")]
		public static extern CFNumberType CFNumberGetType (IntPtr number);
		[DllImport ("CoreFoundation")]
		[return: MarshalAs (UnmanagedType.I1)]
		public static extern bool CFNumberGetValue (IntPtr number, CFNumberType theType, IntPtr valuePtr);
		[DllImport ("CoreFoundation")]
		[return: MarshalAs (UnmanagedType.I1)]
		public static extern bool CFNumberIsFloatType (IntPtr number);
		[DllImport ("CoreFoundation")]
		public static extern CFComparisonResult CFNumberCompare (IntPtr number, IntPtr otherNumber, IntPtr context);

		/// <summary>
		/// A zero callBacks pointer means the array neither retains nor releases its values. Each
		/// appended handle must therefore stay alive for as long as the array uses it.
		/// </summary>
		[DllImport ("CoreFoundation")]
		public static extern IntPtr CFArrayCreateMutable (IntPtr alloc, int capacity, IntPtr callBacks);
		[DllImport ("CoreFoundation")]
		public static extern IntPtr CFArrayCreateMutableCopy (IntPtr alloc, int capacity, IntPtr theArray);
		[DllImport ("CoreFoundation")]
		public static extern int CFArrayGetCount (IntPtr theArray);
		[DllImport ("CoreFoundation")]
		public static extern void CFArrayAppendValue (IntPtr theArray, IntPtr value);
		[DllImport ("CoreFoundation")]
		public static extern void CFArrayAppendArray (IntPtr theArray, IntPtr otherArray, CFRange otherRange);
		[DllImport ("CoreFoundation")]
		public static extern void CFArrayInsertValueAtIndex (IntPtr theArray, int idx, IntPtr value);
		[DllImport ("CoreFoundation")]
		public static extern void CFArraySetValueAtIndex (IntPtr theArray, int idx, IntPtr value);
		[DllImport ("CoreFoundation")]
		public static extern void CFArrayRemoveValueAtIndex (IntPtr theArray, int idx);
		[DllImport ("CoreFoundation")]
		public static extern void CFArrayRemoveAllValues (IntPtr theArray);
		[DllImport ("CoreFoundation")]
		public static extern void CFArrayExchangeValuesAtIndices (IntPtr theArray, int idx1, int idx2);
		/// <summary>
		/// The IntPtr array is passed as a pointer to its first element, and newCount tells the
		/// native side how many entries to read from it.
		/// </summary>
		[DllImport ("CoreFoundation")]
		public static extern void CFArrayReplaceValues (IntPtr theArray, CFRange range, IntPtr[] newValues, int newCount);
	}

	#endregion
}
