// Written for a gap of the first commit: DockRow, one row (a column in a vertical dock) of a C1CommandDock as
// DockLayoutEngine builds it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <summary>
	/// One row of a dock: items lie one after the other along the dock (the "length"), and the row spans
	/// from <see cref="RowStart"/> to <see cref="RowEnd"/> across it (the "thickness"). In a dock docked left or right
	/// a row is a column.
	/// </summary>
	internal class DockRow : IComparable
	{
		#region fields

		private readonly DockStyle _dock;
		private bool _horizontal;
		private int _length;

		/// <summary>The items of the row.</summary>
		internal readonly List<DockLayoutItem> Items = new List<DockLayoutItem>();

		/// <summary>The kind of the items of the row.</summary>
		internal DockItemKind Kind;

		/// <summary>The start of the row across the dock (top, or left in a vertical dock).</summary>
		internal int RowStart;

		/// <summary>The end of the row across the dock (bottom, or right in a vertical dock).</summary>
		internal int RowEnd;

		#endregion

		#region ctor

		/// <summary>
		/// Initializes a new row of a dock docked as given, of the given size.
		/// </summary>
		internal DockRow(DockStyle dock, Size dockSize)
		{
			_dock = dock;
			SetDockSize(dockSize);
		}

		#endregion

		#region members used by DockLayoutEngine

		/// <summary>
		/// Places the items one after the other along the row: fixed items end to end from the start,
		/// movable items where they are, pushed apart where they overlap and kept inside the dock.
		/// </summary>
		internal void ArrangeItems()
		{
			if (Items.Count == 0)
				return;

			SortAlong();

			// Fixed and other non-normal rows ignore their current positions and pack end to end
			// from 0.
			if (Kind != DockItemKind.Normal)
			{
				int pos = 0;
				foreach (DockLayoutItem item in Items)
				{
					SetAlong(item, pos);
					pos += Length(item);
				}
				return;
			}

			// FindIndex gives -1 when no item is a priority item; the Max then makes the first
			// item the anchor.
			int priority = Math.Max(0, Items.FindIndex(x => x.IsPriority));

			// the priority item keeps its place: the items after it move forward, the items before it back
			for (int j = priority + 1; j < Items.Count; j++)
			{
				int end = End(Items[j - 1]);
				if (Along(Items[j]) < end)
					SetAlong(Items[j], end);
			}
			for (int j = priority - 1; j >= 0; j--)
			{
				int start = Along(Items[j + 1]);
				if (End(Items[j]) > start)
					SetAlong(Items[j], start - Length(Items[j]));
			}

			// keep the items inside the dock
			if (_length > 0)
			{
				int limit = _length;
				for (int j = Items.Count - 1; j >= 0; j--)
				{
					if (End(Items[j]) > limit)
						SetAlong(Items[j], limit - Length(Items[j]));
					limit = Along(Items[j]);
				}
			}
			// This forward pass runs last, so it wins. When the items together are longer than the
			// dock, they run past the far end rather than before 0.
			int min = 0;
			foreach (DockLayoutItem item in Items)
			{
				if (Along(item) < min)
					SetAlong(item, min);
				min = End(item);
			}
		}

		/// <summary>
		/// Applies the bounds of the items to their controls.
		/// </summary>
		internal void ApplyLayout()
		{
			foreach (DockLayoutItem item in Items)
				item.ApplyLayout();
		}

		/// <summary>
		/// Fits the lengths of the items to the length of the dock, keeping their proportions.
		/// </summary>
		internal void FitToLength()
		{
			if (Items.Count == 0 || _length <= 0)
				return;

			int total = 0;
			foreach (DockLayoutItem item in Items)
				total += Length(item);
			// A zero total would make the scale below divide by zero.
			if (total <= 0 || total == _length)
				return;

			SortAlong();
			double scale = (double)_length / total;
			int pos = 0;
			for (int j = 0; j < Items.Count; j++)
			{
				// The last item takes the remainder so rounding leaves no gap. With a length of
				// 100 and items of 30, 30 and 30, the scale is 1.11; the items get 33, 33 and 34.
				int length = (j == Items.Count - 1) ? _length - pos : (int)Math.Round(Length(Items[j]) * scale);
				SetLength(Items[j], Math.Max(0, length));
				pos += length;
			}
		}

		/// <summary>
		/// Gives every item the thickness of the row.
		/// </summary>
		internal void ApplyThickness()
		{
			foreach (DockLayoutItem item in Items)
			{
				SetStart(item, RowStart);
				SetThickness(item, Math.Max(0, RowEnd - RowStart));
			}
		}

		/// <summary>
		/// Moves the row and its items across the dock by the given number of pixels.
		/// </summary>
		internal void MoveBy(int delta)
		{
			if (delta == 0)
				return;
			RowStart += delta;
			RowEnd += delta;
			foreach (DockLayoutItem item in Items)
				SetStart(item, Start(item) + delta);
		}

		/// <summary>
		/// Adds an item to the row if its middle lies in the row; returns false if it belongs to another row.
		/// </summary>
		internal bool AddItem(DockLayoutItem item)
		{
			return Add(item);
		}

		/// <summary>
		/// Adds a fixed item (a docked tab) to the row if it lies in the row; returns false otherwise.
		/// </summary>
		internal bool AddFixedItem(DockLayoutItem item)
		{
			return Add(item);
		}

		/// <summary>
		/// Sets the size of the dock the row lies in.
		/// </summary>
		internal void SetDockSize(Size dockSize)
		{
			switch (_dock)
			{
				case DockStyle.Left:
				case DockStyle.Right:
					_horizontal = false;
					break;
				case DockStyle.Top:
				case DockStyle.Bottom:
				case DockStyle.Fill:
					_horizontal = true;
					break;
				default:
					// For any other style the longer side of the dock decides the orientation.
					_horizontal = dockSize.Width >= dockSize.Height;
					break;
			}
			_length = _horizontal ? dockSize.Width : dockSize.Height;
		}

		#endregion

		#region IComparable

		/// <summary>
		/// Orders the rows as they lie across the dock: the rows of movable items lie at the outer edge of the
		/// dock (first in a dock docked left, top or fill; last in a dock docked right or bottom), then by position.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			// Comparing with anything but a DockRow throws.
			DockRow row = (DockRow)obj;
			int ret = Rank(this) - Rank(row);
			if (ret == 0)
				ret = RowStart - row.RowStart;
			if (ret == 0)
				ret = (int)Kind - (int)row.Kind;
			return ret;
		}

		private int Rank(DockRow row)
		{
			// In a dock docked right or bottom, fixed rows rank 0 and sort first; everywhere else,
			// normal rows do.
			bool fixedFirst = _dock == DockStyle.Right || _dock == DockStyle.Bottom;
			bool fixedRow = row.Kind == DockItemKind.Fixed;
			return fixedRow == fixedFirst ? 0 : 1;
		}

		#endregion

		#region implementation

		private bool Add(DockLayoutItem item)
		{
			int start = Start(item);
			int thickness = Thickness(item);

			if (Items.Count == 0)
			{
				Kind = item.DockKind;
				RowStart = start;
				RowEnd = start + thickness;
				Items.Add(item);
				return true;
			}

			// an item belongs to the row its middle lies in
			int middle = start + thickness / 2;
			if (item.DockKind != Kind || middle < RowStart || middle >= RowEnd)
				return false;

			// A joining item is snapped to the row start, so RowStart never moves here, and the
			// row grows to its thickest item.
			SetStart(item, RowStart);
			Items.Add(item);
			RowEnd = Math.Max(RowEnd, RowStart + thickness);

			// Normal rows resolve overlaps on every add; fixed rows are left for ArrangeItems or
			// FitToLength.
			if (Kind == DockItemKind.Normal)
				ArrangeItems();
			return true;
		}

		private void SortAlong()
		{
			// OrderBy is stable, and at equal positions the priority item comes first.
			List<DockLayoutItem> sorted = Items.OrderBy(x => Along(x)).ThenBy(x => x.IsPriority ? 0 : 1).ToList();
			Items.Clear();
			Items.AddRange(sorted);
		}

		private int Start(DockLayoutItem item)
		{
			return _horizontal ? item.Bounds.Top : item.Bounds.Left;
		}

		private int Thickness(DockLayoutItem item)
		{
			return _horizontal ? item.Bounds.Height : item.Bounds.Width;
		}

		private int Along(DockLayoutItem item)
		{
			return _horizontal ? item.Bounds.Left : item.Bounds.Top;
		}

		private int Length(DockLayoutItem item)
		{
			return _horizontal ? item.Bounds.Width : item.Bounds.Height;
		}

		private int End(DockLayoutItem item)
		{
			return Along(item) + Length(item);
		}

		private void SetStart(DockLayoutItem item, int value)
		{
			if (_horizontal)
				item.Bounds.Y = value;
			else
				item.Bounds.X = value;
		}

		private void SetThickness(DockLayoutItem item, int value)
		{
			if (_horizontal)
				item.Bounds.Height = value;
			else
				item.Bounds.Width = value;
		}

		private void SetAlong(DockLayoutItem item, int value)
		{
			if (_horizontal)
				item.Bounds.X = value;
			else
				item.Bounds.Y = value;
		}

		private void SetLength(DockLayoutItem item, int value)
		{
			if (_horizontal)
				item.Bounds.Width = value;
			else
				item.Bounds.Height = value;
		}

		#endregion
	}
}
