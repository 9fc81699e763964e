/*
 * Groups the figures a layout pass works out: the visible child count, each cell's size, and the
 * grid's rows and columns.
 */
using Microsoft.Maui.Graphics;

namespace VorbestellApp
{
	internal struct LayoutData
	{
		public int VisibleChildCount { get; private set; }

		public Size CellSize { get; private set; }

		public int Rows { get; private set; }

		public int Columns { get; private set; }

		/// <summary>
		/// The setters are private, so these values can be set only through this constructor.
		/// </summary>
		public LayoutData(int visibleChildCount, Size cellSize, int rows, int columns)
		{
			VisibleChildCount = visibleChildCount;
			CellSize = cellSize;
			Rows = rows;
			Columns = columns;
		}
	}
}
