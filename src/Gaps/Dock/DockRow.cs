// Written for a gap of the first commit: DockRow, one row (a column in a vertical dock) of a C1CommandDock as
// DockLayoutEngine builds it. The short member names are the ones DockLayoutEngine uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <summary>
	/// One row of a dock: items lie one after the other along the dock (the "length"), and the row spans
	/// from <see cref="o"/> to <see cref="p"/> across it (the "thickness"). In a dock docked left or right
	/// a row is a column.
	/// </summary>
	internal class DockRow : IComparable
	{
		#region fields

		private readonly DockStyle _dock;
		private bool _horizontal;
		private int _length;

		/// <summary>The items of the row.</summary>
		internal readonly List<DockLayoutItem> k = new List<DockLayoutItem>();

		/// <summary>The kind of the items of the row.</summary>
		internal DockItemKind n;

		/// <summary>The start of the row across the dock (top, or left in a vertical dock).</summary>
		internal int o;

		/// <summary>The end of the row across the dock (bottom, or right in a vertical dock).</summary>
		internal int p;

		#endregion

		#region ctor

		/// <summary>
		/// Initializes a new row of a dock docked as given, of the given size.
		/// </summary>
		internal DockRow(DockStyle dock, Size dockSize)
		{
			_dock = dock;
			i(dockSize);
		}

		#endregion

		#region members used by DockLayoutEngine

		/// <summary>
		/// Places the items one after the other along the row: fixed items end to end from the start,
		/// movable items where they are, pushed apart where they overlap and kept inside the dock.
		/// </summary>
		internal void a()
		{
			if (k.Count == 0)
				return;

			SortAlong();

			if (n != DockItemKind.Normal)
			{
				int pos = 0;
				foreach (DockLayoutItem item in k)
				{
					SetAlong(item, pos);
					pos += Length(item);
				}
				return;
			}

			int priority = Math.Max(0, k.FindIndex(x => x.IsPriority));

			// the priority item keeps its place: the items after it move forward, the items before it back
			for (int j = priority + 1; j < k.Count; j++)
			{
				int end = End(k[j - 1]);
				if (Along(k[j]) < end)
					SetAlong(k[j], end);
			}
			for (int j = priority - 1; j >= 0; j--)
			{
				int start = Along(k[j + 1]);
				if (End(k[j]) > start)
					SetAlong(k[j], start - Length(k[j]));
			}

			// keep the items inside the dock
			if (_length > 0)
			{
				int limit = _length;
				for (int j = k.Count - 1; j >= 0; j--)
				{
					if (End(k[j]) > limit)
						SetAlong(k[j], limit - Length(k[j]));
					limit = Along(k[j]);
				}
			}
			int min = 0;
			foreach (DockLayoutItem item in k)
			{
				if (Along(item) < min)
					SetAlong(item, min);
				min = End(item);
			}
		}

		/// <summary>
		/// Applies the bounds of the items to their controls.
		/// </summary>
		internal void b()
		{
			foreach (DockLayoutItem item in k)
				item.ApplyLayout();
		}

		/// <summary>
		/// Fits the lengths of the items to the length of the dock, keeping their proportions.
		/// </summary>
		internal void c()
		{
			if (k.Count == 0 || _length <= 0)
				return;

			int total = 0;
			foreach (DockLayoutItem item in k)
				total += Length(item);
			if (total <= 0 || total == _length)
				return;

			SortAlong();
			double scale = (double)_length / total;
			int pos = 0;
			for (int j = 0; j < k.Count; j++)
			{
				int length = (j == k.Count - 1) ? _length - pos : (int)Math.Round(Length(k[j]) * scale);
				SetLength(k[j], Math.Max(0, length));
				pos += length;
			}
		}

		/// <summary>
		/// Gives every item the thickness of the row.
		/// </summary>
		internal void e()
		{
			foreach (DockLayoutItem item in k)
			{
				SetStart(item, o);
				SetThickness(item, Math.Max(0, p - o));
			}
		}

		/// <summary>
		/// Moves the row and its items across the dock by the given number of pixels.
		/// </summary>
		internal void f(int delta)
		{
			if (delta == 0)
				return;
			o += delta;
			p += delta;
			foreach (DockLayoutItem item in k)
				SetStart(item, Start(item) + delta);
		}

		/// <summary>
		/// Adds an item to the row if its middle lies in the row; returns false if it belongs to another row.
		/// </summary>
		internal bool g(DockLayoutItem item)
		{
			return Add(item);
		}

		/// <summary>
		/// Adds a fixed item (a docked tab) to the row if it lies in the row; returns false otherwise.
		/// </summary>
		internal bool h(DockLayoutItem item)
		{
			return Add(item);
		}

		/// <summary>
		/// Sets the size of the dock the row lies in.
		/// </summary>
		internal void i(Size dockSize)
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
			DockRow row = (DockRow)obj;
			int ret = Rank(this) - Rank(row);
			if (ret == 0)
				ret = o - row.o;
			if (ret == 0)
				ret = (int)n - (int)row.n;
			return ret;
		}

		private int Rank(DockRow row)
		{
			bool fixedFirst = _dock == DockStyle.Right || _dock == DockStyle.Bottom;
			bool fixedRow = row.n == DockItemKind.Fixed;
			return fixedRow == fixedFirst ? 0 : 1;
		}

		#endregion

		#region implementation

		private bool Add(DockLayoutItem item)
		{
			int start = Start(item);
			int thickness = Thickness(item);

			if (k.Count == 0)
			{
				n = item.DockKind;
				o = start;
				p = start + thickness;
				k.Add(item);
				return true;
			}

			// an item belongs to the row its middle lies in
			int middle = start + thickness / 2;
			if (item.DockKind != n || middle < o || middle >= p)
				return false;

			SetStart(item, o);
			k.Add(item);
			p = Math.Max(p, o + thickness);

			if (n == DockItemKind.Normal)
				a();
			return true;
		}

		private void SortAlong()
		{
			List<DockLayoutItem> sorted = k.OrderBy(x => Along(x)).ThenBy(x => x.IsPriority ? 0 : 1).ToList();
			k.Clear();
			k.AddRange(sorted);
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
