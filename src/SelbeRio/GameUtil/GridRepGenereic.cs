using System;
using System.Collections;
using System.Collections.Generic;
using SelbeRio.Common;
using UnityEngine;

namespace SelbeRio.GameUtil
{
	/// <summary>
	/// A grid whose cells are its direct children, in rows of cols, row 0 on top.
	/// </summary>
	public class GridRepGenereic<TCell, TArray> : MonoBehaviour, IEnumerable<TCell>
		where TCell : Component
		where TArray : MultiDimensionalArray<TCell>
	{
		public int cols;

		private TArray[] rows;

		/// <summary>
		/// Built on first use from the children, so the grid is ready whatever order Awake runs in.
		/// </summary>
		private TArray[] Rows
		{
			get
			{
				if (rows == null || rows.Length == 0)
				{
					rows = new TArray[transform.childCount / cols];
					for (int r = 0; r < rows.Length; r++)
					{
						rows[r] = (TArray)Activator.CreateInstance(typeof(TArray), cols);
						for (int c = 0; c < cols; c++)
						{
							rows[r][c] = transform.GetChild(r * cols + c).GetComponent<TCell>();
						}
					}
				}

				return rows;
			}
		}

		public TArray this[int row]
		{
			get { return Rows[row]; }
		}

		/// <summary>
		/// The cell at position, or null outside the grid.
		/// </summary>
		public TCell getChild(GridPoint position)
		{
			if (position.row < 0 || position.row >= Rows.Length || position.col < 0 || position.col >= cols)
			{
				return null;
			}

			return Rows[position.row][position.col];
		}

		public TCell getAbove(GridPoint position)
		{
			return getChild(new GridPoint(position.row - 1, position.col));
		}

		public TCell getBelow(GridPoint position)
		{
			return getChild(new GridPoint(position.row + 1, position.col));
		}

		public TCell getToLeft(GridPoint position)
		{
			return getChild(new GridPoint(position.row, position.col - 1));
		}

		public TCell getToRight(GridPoint position)
		{
			return getChild(new GridPoint(position.row, position.col + 1));
		}

		public bool hasBelow(GridPoint position)
		{
			return getBelow(position) != null;
		}

		/// <summary>
		/// The positions above, below, left and right of position that lie inside the grid.
		/// </summary>
		public GridPoint[] getNeighbors(GridPoint position)
		{
			var neighbors = new List<GridPoint>();
			foreach (var next in new[]
			{
				new GridPoint(position.row - 1, position.col),
				new GridPoint(position.row + 1, position.col),
				new GridPoint(position.row, position.col - 1),
				new GridPoint(position.row, position.col + 1)
			})
			{
				if (getChild(next) != null)
				{
					neighbors.Add(next);
				}
			}

			return neighbors.ToArray();
		}

		/// <summary>
		/// The position of a cell, or null when it is not a direct child of the grid.
		/// </summary>
		public GridPoint getPositionOfDirectChild(TCell cell)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				if (transform.GetChild(i) == cell.transform)
				{
					return new GridPoint(i / cols, i % cols);
				}
			}

			return null;
		}

		public IEnumerator<TCell> GetEnumerator()
		{
			foreach (var row in Rows)
			{
				for (int c = 0; c < cols; c++)
				{
					yield return row[c];
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
