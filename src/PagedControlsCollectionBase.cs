namespace C1.Win.Command
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
using System.Collections;

	/// <summary>
	/// PagedControlsCollectionBase is base class for collections of pages.
	/// It is completely similar to ControlsCollection, except that it has one additional control 
	/// outside its control collection – this is most recently added page.
	/// Setting another page to this index removes the control which previously was outside the collection.
	/// </summary>
	[ 
	ListBindable(false),
	EditorBrowsableAttribute(EditorBrowsableState.Never)
	]
	public abstract class PagedControlsCollectionBase : IList, ICollection, IEnumerable
	{
		/// <summary>
		/// Every page entering the collection goes through check_page, which turns the raw object
		/// into the Control to store.
		/// </summary>
		protected internal abstract Control check_page(object o);
		protected internal abstract void OnPageAdded(Control page);
		/// <summary>
		/// page may be null here: set_page takes this branch for any negative index when no page is
		/// held outside.
		/// </summary>
		protected internal abstract void OnPageRemoved(Control page, int pageIdx);

		Control owner;
		readonly object syncRoot = new object();
		/// <summary>
		/// A page kept outside owner.Controls and reported at logical position pageIndex; logical
		/// indexes above it map to one lower child index.
		/// </summary>
		Control page;
		int pageIndex = -1;
		/// <summary>
		/// When true, the page may also be a child of owner; HasPage then counts it only while it
		/// is absent from owner.Controls, so it is never counted twice.
		/// </summary>
		bool wasAdded;

		/// <summary>
		/// Creates a new paged collection.
		/// </summary>
		/// <param name="owner">Parent control.</param>
		protected internal PagedControlsCollectionBase(Control owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Called before a bulk change of the collection.
		/// </summary>
		protected internal virtual void BeginUpdate()
		{
		}

		/// <summary>
		/// Called after a bulk change of the collection.
		/// </summary>
		protected internal virtual void EndUpdate()
		{
		}

		/// <summary>
		/// Sets a page to the collection.
		/// If the index maps to the internal ControlCollection, the page replaces the control at that position.
		/// Otherwise the page replaces the page held outside the collection.
		/// </summary>
		/// <param name="value">Page to set.</param>
		/// <param name="index">Index to set.</param>
		protected internal void set_page(Control value, int index)
		{
			int index2 = remap_index(index);
			if(index2 >= 0)
			{
				// Add appends at the end, so SetChildIndex moves the new control back into the
				// slot the removed one freed.
				owner.Controls.RemoveAt(index2);
				owner.Controls.Add(value);
				owner.Controls.SetChildIndex(value, index2);
				updateOwner();
			}
			else
			{
				// Replacing the outside page keeps pageIndex; the old page is reported removed
				// before the new one is reported added.
				OnPageRemoved(page, pageIndex);
				page = value;
				OnPageAdded(value);
			}
		}

		/// <summary>
		/// Gets a page by the index.
		/// </summary>
		/// <param name="index">Page index.</param>
		/// <returns>Page at the specified index.</returns>
		protected internal Control get_page(int index)
		{
			int i;
			return get_page(index, out i);
		}

		/// <summary>
		/// Gets a reference to the parent control for this collection.
		/// </summary>
		protected internal Control Owner
		{
			get { return owner;}
		}

		/// <summary>
		/// Checks whether the new page is set to the collection.
		/// </summary>
		/// <returns><strong>true</strong> if the page is set.</returns>
		private bool HasPage()
		{
			if(page == null)
				return false;
			return !wasAdded || !owner.Controls.Contains(page);
		}

		/// <summary>
		/// Maps an external index to the controls collection.
		/// </summary>
		/// <param name="i">The index in the paged collection.</param>
		/// <returns>The internal index in the control collection.</returns>
		private int remap_index(int i)
		{
			// Example with the outside page at 2: logical 2 gives -1, logical 3 gives child 2, and
			// logical 1 stays 1.
			if(HasPage())
			{
				if(i == pageIndex)
					return -1;
				if(i > pageIndex)
					return i - 1;
			}
			return i;
		}

		/// <summary>
		/// Inverse of remap_index: with the outside page at 2, child 2 becomes logical 3. A child
		/// index of -1 (not found) stays -1 because pageIndex is at least 0 here.
		/// </summary>
		private int remap_contained_index(int i)
		{
			if(HasPage() && pageIndex >= 0 && i >= pageIndex)
				i ++;
			return i;
		}

		private Control get_page(int index, out int realIndex)
		{
			realIndex = remap_index(index);
			// Past the last child this returns null rather than throwing; a negative child index
			// throws from the Controls indexer.
			if(realIndex == -1)
				return page;
			if(realIndex < owner.Controls.Count)
				return check_page(owner.Controls[realIndex]);
			return null;
		}
		
		/// <summary>
		/// Refreshes the parent control.
		/// </summary>
		private void updateOwner()
		{
			// Only IDockingTabHost owners relayout after a change.
			if(owner is IDockingTabHost)
				((IDockingTabHost)owner).UpdateLayout();
		}

		internal void HidePage(Control page, bool hideSheets)
		{
			// checking
			check_page(page);

			// Only wasAdded changes, so the held page stops counting once it is a child of owner.
			this.wasAdded = true;
		}	// HidePage

		internal void ShowPage(Control page, bool hideSheets)
		{
			Control realPage = check_page(page);
			this.wasAdded = false;

			if(hideSheets)
			{
				// hiding sheet
				int pageIndex = this.pageIndex;
				// The old index was saved in the local above before the fields are cleared; if it
				// was -1, SetChildIndex moves the page to the end of owner.Controls.
				this.page = null;
				this.pageIndex = -1;
				
				// GetChildIndex throws ArgumentException unless realPage is already a child of
				// owner.
				if (this.owner.Controls.GetChildIndex(realPage) != pageIndex)
				{
					this.owner.Controls.SetChildIndex(realPage, pageIndex);
				}

				if (this.owner.Controls.GetChildIndex(realPage) != pageIndex)
				{
					this.owner.Controls.SetChildIndex(realPage, pageIndex);
				}
				updateOwner();
				return;
			}// if(hideSheets)

			// content is visible
			this.OnPageAdded(realPage);
		}	// ShowPage

		internal void DetachPage(Control page, int index, bool needsHide)
		{
			Control tmp = check_page(page);
			// Only with needsHide does the page become the one held outside at index; wasAdded is
			// set either way.
			if (needsHide)
			{
				this.page = tmp;
				this.pageIndex = index;
			}
			this.wasAdded = true;
		}

		internal void ReattachPage(Control page, int index, bool needsHide)
		{
			this.wasAdded = false;
			// The page field is left as it is; with needsHide false only the removal is reported.
			if (!needsHide)
			{
				this.OnPageRemoved(check_page(page), index);
			}
		}

		public bool IsReadOnly 
		{
			get { return false; }
		}

		object IList.this[int index] 
		{
			get { return get_page(index); }
			set { set_page(check_page(value), index); }
		}

// IList interface
		/// <summary>
		/// Adds a page to the end of the collection.
		/// </summary>
		/// <param name="value">A page to add.</param>
		/// <returns>Index of the page in the collection.</returns>
		public int Add(object value)
		{
			try
			{
				owner.Controls.Add(check_page(value));
				updateOwner();
				// Returns the logical index: with 3 children and the outside page at 1, the new
				// control is child 3 and logical 4.
				return remap_contained_index(owner.Controls.Count - 1);
			}
			catch
			{
				// In design mode any failure, from check_page or Controls.Add, is shown in a
				// message box and Add returns -1 instead of throwing.
				if (owner is C1DockingTab && ((C1DockingTab)owner).InDesignMode)
					MessageBox.Show(Localization.Strings.DockingTabInvalidTabPageType);
				else
					throw;
			}
			return -1;
		}

		/// <summary>
		/// Removes all pages from the collection.
		/// </summary>
		public virtual void Clear()
		{
			BeginUpdate();
			if(page != null)
			{
				OnPageRemoved(page, pageIndex);
				page = null;
				pageIndex = -1;
			}
			owner.Controls.Clear();
			updateOwner();
			EndUpdate();
		}

		/// <summary>
		/// Removes the page from the collection.
		/// </summary>
		/// <param name="value">A page to remove.</param>
		public void Remove(object value)
		{
			int index = IndexOf(value);
			if(index < 0)
			{
				throw new C1CommandException(Localization.Strings.ObjectNotInCollection);
			}
			RemoveAt(index);
		}

		public bool Contains(object value)
		{
			return value != null && (value == page || owner.Controls.Contains(value as Control));
		}

		/// <summary>
		/// Gets the index of a page.
		/// </summary>
		/// <param name="value">Page to search.</param>
		/// <returns>Index of the page if it is set, otherwise -1.</returns>
		public int IndexOf(object value)
		{
			if(value == null)
				return -1;
			if(HasPage() && page == value)
				return pageIndex;
			return remap_contained_index(owner.Controls.IndexOf(value as Control));
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// Inserts a page to the collection.
		/// </summary>
		/// <param name="index">Index in the collection.</param>
		/// <param name="value">Page to insert.</param>
		public virtual void Insert(int index, object value)
		{
			try
			{
				Control p = check_page(value);
				// The control is appended first, so the range check below counts it and index may
				// equal the old count, which appends.
				owner.Controls.Add(p);
				int cIdx = owner.Controls.IndexOf(p);
				if(index >= 0 && index < owner.Controls.Count)
				{
					// If index equals pageIndex, remap_index returns -1 and SetChildIndex moves
					// the control to the end.
					owner.Controls.SetChildIndex(p, remap_index(index));
					updateOwner();
				}
				else
				{
					// Undo the append so an out-of-range index leaves the collection unchanged.
					owner.Controls.Remove(p);
					updateOwner();
					throw new ArgumentOutOfRangeException();
				}
			}
			catch
			{
				// In design mode this also turns the range error above into a message box.
				if (owner is C1DockingTab && ((C1DockingTab)owner).InDesignMode)
					MessageBox.Show(Localization.Strings.DockingTabInvalidTabPageType);
				else
					throw;
			}
		}

		/// <summary>
		/// Removes a page at the specified index.
		/// </summary>
		/// <param name="index">Index of the page to remove.</param>
		public virtual void RemoveAt(int index)
		{
			// implicit index check
			get_page(index);
			// The outside page is only forgotten and reported; owner.Controls is not touched.
			if(HasPage() && index == pageIndex)
			{
				OnPageRemoved(page, pageIndex);
				page = null;
				pageIndex = -1;
			}
			else
			{
				int realIndex = remap_index(index);
				// Clear the fields when the child being removed is the held page; otherwise, once
				// it leaves owner.Controls, HasPage would count it again as the outside page.
				if(page != null && owner.Controls[realIndex] == page)
				{
					page = null;
					pageIndex = -1;
				}
				owner.Controls.RemoveAt(realIndex);
				updateOwner();
			}
		}

// ICollection interface

		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the number of pages in the collection.
		/// </summary>
		public int Count 
		{
			get { return owner.Controls.Count + (HasPage() ? 1 : 0); }
		}

		public void CopyTo(Array array, Int32 index)
		{
			CopyTo(0, array, index, Count);
		}

		#region ICollection
		public object SyncRoot 
		{
			get { return syncRoot; }
		}
		#endregion ICollection

// IEnumerable interface	
		/// <summary>
		/// Enumerates the pages of a <see cref="PagedControlsCollectionBase"/>.
		/// </summary>
		public class Enumerator : IEnumerator
		{
			private PagedControlsCollectionBase outer;
			private int pos = -1;

			internal Enumerator(PagedControlsCollectionBase outer)
			{
				this.outer = outer;
			}

			public void Reset()
			{
				pos = -1;
			}

			public object Current 
			{
				get 
				{
					// Reads live through get_page, so changes made during enumeration are seen,
					// not rejected.
					return outer.get_page(pos);
				}
			}

			public bool MoveNext()
			{
				// Count is re-read on every step.
				return ++pos < outer.Count;
			}	
		} // end of class Enumerator

		/// <summary>
		/// Gets an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>An enumerator doing iterations.</returns>
		/// <seealso cref="System.Collections.IEnumerator"/>
		public IEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}
	
// misc

		/// <summary>
		/// Copies the entire owner to a compatible one-dimensional Array, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">One-dimensional Array that is the destination of the page copied from Collection. 
		/// The Array must have zero-based indexing.</param>
		public void CopyTo(Array array)
		{
			CopyTo(0, array, 0, Count);
		}

		/// <summary>
		/// Copies a range of pages from the collection to a compatible one-dimensional Array, 
		/// starting at the specified index of the target array.
		/// </summary>
		/// <param name="index">The zero-based index in the collection at which copying begins.</param>
		/// <param name="array">One-dimensional Array that is the destination of the page copied from Collection. 
		/// The Array must have zero-based indexing.</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		/// <param name="count">The number of pages to copy.</param>
		public void CopyTo(int index, Array array, int arrayIndex, int count)
		{
			// No range check: indexes past the end copy null, since get_page returns null there.
			for (int i = index; i < index + count; i++)
			{
				array.SetValue(get_page(i), arrayIndex++);
			}
		}

		/// <summary>
		/// Adds the elements of a collection to the end of the collection.
		/// </summary>
		/// <param name="c">The collection whose elements should be added to the end of the collection.</param>
		public void AddRange(ICollection c)
		{
			foreach (object o in c)
			{
				Add(o);
			}
		}
		/// <summary>
		/// Removes a range of highest-index pages from the collection.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range of elements to remove.</param>
		/// <param name="count">The number of elements to remove.</param>
		public void RemoveRange(int index, int count)
		{
			// Removing from the highest index down keeps the lower indexes valid during the loop.
			for(int i = index+count-1; i >= index; i--)
				RemoveAt(i);
		}
	}
}
