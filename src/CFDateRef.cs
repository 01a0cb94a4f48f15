/*
 * Converts between .NET DateTime and native CFDate objects. Creation turns the date into seconds
 * since 2001-01-01 UTC, the CoreFoundation reference date. Reading formats the native date with a
 * date formatter and parses the six numeric fields back into a DateTime. Equality accepts the same
 * handle or values equal to the second.
 */
using System;
namespace CoreFoundation
{
	/// <summary>
	/// CFDateRef Wrapper
	/// </summary>
	public class CFDateRef : CFPropertyListRef
	{

		/// <summary>
		/// Creates a new CFDateRef from a date
		/// </summary>
		public CFDateRef(DateTime date)
		{
			// For example, 2001-01-02 00:00 UTC gives 86400 seconds. Local times are converted to
			// UTC first, and dates before 2001 give negative values.
			double value = (date.ToUniversalTime () - new System.DateTime (2001, 01, 01, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
			_Handle = CoreFoundation.CFDateCreate (IntPtr.Zero, value);
		}

		/// <summary>
		/// Call to import an existing CFDateRef from a handle
		/// </summary>
		public CFDateRef(IntPtr handle)
		{
			this._Handle = handle;
		}

		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		public DateTime Value {
			get{
				// The slash-separated pattern yields year, month, day, hour, minute and second in
				// that order. Fractional seconds are dropped, and the resulting DateTime has an
				// unspecified Kind.
				string [] date = ToString ("yyyy/MM/dd/HH/mm/ss").Split('/');
				int year = System.Convert.ToInt32(date[0]);
				int month = System.Convert.ToInt32(date[1]);
				int day = System.Convert.ToInt32(date[2]);
				int hour = System.Convert.ToInt32(date[3]);
				int minute = System.Convert.ToInt32(date[4]);
				int second = System.Convert.ToInt32(date[5]);
				return new DateTime(year, month, day, hour, minute, second);
			}
		}

		public CFComparisonResult Compare(CFDateRef otherDate)
		{
			return CoreFoundation.CFDateCompare (_Handle, otherDate._Handle, IntPtr.Zero);
		}

		public override bool Equals (object obj)
		{
			if (obj is CFDateRef && (((CFDateRef)obj)._Handle == this._Handle || ((CFDateRef)obj).Value == this.Value))
				return true;
			return false;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public string ToString(string format)
		{
			IntPtr formatter = CoreFoundation.CFDateFormatterCreate (IntPtr.Zero, IntPtr.Zero, CFDateFormatterStyle.kCFDateFormatterShortStyle, CFDateFormatterStyle.kCFDateFormatterShortStyle);
			CoreFoundation.CFDateFormatterSetFormat (formatter, CoreFoundation.CFSTR (format));
			IntPtr dateString = CoreFoundation.CFDateFormatterCreateStringWithDate (IntPtr.Zero, formatter, _Handle);
			// The formatter is only needed to produce the string, so it is released as soon as the
			// string exists.
			CoreFoundation.CFRelease (formatter);
			return new CFStringRef (dateString).ToString ();
		}
	}

}
