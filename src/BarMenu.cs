/*
 * Lays out a main menu bar as a horizontal strip docked to the top. When wrapping is on, links
 * that do not fit flow into extra rows. When wrapping is off, the row is cut at the first link
 * that does not fit, and that link and every later one are moved into a service "More" drop-down.
 * OnLayout drives the work: it ensures the More link exists, measures links with MeasureLinks, and
 * compares row starts and the More index with the last pass. Only on a change does it refill the
 * More menu and let EqualizeLinkHeights publish layoutLinks as the bar's visible links. The
 * inherited _updatingLayout counter is raised around each step so that painting and nested layout
 * calls are skipped meanwhile.
 */
using System;
using System.Security;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using C1.Win.Command;

internal class MainMenuAddIn : BarAddIn
{
	//--- Variables--------------------------------------------------

	bool wrapLinks;
	/// <summary>
	/// Created lazily by UpdateMoreMenu and then reused; its command is a C1CommandMenu holding
	/// clones of the overflowed links.
	/// </summary>
	C1CommandLink moreLink;

	/// <summary>
	/// Starts at -2 so it can never equal firstMoreIndex (-1 or an index), which forces the first
	/// OnLayout pass to rebuild.
	/// </summary>
	int previousMoreIndex = -2;
	/// <summary>
	/// Index in CommandLinks of the first link replaced by the More link, or -1 when everything
	/// fits.
	/// </summary>
	int firstMoreIndex = -1;

	/// <summary>
	/// Indexes of links that begin a new row in wrap mode; OnLayout compares them with the previous
	/// pass, and ApplyRightToLeft restarts at the right edge on each one.
	/// </summary>
	C1Stack columnStarts = new C1Stack();

	/// <summary>
	/// Set by MeasureLinks only when wrapping is off and a link overflowed.
	/// </summary>
	bool hasMoreLink;

	/// <summary>
	/// OnLayout rebuilds whenever this is false and clears it after every pass, so setting it true
	/// only lets the next pass skip a rebuild when nothing else changed.
	/// </summary>
	bool layoutValid;
	/// <summary>
	/// Links placed by the last MeasureLinks, in order, ending with the More link on overflow; this
	/// becomes the visible link list.
	/// </summary>
	ArrayList layoutLinks = new ArrayList( );

	//--- Constructor--------------------------------------------------

	//Parameters: item in main UI holding this view
	public MainMenuAddIn( IBarInternal holder ) : base( holder )
	{
		//-- initialize variables--------------------------------------------------
		this.firstMoreIndex = -1;
		this.wrapLinks = true;
		this.hasMoreLink = false;
	}

	public void NotifyStyleChanged( )
	{
		// The More menu copies the bar's style descriptor only at creation, so style changes must
		// be forwarded here.
		if ( this.moreLink != null )
			( (IC1StyledControl)this.moreLink.Command ).StyleDescriptorChanged( );
	}

	public bool WrapLinks
	{
		get
		{
			return this.wrapLinks;
		}
		set
		{
			this.wrapLinks = value;
		}
	} 

	/// <summary>
	/// Null until UpdateMoreMenu has created the More link.
	/// </summary>
	public C1VisibleLinks MoreMenuLinks
	{
		get
		{
			if ( this.moreLink != null )
			{
				C1CommandMenu menu = this.moreLink.Command as C1CommandMenu;
				return menu.VisibleLinkList;
			}
			else
				return null;
		}
	}

	public bool LayoutValid
	{
		get
		{
			return this.layoutValid;
		}
		set
		{
			this.layoutValid = value;
		}
	}

	//--- Overridden methods --------------------------------------------

	public override StringFormat TextFormat
	{
		get
		{
			return BarAddIn.s_mainMenuFormat;
		}
	}

	//
	public override void OnInitLayout( )
	{
		OnLayout( );
	}

	/// <summary>
	/// A main menu is always horizontal; assignments are ignored.
	/// </summary>
	public override bool Horizontal
	{
		get
		{
			return true;
		}
		set
		{
		}
	}
	
	public override void OnLayout( )
	{
		// An unparented bar has no width to lay out against.
		if ( _bar.Control.Parent == null )
			return;

		Form barparent = _bar.MasterForm;
		if ( barparent != null )
			if ( barparent.WindowState == FormWindowState.Minimized )
				return;

		// Skipped while the holder is missing or deserializing, except at design time.
		if ( _bar.CommandHolder == null || _bar.CommandHolder.AddInDeserializing )
			if ( !_bar.DesignMode )
				return;

		// Nested calls, such as those triggered by the Dock or Height changes below, do nothing
		// while a layout step is running.
		if ( _updatingLayout == 0 )
		{
			_updatingLayout++;

			//MainMenu dock is allways DockStyle.Top
			if ( _bar.Control.Dock != DockStyle.Top )
			{
				_bar.Control.Dock = DockStyle.Top;
				_bar.Control.Location = new Point( 0, 0 );
			}

			// Snapshot taken before MeasureLinks clears columnStarts, so row changes can be
			// detected.
			int[] previouscolumns = (int[])this.columnStarts.ToArray( typeof( int ) );

			// recreate the "More" link
			UpdateMoreMenu( -1 ); 
				
			//get the most width
			int height = MeasureLinks( );

			//is layout changed?
			bool islayoutchanged = ( _bar.Control.Height != height ) || ( _bar.RightToLeft != 0 );

			// A rebuild is needed when the height, the overflow index, the link collection or the
			// row count changed; the loop below also compares each row start.
			bool recreate = ( islayoutchanged
				|| this.previousMoreIndex != firstMoreIndex
				|| _bar.CommandLinks.HasModifiedFlag( )
				|| previouscolumns.Length != columnStarts.Length );

			if ( !recreate )
			{
				for ( int index = 0; index < previouscolumns.Length; index++ )
				{
					if ( previouscolumns[index] != (int)columnStarts[index] )
					{
						recreate = true;
						break;
					}
				}
			}

			if ( recreate || !this.layoutValid )
			{
				// The More menu is emptied first because UpdateMoreMenu only fills an empty menu;
				// the reset link states are why links are measured again.
				ResetMoreMenu( ); 

				//remeasure
				height = MeasureLinks( );

				// need to update "More" menu
				if ( firstMoreIndex >= 0 )
					UpdateMoreMenu( firstMoreIndex );

				// we need to set selected to false to redraw them properly
				this._bar.CommandLinks.InvalidateLinks( true );

			}
			// Remembered for the next pass's comparison.
			this.previousMoreIndex = firstMoreIndex;

			if ( recreate || !this.layoutValid )
			{
				//get maximum sizes for commandmenus
				EqualizeLinkHeights( true );

				if ( islayoutchanged )
					_bar.Control.Height = height;

				_bar.Invalidate( );
			}

			this.layoutValid = false;
			_updatingLayout--;
		}
	}

	public override void OnPopUp( IBarInternal holder, C1CommandLink caller )
	{
		base.OnPopUp( holder, caller );
		C1CommandStack.CurrentStack.Push( this._bar );
	}

	public override void OnPopDown( bool fromcaller )
	{
		BarAddIn.TimerStop( );
		C1CommandStack.CurrentStack.Pop( );

		//reset currentLink, if user popup "more" menu, we shold be able to reset it's selected state
		SetCurrentItem( null );
		base.OnPopDown( fromcaller );
	}


	public override void OnPaint( PaintEventArgs e )
	{
		// Skips painting while links have half-set bounds.
		if ( _updatingLayout > 0 )
			return;

		if ( e.ClipRectangle.IntersectsWith( _bar.Control.ClientRectangle ) )
		{
			bool done = false;
			DrawBarEventArgs ea = new DrawBarEventArgs( e.Graphics, _bar.Control.ClientRectangle, null, done );
			// A DrawBar handler may paint the background itself by setting Done; otherwise the
			// renderer fills it.
			_bar.OnDrawBar( _bar, ea );
			done = ea.Done;
			if ( !done )
				_bar.Renderer.FillMainMenuRegion( (C1MainMenu)_bar, _bar.Control.ClientRectangle, e.Graphics );
		}

		foreach ( C1CommandLink link in _bar.VisibleLinks )
		{
			if ( link == null || link.Command == null || !link.Command.Visible )
				continue;

			if ( link == this._currentCommandLink )				// normal, hot, pushed... n dragged.
				link.SetState( link.IsSubmenuOpen ?  ItemStateEnum.Dragged_Focused: ItemStateEnum.Focused);
			else
			{
				link.SetState(ItemStateEnum.Normal);
				// Draggable links that are not current are drawn in the Dragged state.
				if ( link.CanDragDrop )
					link.SetState( ItemStateEnum.Dragged );
			}

			DrawItem( link, e.Graphics );
		}
	}

	//MouseMove mousemove, ignore
	public override void OnMouseMove( MouseEventArgs e )
	{
		if ( !BarAddIn.IsRealMouseMove( ) )
			return;

		if ( CurrentLinkHasInputFocus )
			return;

		// && binds tighter than ||: either the bar's form has focus with no open popups, or this
		// bar is already on the popup stack.
		if ( _bar.MasterParent != null &&
			_bar.MasterParent.FindForm( ).ContainsFocus
			&& C1CommandStack.CurrentStack.IsEmpty
			|| C1CommandStack.CurrentStack.Contains( this._bar ) )
		{
			C1CommandLink currentLink = CommandLinkAtPoint( e.X, e.Y );
			// A null link clears the current item only when the bar is not parked, so a parked
			// selection survives moving off the links.
			if ( currentLink != null || !this.BarIsParked )
				SetCurrentItem( currentLink );
			ShowTooltipWindow( currentLink, true );
		}
	}
	
	public override void DragLinkBegin( C1CommandLink link, int x, int y )
	{
		base.DragLinkBegin( link, x, y );

		//dont want to drag MoreLink, even if user allow dragging them.
		if ( link == moreLink )
			return;

		// Link dragging starts only in design mode, and never for the More link.
		if ( _bar.DesignMode )
			CommandLinkDragger.Begin( link );
	}

	public override Point ScreenPointToClient( int x, int y )
	{
		return ( _bar as Control ).PointToClient( new Point( x, y ) );
	}

	//get the barbound
	public override Rectangle Bounds
	{
		get
		{
			return ( (Control)_bar ).Bounds;
		}
	}
	
	//draw the main item
	public override void DrawItem( C1CommandLink link, Graphics g )
	{
		link.Draw( g, _bar );
	}

	/// <summary>
	/// Returns the first visible link whose bounds contain the point, or null.
	/// </summary>
	public override C1CommandLink CommandLinkAtPoint( int x, int y )
	{
		foreach ( C1CommandLink link in _bar.VisibleLinks)
		{
			if ( link.Command.Visible )
			{
				if ( link.Bounds.Contains( x, y ) )
					return link;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the bar height: the bottom of the last placed link. It returns _itemSize when no
	/// link was placed or when no Graphics could be created.
	/// </summary>
	int MeasureLinks( )
	{
		++_updatingLayout;

		Graphics g = null;

		try
		{
			g = _bar.Control.CreateGraphics( );
		}
		catch
		{
			//leave the update state
			_updatingLayout--;
			
			return _itemSize;
		}

		CalcPadding( g );

		int extArrowWidth = _bar.Renderer.GetExtArrowWidth( );
		_bar.QueryCommandsStatus( );

		Point curPoint = new Point( 1, 0 );

		//get the most widh
		Control parent = _bar.MasterParent;
		
		//this bar is for main menu
		int holderFormBorderAndIconWidth = ( (C1MainMenu)_bar ).MdiWindowCount; 

		int maxWidth;
		if ( parent != null )
		{
			// 2048 is used as the width when there is no parent or the parent has no width yet.
			if ( parent.ClientSize.Width <= 0 )
				maxWidth = 2048;
			else
				maxWidth = parent.ClientSize.Width - holderFormBorderAndIconWidth;
		}
		else
			maxWidth = 2048;
		
		C1CommandLink previouslink = null;

		this.hasMoreLink = false;
		this.firstMoreIndex = -1;
		this.layoutLinks.Clear( );
		this.columnStarts.Clear( );

		bool first = true;

		// compute the sizes of each link, and remember the maximum link height
		int maxitemheight = _itemSize;
		for ( int index = 0; index < _bar.CommandLinks.Count; index++ )
		{
			C1CommandLink link = _bar.CommandLinks[index];
			if ( C1CommandLink.IsDisplayable( link ) )
			{
				Size linksize = link.Measure( g, _bar );
				maxitemheight = Math.Max( maxitemheight, linksize.Height );
			}
		}

		_itemSize = maxitemheight;

		for ( int index = 0; index < _bar.CommandLinks.Count; index++ )
		{
			C1CommandLink link = _bar.CommandLinks[index];
			if ( C1CommandLink.IsDisplayable( link ) )
			{
				Size linksize = link.Measure( g, _bar );
				// The last link needs no room reserved for the arrow.
				int sizeArrow = ( index == _bar.CommandLinks.Count - 1 ) ? 0 : extArrowWidth;

				//need new column to display
				bool newColumn = ( this.wrapLinks && link.NewColumn && !first )
					|| ( curPoint.X + linksize.Width > maxWidth - sizeArrow );

				first = false;

				if ( previouslink != null && newColumn )
				{
					if ( !this.wrapLinks || index > 0/*allow the line wrap item be the first*/ )
					{
						if ( this.wrapLinks )
						{
							curPoint.X = _paddingH;
							// The next row starts at the left padding, one item height below the
							// previous link's top.
							curPoint.Y = _itemSize + previouslink.Bounds.Top;
							this.columnStarts.Push( index );
						}
						else
						{
							// The More link takes this link's place with arrow width, and the loop
							// stops after placing it.
							this.hasMoreLink = true;
							this.firstMoreIndex = index;
							link = this.moreLink;
							linksize.Width = extArrowWidth;
							curPoint.X = curPoint.X + 1;
						}
					}
				}

				link.SetBounds( new Rectangle( curPoint, linksize ) );
				this.layoutLinks.Add( link );
				curPoint.X = curPoint.X + linksize.Width;
				previouslink = link;

				if ( this.hasMoreLink )
					break;
			}
			else
			{
				// Non-displayable links get empty bounds so they are neither hit nor drawn.
				if ( link != null )
					link.SetBounds( Rectangle.Empty );
			}
		}
 
		g.Dispose( );

		// all links should have same height
		this.EqualizeLinkHeights( false );

		--_updatingLayout;

		if ( previouslink == null )
			return _itemSize;

		return previouslink.Bounds.Bottom;
	}

	//make command links the same height
	void EqualizeLinkHeights( bool setvisiblelinks )
	{
		++_updatingLayout;

		for ( int index = 0; index < _bar.CommandLinks.Count; index++ )
		{
			C1CommandLink link = _bar.CommandLinks[index];
			if ( C1CommandLink.IsDisplayable( link ) )
			{
				if ( this.hasMoreLink && index == this.firstMoreIndex )
				{
					if ( setvisiblelinks )
						link.PositionNestedControl( Rectangle.Empty );
					// Links from the overflow index on are left untouched, since they live in the
					// More menu.
					break;
				}
				Size linksize = new Size( link.Bounds.Width, _itemSize );
				link.SetSize( linksize.Width, linksize.Height );
			}
			else if ( link != null )
			{
				link.SetBounds( Rectangle.Empty );
				if ( setvisiblelinks )
					link.PositionNestedControl( Rectangle.Empty );
			}
		}

		//if main UI's RightToLeft property == true, set the RightToLeft property to true;
		if ( _bar.RightToLeft != 0 )
			this.ApplyRightToLeft( );

		if ( setvisiblelinks && !_bar.VisibleLinks.SameLinksAs( layoutLinks ) )
		{
			_bar.VisibleLinks.ClearBase( );

			//becarful! if clear visible collection first, then set each link's
			//bound, bounds will be set to empty by bar.updatevisible().  
			_bar.VisibleLinks.AddRange( this.layoutLinks );

			for ( int index = 0; index < _bar.VisibleLinks.Count; index++ )
			{
				C1CommandLink link = _bar.VisibleLinks[index];
				// Each link is laid out before its nested control is moved into its bounds.
				link.Layout( _bar );
				link.PositionNestedControl( link.Bounds );
			}
		}

		--_updatingLayout;
	}

	//make the bar's RightToLeft
	void ApplyRightToLeft( )
	{
		//item height = 0, no item visible or cam not visible
		Control parent = _bar.MasterParent;
		if ( parent == null || parent.ClientSize.Width == 0 )
			return;

		//this bar is for MainMenu
		int holderFormBorderAndIconWidth = ( (C1MainMenu)_bar ).MdiWindowCount;
		int maxWidth = parent.ClientSize.Width - holderFormBorderAndIconWidth;

		int nextX = maxWidth;

		for ( int index = 0; index < layoutLinks.Count; index++ )
		{
			C1CommandLink forinitem = layoutLinks[index] as C1CommandLink;

			for ( int k = 0; k < this.columnStarts.Length; k++ )
			{
				if ( index == (int)columnStarts[k] )
				{
					nextX = maxWidth;
					break;
				}
			}
			nextX = nextX - forinitem.Bounds.Width;
			forinitem.SetLocation( nextX, forinitem.Bounds.Y );
		}
	}

	/// <summary>
	/// Empties the visible list and the More menu and resets link states; it does nothing before
	/// the More link exists.
	/// </summary>
	internal void ResetMoreMenu( )
	{
		++_updatingLayout;

		if ( this.moreLink != null )
		{
			//reset visible links first
			_bar.VisibleLinks.ClearBase( );

			//clear morelink menu
			C1CommandMenu menu = this.moreLink.Command as C1CommandMenu;
			if ( menu != null )
			{
				menu.CommandLinks.ClearAll( );
			}

			//clear main menu
			_bar.CommandLinks.ResetLinkStates( );
		}

		--_updatingLayout;
	}

	/// <summary>
	/// With a negative index, this only ensures the More link exists. Otherwise it fills the menu
	/// with clones of the links from that index to the end, but only if the menu is empty, so
	/// repeated calls do not duplicate entries.
	/// </summary>
	void UpdateMoreMenu( int firstmorelinkindex )
	{

		++_updatingLayout;
		C1CommandMenu mnuMore = null;
		if ( this.moreLink == null )
		{
			this.moreLink = new C1CommandLink( );

			mnuMore = new C1CommandMenu( );
			mnuMore.HideNonRecentLinks = false;

			if ( _bar.CommandHolder != null )
			{
				mnuMore.Text = _bar.CommandHolder.UIStrings[UIStringsEnum.More];
				// Keeps the More caption in sync with later UIStrings changes through
				// OnMoreTextChanged.
				_bar.CommandHolder.UIStrings.CollectionChanged += OnMoreTextChanged;
			}


			mnuMore.ApplyStyleDescriptor( _bar.StyleDescriptor );
			mnuMore.ServiceFlag = CommandRole.Service;
			mnuMore.ShowToolTips = _bar.ShowToolTips;

			this.moreLink.Command = mnuMore;
		}
		else
		{
			mnuMore = this.moreLink.Command as C1CommandMenu;
		}

		if ( firstmorelinkindex >= 0 && mnuMore.CommandLinks.Count == 0 )
		{
			
			mnuMore.CloseOnItemClick = ( (C1MainMenu)_bar ).CloseMoreOnItemClick;
			mnuMore.CommandLinks.BeginUpdate( );

			C1CommandLink copylink;
			for ( int index = firstmorelinkindex; index < _bar.CommandLinks.Count; index++ )
			{
				copylink = _bar.CommandLinks[index].Clone( true );

				mnuMore.CommandLinks.Add( copylink );
			}
			mnuMore.CommandLinks.EndUpdate( );
		}
		--_updatingLayout;
	}

	private void OnMoreTextChanged( object sender, EventArgs e )
	{
		if ( this.moreLink != null )
			this.moreLink.Command.Text = ( (UIStrings)sender )[UIStringsEnum.More];
	}

	 /// <summary>
	 /// Returns a square with sides of the height minus 2, inset 1 from the left at the same top;
	 /// for example, a 20-high rectangle gives 18×18 at X+1.
	 /// </summary>
	 Rectangle GetSquareRect( Rectangle r)
	{
		int margin = 1;
		int width = r.Height - margin * 2;
		return new Rectangle( r.X + margin, r.Y, width, width );
	}
}
