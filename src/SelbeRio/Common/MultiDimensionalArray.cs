using System;

namespace SelbeRio.Common
{
	/// <summary>
	/// A serializable row, so that an inspector field can hold an array of rows.
	/// </summary>
	[Serializable]
	public class MultiDimensionalArray<T>
	{
		public T[] array;

		public MultiDimensionalArray(int size)
		{
			array = new T[size];
		}

		public T this[int index]
		{
			get { return array[index]; }
			set { array[index] = value; }
		}
	}
}
