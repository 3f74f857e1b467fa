using System;

namespace SelbeRio.GameUtil
{
	/// <summary>
	/// A cell's row and column in a grid; two points are equal when both match.
	/// </summary>
	[Serializable]
	public class GridPoint
	{
		public int row;
		public int col;

		public GridPoint(int row, int col)
		{
			this.row = row;
			this.col = col;
		}

		public override bool Equals(object obj)
		{
			var other = obj as GridPoint;
			return !ReferenceEquals(other, null) && other.row == row && other.col == col;
		}

		public override int GetHashCode()
		{
			return row * 397 ^ col;
		}

		public static bool operator ==(GridPoint a, GridPoint b)
		{
			return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
		}

		public static bool operator !=(GridPoint a, GridPoint b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return "(" + row + ", " + col + ")";
		}
	}
}
