using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.Command;

/// <summary>
/// Orders links for usage ranking by ascending Percent, then Index, then SortOrder.
/// </summary>
internal class RankedLinkComparer : IComparer
{
	#region IComparer Members

	int IComparer.Compare(object x, object y)
	{ 
		C1CommandLink link1 = (C1CommandLink) x;
		C1CommandLink link2 = (C1CommandLink) y;

		if (link1.Percent != link2.Percent)
		{
			return link1.Percent - link2.Percent;
		}
		if (link1.Index == link2.Index)
		{
			return link1.SortOrder - link2.SortOrder;
		}
		return link1.Index - link2.Index;
	}

	#endregion
}
/// <summary>
/// Orders by Index, using SortOrder only for links with equal Index.
/// </summary>
internal class IndexOrderComparer : IComparer
{
	#region IComparer Members

	int IComparer.Compare(object x, object y)
	{ 
		C1CommandLink link1 = (C1CommandLink) x;
		C1CommandLink link2 = (C1CommandLink) y;

		if (link1.Index == link2.Index)
		{
			return link1.SortOrder - link2.SortOrder;
		}
		return link1.Index - link2.Index;
	}

	#endregion
}
/// <summary>
/// Orders by SortOrder alone; SortIfNeeded uses this comparer.
/// </summary>
internal class SortOrderComparer : IComparer
{
	#region IComparer Members

	int IComparer.Compare(object x, object y)
	{ 
		C1CommandLink link1 = (C1CommandLink) x;
		C1CommandLink link2 = (C1CommandLink) y;

		return link1.SortOrder - link2.SortOrder;
	}

	#endregion
}

namespace C1.Win.Command
{
	/// <summary>
	/// Represents the collection of command links that are visible at runtime.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ListBindable(false)]
	public partial class C1VisibleLinks : ArrayList
	{
		private IBarInternal _bar;

		internal C1VisibleLinks(IBarInternal bar)
		{
			_bar = bar;
		}

		internal IBarInternal OwnerBar
		{
			get 
			{
				return _bar;
			}
		}

		private C1CommandLink CastToCommandLink(object o)
		{
			C1CommandLink link = o as C1CommandLink;
			if ((object)link == null)
				throw new C1CommandException(Localization.Strings.OnlyLinksInLinks);

			return link;
		}
		private C1CommandLink[] CastToLinkArray(System.Collections.ICollection c)
		{
			C1CommandLink[] arr = new C1CommandLink[c.Count];
			int i = 0;
			foreach (C1CommandLink o in c)
			{
				arr[i++] = o;
			}

			return arr;
		}

		/// <summary>
		/// Removes all of the C1CommandLinks from the C1VisibleLinks collection.
		/// </summary>
		public override void Clear()
		{
			// This detaches each link from the bar, whereas ClearBase leaves Bar as it is.
			for (int i = 0; i < Count; i++)
			{
				this[i].Bar = null;
			}
			base.Clear();
		}

		/// <summary>
		/// Removes all of the C1CommandLinks from the C1VisibleLinks collection without 
		/// assigning null value to their Bar property.
		/// </summary>
		public void ClearBase()
		{
			base.Clear();
		}

		/// <summary>
		/// Adds new C1CommandLink to the end of C1VisibleLinks collection.
		/// </summary>
		/// <param name="o">The C1CommandLink to be added to the end of the C1VisibleLinks collection. 
		/// The value can be null.</param> 
		/// <returns>The C1VisibleLinks index at which the value has been added.</returns>
		public override int Add(object o)
		{
			// Null or a non-link object raises C1CommandException before anything is stored.
			C1CommandLink link = CastToCommandLink(o);

			int index = base.Add(link);
			link.Bar = _bar;
			return index;
		}

		/// <summary>
		/// Adds the elements of a collection to the end of the C1VisibleLinks collection.
		/// </summary>
		/// <param name="c">The collection whose elements should be added to the end of the C1VisibleLinks collection. 
		/// The collection itself cannot be null, but it can be empty or contain zero elements that are null.</param>
		public override void AddRange(System.Collections.ICollection c)
		{
			C1CommandLink[] arr = CastToLinkArray(c);
			base.AddRange(arr);
			for (int i = 0; i < arr.Length; i++)
			{
				arr[i].Bar = _bar;
			}
		}

		/// <summary>
		/// Inserts an element into the C1VisibleLinks collection at a specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param> 
		/// <param name="o">The C1CommandLink to insert into the C1VisibleLinks collection.</param>
		public override void Insert(int index, object o)
		{
			C1CommandLink link = CastToCommandLink(o);
			base.Insert (index, link);
			link.Bar = _bar;
		}

		/// <summary>
		/// Gets or sets the element at a specified index.
		/// </summary>
		public C1CommandLink this[int idx]
		{
			get { return base[idx] as C1CommandLink; }
			set
			{
				// value must not be null. Bar is set before the element is stored.
				value.Bar = _bar;
				base[idx] = value;
			}
		}

		private C1CommandLink _iNextLink(C1CommandLink cl)
		{
			// The walk wraps to the first link at the end, and a link not in the list also starts
			// at the first. The result is null only for an empty list.
			int pos = IndexOf(cl);
			if (pos < 0)
			{		// fake link
				if (Count <= 0)
					return null;

				return this[0];
			}

			if (pos + 1 < Count)
				return this[pos + 1];

			return this[0];
		}

		/// <summary>
		/// Gets next visible C1CommandLink for navigation through C1VisibleLinks
		/// collection, and skips disabled menu items if needed.
		/// </summary>
		/// <param name="cl">The current C1CommandLink.</param>
		/// <returns>C1CommandLink instance if found, null otherwise.</returns>
		public C1CommandLink Next(C1CommandLink cl)
		{
			C1CommandLink ret = cl;
			// cur marks where a full lap ends. It is cl's index, or the last index when cl is not
			// in the list, because the walk then starts at item 0.
			int cur = Count - 1;
			if (IndexOf(cl) > -1)
			{
				cur = IndexOf(cl);
			}

			while (true)
			{
				// Separators are passed over unless the walk is back at cl. The walk stops at an
				// enabled link, at any non-separator when skipping is off or there is no
				// CommandHolder, or on returning to cur.
				ret = _iNextLink(ret);

				int retIdx = IndexOf(ret);
				if (ret != null && ret != cl &&
					ret.IsSeparator)
				{
					// continue 
				}
				else if (_bar.CommandHolder == null ||
					(_bar.CommandHolder.SkipDisabledMenuItems == false ||
					ret.Enabled == true) ||
					retIdx == cur)
				{ 
					break;
				}
			}
			// When skipping is on and the walk ends on a disabled link, the result is null instead
			// of that link.
			if (! ret.Enabled && 
				(_bar.CommandHolder != null && 
				_bar.CommandHolder.SkipDisabledMenuItems) == true)
				return null;

			return ret;
		}
		private C1CommandLink _iNextDesignLink(C1CommandLink cl)
		{
			int pos = IndexOf(cl);
			if (pos < 0)
			{		// fake link
				if (Count <= 0)
					return null;

				return this[0];
			}

			if (pos + 1 < Count)
				return this[pos + 1];

			// Past the last visible link, this returns the last link of the owner's CommandLinks
			// instead of wrapping to the first visible one.
			return OwnerBar.CommandLinks[OwnerBar.CommandLinks.Count - 1];
		}

		/// <summary>
		/// Gets next visible C1CommandLink for navigation through C1VisibleLinks
		/// collection for design purposes, and skips command links with IsServiceLink property that returns true.
		/// </summary>
		/// <param name="cl">The current C1CommandLink.</param>
		/// <returns>C1CommandLink instance if found, null otherwise.</returns>
		public C1CommandLink DesignNext(C1CommandLink cl)
		{
			C1CommandLink ret = cl;
			do
			{
				ret = _iNextDesignLink(ret);
			}
			while (ret != null && ret != cl && ret.IsServiceLink);
			return ret;
		}

		private C1CommandLink _iPrevLink(C1CommandLink cl)
		{
			int pos = IndexOf(cl);
			if (pos < 0)
			{		// fake link
				if (Count <= 0)
					return null;

				return this[Count - 1];
			}

			if (pos > 0)
				return this[pos - 1];

			return this[Count - 1];
		}

		/// <summary>
		/// Gets previous visible C1CommandLink for navigation through C1VisibleLinks
		/// collection, and skips disabled menu items if needed.
		/// </summary>
		/// <param name="cl">The current C1CommandLink.</param>
		/// <returns>C1CommandLink instance if found, null otherwise.</returns>
		public C1CommandLink Prev(C1CommandLink cl)
		{
			C1CommandLink ret = cl;
			// A backward walk from a link not in the list starts at the last item, so the lap ends
			// at index 0.
			int cur = 0;
			if (IndexOf(cl) > -1)
			{
				cur = IndexOf(cl);
			}
			while (true)
			{
				ret = _iPrevLink(ret);
			
				int retIdx = IndexOf(ret);
				if (ret != null && ret != cl &&
					ret.IsSeparator)
				{
					// continue 
				}
				else if (_bar.CommandHolder == null ||
					(_bar.CommandHolder.SkipDisabledMenuItems == false ||
					ret.Enabled == true) ||
					retIdx == cur)
					break;
			}
			if (! ret.Enabled && 
				(_bar.CommandHolder != null && 
				_bar.CommandHolder.SkipDisabledMenuItems) == true)
				return null;

			return ret;
		}

		/// <summary>
		/// Gets previous visible C1CommandLink for navigation through C1VisibleLinks
		/// collection for design purposes, and skips command links with IsServiceLink property that returns true.
		/// </summary>
		/// <param name="cl">The current C1CommandLink.</param>
		/// <returns>C1CommandLink instance if found, null otherwise.</returns>
		public C1CommandLink DesignPrev(C1CommandLink cl)
		{
			C1CommandLink ret = cl;
			do
			{
				ret = _iPrevLink(ret);
			}
			while (ret != null && ret != cl && ret.IsServiceLink);
			return ret;
		}

		/// <summary>
		/// Gets first visible non-defaut/enabled C1CommandLink of C1VisibleLinks collection.
		/// </summary>
		/// <returns>C1CommandLink instance if found, null otherwise.</returns>
		public C1CommandLink First()
		{
			foreach (C1CommandLink link in this)
			{
				if (_bar.CommandHolder != null)
				{
					// With SkipDisabledMenuItems on, this skips separators and disabled links.
					// With it off, or with no CommandHolder, only separators are skipped. Last
					// applies the same rule from the end.
					if ((!_bar.CommandHolder.SkipDisabledMenuItems ||
						link.IsSeparator || link.Enabled == false) &&
						(_bar.CommandHolder.SkipDisabledMenuItems ||
						link.IsSeparator))
						continue;

					return link;
				}
				if (!link.IsSeparator)
					return link;
			}
			return null;
		}

		/// <summary>
		/// Gets last visible non-defaut/enabled C1CommandLink of C1VisibleLinks collection.
		/// </summary>
		/// <returns>C1CommandLink instance if found, null otherwise.</returns>
		public C1CommandLink Last()
		{
			for (int n = Count - 1; n >= 0; n--)
			{
				if (_bar.CommandHolder != null)
				{
					if (_bar.CommandHolder.SkipDisabledMenuItems &&
						!this[n].IsSeparator && this[n].Enabled == true ||
						!_bar.CommandHolder.SkipDisabledMenuItems &&
						!this[n].IsSeparator)
						return this[n];
				}
				else if (!this[n].IsSeparator)
					return this[n];
			}
			return null;
		}


		internal bool SameLinksAs(ArrayList list)
		{
			if (Count != list.Count)
				return false;

			for (int n = 0; n < list.Count; n++)
			{
				// Links are compared by reference and position, so the same links in another order
				// do not match.
				if (list[n] != this[n])
					return false;
			}

			return true;
		}
		internal void ResetAllLinks()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].AttachNestedControl();
			}
		}
		internal void RestoreAllLinks()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].ResetSettingParent();
			}
		}
		internal void SetAllVisible(bool all = true)
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].DetachNestedControl(all);
			}
		}
	}

	/// <summary>
	/// Represents the collection of command links.
	/// </summary>
	[Editor("C1.Win.Command.Design.CommandLinksCollectionEditor", typeof(System.Drawing.Design.UITypeEditor))]
	[ListBindable(false)]
	public partial class C1CommandLinks : ArrayList
	{
		private SortOrderComparer _comparer = new SortOrderComparer();

		private IBarInternal _bar;
		internal int _suspended;
		private Hashtable _mergedHandles;
		private bool _merged;
		private ArrayList _originalLinks;
		internal C1CommandLinks(IBarInternal bar)
		{
			_bar = bar;
		}

		internal IBarInternal OwnerBar 
		{
			get
			{
				return _bar;
			}
		}

		private C1CommandLink CastToCommandLink(object o)
		{
			C1CommandLink link = o as C1CommandLink;
			if ((object)link == null)
				throw new C1CommandException(Localization.Strings.OnlyLinksInLinks);

			return link;
		}
		private C1CommandLink[] CastToLinkArray(System.Collections.ICollection c)
		{
			C1CommandLink[] arr = new C1CommandLink[c.Count];
			int i = 0;
			// Every element is cast first, so a non-link element throws InvalidCastException
			// before any link changes owner. A null element passes here and raises
			// C1CommandException in _checkOwner.
			foreach (C1CommandLink o in c)
			{
				arr[i++] = o;
			}
			foreach (C1CommandLink link in arr)
				_checkOwner(link);

			return arr;
		}
		private C1CommandLink _checkOwner(object o)
		{
			C1CommandLink link = CastToCommandLink(o);
			// A link belongs to one C1CommandLinks at a time. It is removed from its current
			// owner, which may be this collection, before this collection claims it.
			if (link.CommandLinks != null)
				link.CommandLinks.Remove(link);
			link.CommandLinks = this;
			return link;
		}


		private void _cleanLink(C1CommandLink link)
		{
			link.Measured = false;
			// Ownership is cleared only when this collection owns the link.
			if (link.CommandLinks != null && (object)link.CommandLinks == (object)this)
				link.CommandLinks = null;
			link.SetBounds(Rectangle.Empty);
			link.PositionNestedControl(Rectangle.Empty);
			link.DetachNestedControl(true);
		}

		private void _doRefresh()
		{
			// Nothing refreshes while an update bracket is open. Clearing Measured makes the bar
			// re-measure every link on refresh.
			if (_bar != null && _suspended == 0)
			{
				SetAllUsed(false);
				_bar.Refresh();
			}
		}

		/// <summary>
		/// Removes all of the C1CommandLinks from the C1CommandLinks collection.
		/// </summary>
		public override void Clear()
		{
			BeginUpdate();
			_bar.ClearExtension();
			// Visible links are cleared first, so their Bar is reset before the owning links are
			// released.
			_bar.VisibleLinks.Clear();
			for (int i = 0; i < Count; i++)
			{
				this[i].CommandLinks = null;
				// Only links cloned for a merge give up their Command. A cloned submenu is emptied
				// only when its own first link is also a merge clone.
				if (this[i].ClonedForMerge)
				{
					if (this[i].Command is C1CommandMenu)
					{
						C1CommandLinks links = ((C1CommandMenu) this[i].Command).CommandLinks;
						if (links.Count > 0 && links[0].ClonedForMerge)
						{
							links.Clear();
						}
					}
					this[i].Command = null;
				}
			}
			base.Clear();
			EndUpdate();
		}

		/// <summary>
		/// Removes all of the C1CommandLinks from the C1CommandLinks collection.
		/// Links will be removed despite they are visible or not.
		/// </summary>
		public void ClearAll()
		{
			BeginUpdate();
			_bar.ClearExtension();
			_bar.VisibleLinks.Clear();
			for (int i = 0; i < Count; i++)
			{
				this[i].CommandLinks = null;
				// Unlike Clear, this resets every link's Command, whether cloned or not.
				this[i].Command = null;
			}
			base.Clear();
			EndUpdate();
		}

		/// <summary>
		/// Adds new C1CommandLink to the end of C1CommandLinks collection.
		/// </summary>
		/// <param name="o">The C1CommandLink to be added to the end of the C1CommandLinks collection. 
		/// The value can be null.</param> 
		/// <returns>The C1CommandLinks index at which the value has been added.</returns>
		public override int Add(object o)
		{
			C1CommandLink link = _checkOwner(o);

			int index = base.Add(link);
			_doRefresh();

			return index;
		}

		/// <summary>
		/// Adds the elements of a collection to the end of the C1CommandLinks collection.
		/// </summary>
		/// <param name="c">The collection whose elements should be added to the end of the C1CommandLinks collection. 
		/// The collection itself cannot be null, but it can be empty or contain zero elements that are null.</param>
		public override void AddRange(System.Collections.ICollection c)
		{
			C1CommandLink[] arr = CastToLinkArray(c);
			base.AddRange(arr);
			_doRefresh();
		}

		/// <summary>
		/// Adds the elements of specified array to the end of the C1CommandLinks collection.
		/// </summary>
		/// <param name="links">Array of C1CommandLink elements to add. Can not be null.</param>
		public void AddRange(C1CommandLink[] links)
		{
			C1CommandLink[] arr = CastToLinkArray(links);
			base.AddRange(arr);
			_doRefresh();
		}

		/// <summary>
		/// Inserts an element into the C1CommandLinks collection at a specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param> 
		/// <param name="o">The C1CommandLink to insert into the C1CommandLinks collection.</param>
		public override void Insert(int index, object o)
		{
			C1CommandLink link = _checkOwner(o);
			base.Insert (index, link);
			_doRefresh();
		}

		/// <summary>
		/// Inserts the elements of a collection into the C1CommandLinks collection at a specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the new elements should be inserted.</param> 
		/// <param name="c">The collection whose elements should be inserted into the C1CommandLinks collection. 
		/// The collection itself cannot be null, but it can contain elements that are null.</param>
		public override void InsertRange(int index, System.Collections.ICollection c)
		{
			C1CommandLink[] arr = CastToLinkArray(c);
			base.InsertRange(index, arr);
			_doRefresh();
		}

		/// <summary>
		/// Copies the elements of a collection over the elements of the C1CommandLinks collection,
		/// starting at a specified index; elements beyond the end are added.
		/// </summary>
		/// <param name="index">The zero-based index at which to start copying the elements.</param>
		/// <param name="c">The collection whose elements should be copied into the C1CommandLinks collection. 
		/// The collection itself cannot be null.</param>
		public override void SetRange(int index, System.Collections.ICollection c)
		{
			C1CommandLink[] arr = CastToLinkArray(c);
			for (int i = 0; i < arr.Length; i++)
			{
				if (index < Count)
				{
					// The replaced link is cleaned before the new one takes its slot. Positions
					// past the end are appended through Add.
					_cleanLink(this[index]);
					this[index] = arr[i];
				}
				else
				{
					Add(arr[i]);
				}
				index++;
			}
			_doRefresh();
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the C1CommandLinks collection.
		/// </summary>
		/// <param name="o">The object to remove from the C1CommandLinks collection. 
		/// The value can be null.</param> 
		public override void Remove(object o)
		{
			// IndexOf gives -1 for an absent or null value, and RemoveAt ignores it, so removing
			// such a value does nothing.
			this.RemoveAt(IndexOf(o));
		}

		/// <summary>
		/// Removes the element at the specified index of the C1CommandLinks collection.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param> 
		public override void RemoveAt(int index)
		{
			if (index >= 0 && index < Count)
			{
				C1CommandLink link = this[index];
				_cleanLink(link);

				base.RemoveAt(index);
				_doRefresh();
			}
		}

		/// <summary>
		/// Removes a range of elements from the C1CommandLinks collection.
		/// </summary>
		/// <param name="index">The zero-based index at which to start removing elements.</param> 
		/// <param name="count">The number of elements to remove.</param>
		public override void RemoveRange(int index, int count)
		{
			BeginUpdate();
			// All links in the range are cleaned first and then removed in one call inside one
			// bracket, so there is a single refresh.
			for (int i = index; i < index + count; i++)
			{
				C1CommandLink link = this[i];

				_cleanLink(link);
			}
			base.RemoveRange(index, count);
			EndUpdate();
		}

		/// <summary>
		/// Moves an item already in the collection collection with the new index.
		/// Can move if newindex is Count - 1.
		/// </summary>
		/// <param name="cl">The item to move to another location.</param> 
		/// <param name="newindex">The zero-based index to move the item.</param>
		public void MoveTo(C1CommandLink cl, int newindex)
		{
			int pos = IndexOf(cl);

			if (newindex == -1) newindex = Count - 1;

			if (pos == -1 || newindex < 0 || newindex >= Count)
				throw new ArgumentOutOfRangeException();

			if (pos == newindex)
				return;

			this.BeginUpdate();

			if (newindex > pos)
			{
				for (int i = pos; i < newindex; i++)
				{
					// The item moves by swapping neighbours one step at a time. Moving from pos 1
					// to newindex 3 swaps (1,2) and then (2,3), and the other items keep their
					// order.
					this.Reverse(i, 2);
				}
			}
			else
			{
				for (int i = pos - 1; i >= newindex; i--)
				{
					this.Reverse(i, 2);
				}
			}

			this.EndUpdate();
		}
	
		/// <summary>
		/// Moves an item already in the collection so that it is placed before the item
		/// at the specified index.
		/// </summary>
		/// <param name="cl">The item to move to another location.</param> 
		/// <param name="newindex">The zero-based index to move the item.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeforeTo(C1CommandLink cl, int newindex)
		{
			// Taking the item out shifts later items left by one, so a forward target is
			// decremented. An item at 1 placed before index 4 ends at 3.
			if (this.IndexOf(cl) < newindex)
				newindex --;

			this.MoveTo(cl, newindex);
		}

		/// <summary>
		/// Gets or sets the element at a specified index.
		/// </summary>
		public C1CommandLink this[int idx]
		{
			get { return base[idx] as C1CommandLink; }
			set
			{
				_checkOwner(value);
				base[idx] = value;
				_doRefresh();
			}
		}

		/// <summary>
		/// Suspend layout for linkscollection and its control (if any) until it will 
		/// be explicitly ended with EndUpdate() call.
		/// </summary>
		public void BeginUpdate()
		{
			// Brackets nest through a counter. Each BeginUpdate needs a matching EndUpdate, and
			// only the outermost one refreshes.
			_suspended++;
			if (_bar.Control != null)
				_bar.Control.SuspendLayout();
		}

		/// <summary>
		/// Restore control (if any) normal layout.
		/// </summary>
		public void EndUpdate()
		{
			_suspended--;
			if (_bar.Control != null)
				_bar.Control.ResumeLayout();
			if (_suspended == 0)
				_doRefresh();
		}

		internal void SortIfNeeded()
		{
			bool allLinksHaveSortOrderSet = false;

			for (int i = 0 ; i<Count; i++)
			{
				// This becomes true at the first link with a positive SortOrder, so one such link
				// is enough to sort them all.
				allLinksHaveSortOrderSet = this[i].SortOrder > 0;
				if (allLinksHaveSortOrderSet)
					break;
			}
			// sort only when at least one link has its sort order set
			if (allLinksHaveSortOrderSet)
			{
				// ArrayList.Sort is not stable, so links with equal SortOrder may change their
				// relative order.
				base.Sort(_comparer);
				_bar.BarAddIn.OnLayout();
			}
		}

		internal void SetAllUsed(bool ds)
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].Measured = ds;
			}
		}
		internal bool HasUnusedLinks()
		{
			foreach (object o in this)
			{
				C1CommandLink cl = (C1CommandLink) o;
				if (! cl.Measured)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Resets the links usage rate.
		/// </summary>
		public void ResetLinksUsage()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].ResetClicks();
			}
			this._doRefresh();
		}

		internal void UpdateUsageScores()
		{
			if (Count == 0)
				return;

			int min, max;

			// The collection is known to be non-empty here, so this[0] exists.
			min = max = this[0].GetSortKey();
			for (int i = 1; i < Count; i++)
			{
				C1CommandLink link = this[i];

				if (min > link.GetSortKey())
					min = link.GetSortKey();
				if (max < link.GetSortKey())
					max = link.GetSortKey();
			}

			int range = max - min;

			for (int i = 0; i < Count; i++)
			{
				C1CommandLink link = this[i];

				// A link marked AlwaysRecent gets 100, and so does every link when all keys are
				// equal. Index is always the link's current position.
				if (link.AlwaysRecent || range == 0)
					link.SetPercentAndIndex(100, i);
				else
				{
					int val = link.GetSortKey() - min;
					// Each key is scaled into 0..100 against the spread of keys, with integer
					// truncation. For keys 10, 25 and 50, min is 10 and range is 40, giving
					// percents 0, 37 and 100.
					link.SetPercentAndIndex(val * 100 / range, i);
				}
			}
		}

		internal void RestoreCommands()
		{
			for (int i = 0; i < Count; i++)
			{
				C1CommandLink link = this[i];

				// A cached command replaces the current one only when it is set and differs.
				// Submenus are restored recursively.
				if (link.Command != link.CachedCommand && link.CachedCommand != null)
				{
					link.Command = link.CachedCommand;
				}

				if (link.Command is C1CommandMenu)
				{
					C1CommandMenu menu = (C1CommandMenu)link.Command;
					menu.CommandLinks.RestoreCommands();
				}
			}
		}

		internal int GetOwnerHandle()
		{
			if (OwnerBar == null)
				return 0;

			// 0 stands for no owner, no window, or a failed handle read. Reading Handle can create
			// the window.
			int handle = 0;
			try
			{
				if (OwnerBar.Control != null)
				{
					handle = OwnerBar.Control.Handle.ToInt32();
				}
				else if (OwnerBar.MenuForm != null)
				{
					handle = OwnerBar.MenuForm.Handle.ToInt32();
				}
			}
			catch
			{
			}
			return handle;
		}

		internal void SaveOriginalLinks()
		{
			// Only the first call after a restore takes a snapshot. Later calls while merged keep
			// that snapshot.
			if (_merged)
				return;

			_merged = true;
			if (_originalLinks == null)
			{
				_originalLinks = new ArrayList();
			}
			else
			{
				_originalLinks.Clear();
			}
			_originalLinks.AddRange(this);
		}
		internal void RestoreOriginalLinks(bool first)
		{
			// When first is true, all merge registrations are dropped even if nothing is restored.
			if (first && _mergedHandles != null)
			{
				_mergedHandles.Clear();
			}
			if (! _merged || _originalLinks == null)
				return;

			// Clear releases merge clones. ClearBase then empties the visible links without
			// touching Bar, and base.AddRange restores the originals without ownership checks or a
			// refresh.
			Clear();
			OwnerBar.VisibleLinks.ClearBase();
			base.AddRange(_originalLinks);

			_merged = false;
		}
		internal bool RegisterMergedLinks(C1CommandLinks links)
		{
			if (_mergedHandles == null)
			{
				_mergedHandles = new Hashtable();
			}
			// Registrations are keyed by owner handle. A collection never registers itself, and
			// all owners without a handle share key 0.
			if ((object)links != this)
			{
				int handle = links.GetOwnerHandle();
				if (!_mergedHandles.ContainsKey(handle))
				{
					_mergedHandles.Add(handle, links);
					return true;
				}
			}
			// This also returns true when registrations exist while this collection is not merged.
			if (!_merged && _mergedHandles.Count > 0)
			{
				return true;
			}
			return false;
		}
		internal void UnregisterMergedLinks(C1CommandLinks links)
		{
			if ((object)links != this &&
				_mergedHandles != null)
			{
				// The key is the handle read now, so an entry is found only while the owner's
				// handle matches the one used at registration.
				int handle = links.GetOwnerHandle();
				if (_mergedHandles.ContainsKey(handle))
				{
					_mergedHandles.Remove(handle);
				}
			}
		}
		internal void ReMergeLinks()
		{
			// RegisterMergedLinks must have created the table first. Hashtable order is
			// unspecified, so the registered sources merge in no set order.
			if (_mergedHandles.Count > 0)
			{
				BeginUpdate();
				foreach (DictionaryEntry de in _mergedHandles)
				{
					C1CommandHolder.MergeCommandLinks(this, this, (C1CommandLinks) de.Value, false);
				}
				EndUpdate();
				_merged = true;
				return;
			}
			_merged = false;
		}
	}
}
