using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
namespace CoreFoundation
{
	public class CFMutableArrayRef : CFArrayRef
	{
		/// <summary>
		/// Creates a new CFMutableArrayRef
		/// </summary>
		/// <param name="array">Initial items</param>
		public CFMutableArrayRef (List<CFPropertyListRef> array)
		{

			// The capacity is only a hint; a null callbacks pointer means the native array neither
			// retains nor releases the handles it stores.
			_Handle = CoreFoundation.CFArrayCreateMutable (IntPtr.Zero, array.Count,IntPtr.Zero);

			// A null handle or a handle of another type means native creation failed, so nothing
			// is appended.
			if (_Handle == IntPtr.Zero || CoreFoundation.CFGetTypeID (_Handle) != CFTypeID.CFArray) {
				throw new System.Exception ("Erreur lors de la création du CFMutableArrayRef");
			}
			else
			{
				foreach(CFPropertyListRef prop in array)
				{
					// Items are appended in list order, so index i of the native array matches
					// index i of the list.
					AppendValue(prop._Handle);
				}
			}
		}

		/// <summary>
		/// Creates new CFMutableArrayRef
		/// </summary>
		/// <param name="capacity">Optional initial capacity for the array</param>
		public CFMutableArrayRef (int capacity = 0)
		{
			// A native call failure is swallowed here and surfaces as the exception below, because
			// _Handle stays zero.
			try{
			_Handle = CoreFoundation.CFArrayCreateMutable (IntPtr.Zero, capacity,IntPtr.Zero);
			}
			catch{

			}
			if (_Handle == IntPtr.Zero || CoreFoundation.CFGetTypeID (_Handle) != CFTypeID.CFArray) {
				throw new System.Exception ("Erreur lors de la création du CFMutableArrayRef");
			}
		}

		/// <summary>
		/// Call to import an existing CFMutableArrayRef from a handle
		/// </summary>
		public CFMutableArrayRef (IntPtr handle)
		{
			this._Handle = handle;
			// The handle is wrapped as is, with no extra retain, so the caller keeps ownership.
			if (_Handle == IntPtr.Zero || CoreFoundation.CFGetTypeID (_Handle) != CFTypeID.CFArray) {
				throw new System.Exception ("CFMutableArrayRef invalide");
			}
		}

		/// <summary>
		/// Appends the contents of another array to this array
		/// </summary>
		public void AppendArray(CFArrayRef array)
		{
			// The range covers the whole source array, from index 0 through Count items.
			CoreFoundation.CFArrayAppendArray (_Handle, array._Handle, new CFRange (){ Length = array.Count, Location = 0 });
		}

		/// <summary>
		/// Appends the contents of another array to this array
		/// </summary>
		public void AppendArray(IntPtr array)
		{
			// The count is read from the native array itself, so the handle has to refer to a live
			// CFArray.
			CoreFoundation.CFArrayAppendArray (_Handle, array, new CFRange (){ Length = CoreFoundation.CFArrayGetCount(array), Location = 0 });
		}

		/// <summary>
		/// Adds an item to the end of the array
		/// </summary>
		public void AppendValue(CFPropertyListRef value)
		{
			CoreFoundation.CFArrayAppendValue (_Handle, value._Handle);
		}

		/// <summary>
		/// Adds an item to the end of the array
		/// </summary>
		public void AppendValue(IntPtr value)
		{
			CoreFoundation.CFArrayAppendValue (_Handle, value);
		}

		/// <summary>
		/// Returns a mutable copy of this CFMutableArrayRef
		/// </summary>
		/// <returns>The mutable copy.</returns>
		public CFMutableArrayRef CreateMutableCopy()
		{
			// A capacity of 0 means the copy has no fixed size limit.
			return new CFMutableArrayRef (CoreFoundation.CFArrayCreateMutableCopy(IntPtr.Zero, 0, _Handle));
		}

		/// <summary>
		/// Exchanges the items at the specified indices
		/// </summary>
		public void ExchangeValuesAtIndices(int index1, int index2)
		{
			// Only the upper bound is checked here; a negative index is passed straight to the
			// native call.
			if (index1 > this.Count - 1)
				throw new System.Exception ("Index 1 hors du tableau");
			if (index2 > this.Count -1)
				throw new System.Exception ("Index 2 hors du tableau");
			CoreFoundation.CFArrayExchangeValuesAtIndices (_Handle, index1, index2);
		}

		/// <summary>
		/// Inserts a value at the specified index
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="value">Value.</param>
		public void InsertValueAtIndex(int index, CFPropertyListRef value)
		{
			CoreFoundation.CFArrayInsertValueAtIndex (_Handle, index, value._Handle);
		}

		/// <summary>
		/// Inserts a value at the specified index
		/// </summary>
		public void InsertValueAtIndex(int index, IntPtr value)
		{
			CoreFoundation.CFArrayInsertValueAtIndex (_Handle, index, value);
		}

		/// <summary>
		/// Removes all values from the array
		/// </summary>
		public void RemoveAllValues()
		{
			CoreFoundation.CFArrayRemoveAllValues (_Handle);
		}

		/// <summary>
		/// Removes a value from the array
		/// </summary>
		public void RemoveValueAtIndex(int index)
		{
			CoreFoundation.CFArrayRemoveValueAtIndex (_Handle, index);
		}

		public void ReplaceValues(IntPtr[] newValues, CFRange range, int newCount)
		{
			// The items in range are replaced by the first newCount entries of newValues, so the
			// array length changes by newCount minus range.Length.
			CoreFoundation.CFArrayReplaceValues (_Handle, range, newValues, newCount);
		}

		public void ReplaceValues(CFPropertyListRef[] newValues, CFRange range, int newCount)
		{
			// Only the native handles are passed across, so the managed wrappers must stay alive
			// while the array is in use.
			IntPtr[] handles = new IntPtr[newValues.Length];
			for (int i = 0; i < newValues.Length; i++) {
				handles [i] = newValues [i]._Handle;
			}
			CoreFoundation.CFArrayReplaceValues (_Handle, range, handles, newCount);
		}

		/// <summary>
		/// Changes the contents of the array position to the specified value.
		/// </summary>
		public void SetValueAtIndex(int index, IntPtr value)
		{
			CoreFoundation.CFArraySetValueAtIndex (_Handle, index, value);
		}

		/// <summary>
		/// Changes the contents of the array position to the specified value.
		/// </summary>
		public void SetValueAtIndex(int index, CFPropertyListRef value)
		{
			CoreFoundation.CFArraySetValueAtIndex (_Handle, index, value._Handle);
		}
	}
}
