/*
 * Keeps a list's items in a plain array whose element type each subclass names through
 * internalListType, so the array can be cast to the subclass's own array type. Adding and removing
 * rebuild the array with one slot more or fewer rather than editing it in place. internalList
 * starts out null and must be assigned, as CurrencyList does through its setter, before length,
 * add or remove are used.
 */
using System;

namespace cMonex.MonexModel.bolist
{
	public abstract class BaseList
	{
		#region abstract methods
		public abstract Type internalListType { get; }
		#endregion

		#region constructor

		public BaseList(MonexController monexController)
		{
			_monexController = monexController;
		}

		#endregion

		#region attributes
		private MonexController _monexController;
		private Array _internalList;

		#endregion

		#region properties

		protected Array internalList
		{
			get { return this._internalList; }
			set { this._internalList = value; }
		}
		protected MonexController monexController
		{
			get { return this._monexController; }
		}

		public int length
		{
			get { return internalList.Length;}
		}
		#endregion

		#region protected methods
		protected void sort(System.Collections.IComparer comparer)
		{
			// A null array is left alone, unlike in add, remove and length.
			if(internalList != null) {
				Array.Sort(internalList, comparer);
			}
		}
		protected void add(Object newValue)
		{
			internalList = BaseList.AddToTypeSafeArray((Object[])internalList, newValue, internalListType);
		}
		protected void remove(Object value)
		{
			internalList = BaseList.RemoveFromTypeSafeArray((Object[])internalList,value, internalListType);
		}
		#endregion
		#region static methods
		public static Array AddToTypeSafeArray(Object[] list, Object newValue, Type arrayType) 
		{
			// Example: a two-element array yields a new three-element one with newValue at index
			// 2; the input array is not changed.
			Array result = Array.CreateInstance(arrayType, list.Length+1);
			Array.Copy(list, result, list.Length);
			result.SetValue(newValue, result.Length - 1);
			return result;
		}
		public static Array RemoveFromTypeSafeArray(Object[] list, Object value, Type arrayType) 
		{
			int length = list.Length - 1;
			if(length < 0) length = 0;
			Array result = Array.CreateInstance(arrayType, length);
			int newInternalListIndex = 0;
			bool found = false;
			foreach(object item in list) {
				// Matches by reference, so an equal but distinct object is not removed.
				if(item == value) {
					found = true;
				}
				else if(newInternalListIndex < result.Length){
					result.SetValue(item, newInternalListIndex);
					newInternalListIndex++;
				}
			}
			// When the value is absent the original array is returned as is, even when it is
			// empty.
			if(found == false) {
				result = list;
			} else if(newInternalListIndex < result.Length) {
				// The value was held more than once: cut off the slots left empty.
				Array trimmed = Array.CreateInstance(arrayType, newInternalListIndex);
				Array.Copy(result, trimmed, newInternalListIndex);
				result = trimmed;
			}
			return result;
		}
		#endregion
	}
}
