using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Command.Localization;
using System.Xml.Serialization;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents collection of <see cref="C1DockingTabPage"/> objects.
	/// </summary>
	[ListBindable(false)]
	public class C1DockingTabPages : PagedControlsCollectionBase
	{
		/// <summary>
		/// Initializes new instance of the <see cref="C1DockingTabPages"/> class.
		/// </summary>
		internal C1DockingTabPages(C1DockingTab owner)
			: base(owner)
		{

		}

		/// <summary>
		/// Occurs after tab page added.
		/// </summary>
		internal event TabPageEventHandler PageAddedEvent;

		/// <summary>
		/// Occurs after tab page removed.
		/// </summary>
		internal event PageRemovedHandler PageRemovedEvent;

		/// <summary>
		/// Gets the number of tab pages with the <see cref="P:TabVisible"/> set to true.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VisibleCount
		{
			get
			{
				// Hidden pages are skipped: five pages with two hidden give 3, recounted on every
				// call.
				int count = 0;
				for (int i = 0; i < Count; i++)
				{
					if (this[i].TabVisible)
						count++;
				}

				return count;
			}
		}

		/// <summary>
		/// Gets the <see cref="C1DockingTabPage"/> at the specified index.
		/// </summary>
		public C1DockingTabPage this[int index]
		{
			// This yields null when the stored control is not a C1DockingTabPage.
			get { return this.get_page(index) as C1DockingTabPage; }
			set { this.set_page(value, index); }
		}

		/// <summary>
		/// Gets the <see cref="C1DockingTabPage"/> with the specified key.
		/// </summary>
		public C1DockingTabPage this[string key]
		{
			get
			{
				if (!string.IsNullOrEmpty(key))
				{
					int index = IndexOfKey(key);
					if (index >= 0)
						return this[index];
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the index of the first occurrence of a tab page in the collection with the specified key.
		/// </summary>
		public int IndexOfKey(string key)
		{
			// A null or empty key returns -1 without scanning the pages.
			if (!string.IsNullOrEmpty(key))
			{
				for (int i = 0; i < Count; i++)
				{
					// Names match without regard to case, so "Page1" finds "page1"; with duplicate
					// names only the first index is ever returned.
					if (string.Compare(this[i].Name, key, true) == 0)
						return i;
				}
			}
			return -1;
		}

		internal C1DockingTab DockingTab
		{
			get
			{
				// This is null when the owner is not a C1DockingTab; BeginUpdate, EndUpdate and
				// SetPageIndex use it without a null check.
				return this.Owner as C1DockingTab;
			}
		}

		internal void SetPageIndex(C1DockingTabPage page, int index)
		{
			if (page != null)
				this.DockingTab.Controls.SetChildIndex(page, index);
		}

		/// <summary>
		/// Removes tab page at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the tab page to remove.</param>
		public override void RemoveAt(int index)
		{
			Control page = get_page(index);
			// Layout is invalidated before the base removes the page; it is skipped when the owner
			// is not a C1DockingTab or has no slide panel.
			if (this.DockingTab != null && this.DockingTab.SlidePanel != null)
				this.DockingTab.SlidePanel.InvalidateLayout(false);
			base.RemoveAt(index);
		}

		/// <summary>
		/// Removes all tab pages from the collection.
		/// </summary>
		public override void Clear()
		{
			if (this.DockingTab!=null && this.DockingTab.SlidePanel!=null)
				this.DockingTab.SlidePanel.InvalidateLayout(false);
			base.Clear();
		}

		/// <summary>
		/// Checks if apage is <see cref="C1.Win.Command.C1DockingTabPage"/>
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		protected internal override Control check_page(object o)
		{
			C1DockingTabPage dockingTabPage = o as C1DockingTabPage;
			// A null item also fails this test, so null and any non-docking-tab control both
			// throw.
			if (!(o is C1DockingTabPage))
				throw new C1CommandException(Strings.DockingTabInvalidTabPageType);
			return dockingTabPage;
		}

		/// <summary>
		/// Performs additional custom processes when a new page is added.
		/// </summary>
		protected internal override void OnPageAdded(Control apage)
		{
			if (this.PageAddedEvent != null)
				this.PageAddedEvent(this, new TabPageEventArgs(apage as C1DockingTabPage));
		}

		/// <summary>
		/// Performs additional custom processes when a new page is removed.
		/// </summary>
		protected internal override void OnPageRemoved(Control apage, int pageIdx)
		{
			if (this.PageRemovedEvent != null)
				this.PageRemovedEvent(this, new TabPageIndexEventArgs(apage as C1DockingTabPage, pageIdx));
		}

		/// <summary>
		/// Performs additional custom processes when a new page is removed.
		/// </summary>
		protected internal virtual void OnPageRemoved2(Control apage, int pageIdx)
		{
			// Raises the same event with the same arguments as OnPageRemoved.
			if (this.PageRemovedEvent != null)
				this.PageRemovedEvent(this, new TabPageIndexEventArgs(apage as C1DockingTabPage, pageIdx));
		}

		/// <summary>
		/// Performs initialization before adding items to the collection.
		/// </summary>
		protected internal override void BeginUpdate()
		{
			// Each call must be paired with EndUpdate on the same owner.
			this.DockingTab.BeginUpdate();
		}

		/// <summary>
		/// Performs additional custom processes after adding all items to the collection.
		/// </summary>
		protected internal override void EndUpdate()
		{
			this.DockingTab.EndUpdate();
		}

		internal void SetPageDockMode(C1DockingTabPage.PinButtonStyle style)
		{
			for (int i = 0; i < Count; i++)
				this[i].PinButton = style;
		}

		internal void SetCaptionsVisible(bool v)
		{
			for (int i = 0; i < Count; i++)
				this[i].CaptionVisible = v;
		}

		internal void SetPagesPinned(bool value)
		{
			for (int i = 0; i < Count; i++)
				this[i].CloseButtonCaption = value;
		}

		internal void SetPagesLocked(bool value)
		{
			for (int i = 0; i < Count; i++)
				this[i].ListButton = value;
		}
	}
}
