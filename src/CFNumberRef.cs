/*
 * Wraps native CFNumber objects for five boxed .NET types: long, int, short, double and float. The
 * constructor serializes the value with BitConverter into an eight-byte unmanaged buffer tagged
 * with the matching CFNumberType. Value asks the native number for its own type, reads it into
 * such a buffer and converts the leading bytes to the corresponding .NET type. The equality
 * operators and Equals(object) count two wrappers as equal when they share a handle or their boxed
 * values are equal.
 */
using System;
using System.Runtime.InteropServices;
namespace CoreFoundation
{
	/// <summary>
	/// CFNumberRef wrapper
	/// </summary>
	public class CFNumberRef : CFPropertyListRef
	{
		public CFNumberRef(object value)
		{
			byte[] number = null;
			CFNumberType type;
				// The value must be boxed as exactly one of these five types; a byte, uint or
				// decimal, for example, falls through to the exception.
				if(value is long){
					number = BitConverter.GetBytes((long)value);
				type = CFNumberType.kCFNumberSInt64Type;
				}
				else if(value is int)
				{
					number = BitConverter.GetBytes((int)value);
				type = CFNumberType.kCFNumberSInt32Type;
				}
				else if(value is short)
				{
					number = BitConverter.GetBytes((short)value);
				type = CFNumberType.kCFNumberSInt16Type;
				}
				else if(value is double)
				{
					number = BitConverter.GetBytes((double)value);
				type = CFNumberType.kCFNumberDoubleType;
				}
				else if(value is float)
				{
					number = BitConverter.GetBytes((float)value);
					type = CFNumberType.kCFNumberFloat32Type;
				}
				else
					throw new System.Exception("Erreur lors de la création du CFNumberRef");
			// Eight bytes fit the largest case, long or double. Only number.Length bytes are
			// copied, for example 4 for an int.
			IntPtr numberPtr = Marshal.AllocHGlobal (sizeof (long));
			Marshal.Copy(number, 0, numberPtr, number.Length);
			// CFNumberCreate copies the value, so the buffer can be freed right after the call.
			_Handle = CoreFoundation.CFNumberCreate (IntPtr.Zero, type, numberPtr);
			Marshal.FreeHGlobal (numberPtr);
		}

		public  CFNumberRef(IntPtr handle)
		{
			_Handle = handle;
		}
		public bool IsFloatType
		{
			get{
				return CoreFoundation.CFNumberIsFloatType(_Handle);
			}
		}
		public CFNumberType Type
		{
			get{
				return CoreFoundation.CFNumberGetType(_Handle);
			}
		}
		public object Value
		{
			get{
				CFNumberType type = CoreFoundation.CFNumberGetType(_Handle);
				// The buffer is sized for the largest supported type. BitConverter reads from
				// offset 0 in the machine's byte order, which matches how the native side wrote
				// the value.
				IntPtr buffer = Marshal.AllocHGlobal(sizeof(long));
				CoreFoundation.CFNumberGetValue(_Handle, type, buffer);
				byte[] bytes = new byte[sizeof(long)];
				Marshal.Copy(buffer, bytes, 0, sizeof(long)); 
				Marshal.FreeHGlobal(buffer);
				object value = null;
				switch(type){
					case CFNumberType.kCFNumberSInt64Type:
						value = BitConverter.ToInt64(bytes, 0);
						break;
					case CFNumberType.kCFNumberSInt32Type:
					// kCFNumberIntType and kCFNumberCFIndexType (CFIndex is 32-bit here, as in CFRange)
					// are read as 32-bit values, like SInt32.
					case CFNumberType.kCFNumberIntType:
					case CFNumberType.kCFNumberCFIndexType:
						value = BitConverter.ToInt32(bytes, 0);
						break;
					case CFNumberType.kCFNumberSInt16Type:
					case CFNumberType.kCFNumberShortType:
						value = BitConverter.ToInt16(bytes, 0);
						break;
					case CFNumberType.kCFNumberFloat64Type:
					case CFNumberType.kCFNumberDoubleType:
						value = BitConverter.ToDouble(bytes, 0);
						break;
					case CFNumberType.kCFNumberFloat32Type:
					case CFNumberType.kCFNumberFloatType:
						value = BitConverter.ToSingle(bytes, 0);
						break;
					default:
						throw new System.Exception("CFNumberType non implenté : "+type);
				}
				return value;
			}
		}

		public static bool  operator != (CFNumberRef a, CFNumberRef b) 
		{
			// This is the exact negation of ==: it is true only when the handles differ and the
			// boxed values differ. Both operands are dereferenced, so neither may be null.
			if (a._Handle  != b._Handle && !object.Equals(a.Value, b.Value))
				return true;
			return false;
		}

		public static bool operator == (CFNumberRef a, CFNumberRef b) 
		{
			// object.Equals compares boxed values including their .NET type. A number read back as
			// int 5 and one read back as long 5 are therefore not equal here.
			if (a._Handle == b._Handle || object.Equals(a.Value, b.Value))
				return true;
			return false;
		}

		public CFComparisonResult Compare(CFNumberRef number)
		{
			return CoreFoundation.CFNumberCompare (_Handle, number._Handle, IntPtr.Zero);
		}

		public bool Equals(CFNumberRef number)
		{
			// CFNumberCompare compares numerically in native code, so numbers of different types
			// with equal values give kCFCompareEqualTo.
			return CoreFoundation.CFNumberCompare (_Handle, number._Handle, IntPtr.Zero) == CFComparisonResult.kCFCompareEqualTo;
		}

		public override bool Equals(Object obj)
		{
			//Check for null values and compare run-time types.
			if (obj is CFNumberRef && (((CFNumberRef)obj)._Handle == this._Handle || object.Equals(((CFNumberRef)obj).Value, this.Value)))
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString ()
		{
			// Value throws for native types not handled in its switch, so ToString throws for them
			// too.
			return Value.ToString ();
		}
	}
}
