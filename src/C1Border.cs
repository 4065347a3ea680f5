/*
 * Holds the settings of a border (style, width, which of the four edges show, and light and dark
 * colors) and paints it for an optional host control. Each property setter acts only on a real
 * change: style and width go through BorderStyleChanged, which enforces a minimum width and calls
 * InitColor; InitColor rebuilds the pens and brushes and calls EdgeChanged, which lays out and
 * refreshes the host and tells a C1ToolBar host through RaiseBorderChanged. Draw builds point
 * lists from four helper methods and either strokes them with pens or fills them as polygons.
 * InnerBounds and CalcFrameSize give the geometry that layout code uses. The nested converter
 * shows one localized name in the property grid and lets the border expand there.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>
	/// Creates a border with flat, raised, inset and edit box style.
	/// </summary>
	[TypeConverter( typeof( C1Border.BorderTypeConverter ) )]
	public class C1Border
	{
		/// <summary>
		/// C1Border TypeConverter.
		/// </summary>
		public class BorderTypeConverter : ExpandableObjectConverter
		{
			#region Methods

			/// <summary>
			/// Localized display name that ConvertTo returns in place of any value.
			/// </summary>
			protected string Text
			{
				get
				{
					return Strings.C1BorderDisplayName;
				}
			}

			/// <summary>
			/// Returning true lets the property grid expand the border into its sub-properties.
			/// </summary>
			public override bool GetPropertiesSupported( System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type type)
			{
				// Every border converts to the same string whatever its settings; other target
				// types go to the base converter.
				if( type == typeof( System.String ) ) 
				{
					return Text;
				}
				return base.ConvertTo( context, culture, value, type );
			}
			#endregion
		}

		#region Private Fields

		private BorderStyleEnum		borderStyle;
		/// <summary>
		/// Default of 2 matches the DefaultValue attribute, ResetToDefaults and the IsEmpty check.
		/// </summary>
		private int					borderWidth = 2;

		private bool				leftEdge = true;
		private bool				topEdge = true;
		private bool				rightEdge = true;
		private bool				bottomEdge = true;

		/// <summary>
		/// Optional host; when null, change notifications skip layout, refresh and invalidation.
		/// </summary>
		private Control				control = null;

		/// <summary>
		/// Pens and brushes belong to this instance; InitColor disposes and recreates them whenever
		/// colors or style change.
		/// </summary>
		private Pen					penLight;
		private Pen					penDark;

		private Brush				brushLight;
		private Brush				brushDark;

		/// <summary>
		/// Color.Empty means "use the system color"; the LightColor and DarkColor getters
		/// substitute it.
		/// </summary>
		private Color				lightColor = Color.Empty;
		private Color				darkColor = Color.Empty;
		#endregion

		#region Constructor

		public C1Border() {
			this.control = null;
			InitColor();
		}

		public C1Border(Control c) {
			this.control = c;
			InitColor();
		}
	
		#endregion

		#region Public Properties

		/// <summary>     
		/// The style of the border (flat, raised, etc.).
		/// </summary>
		[C1Description("C1Border.Style", "Gets or sets the border style.")]
		[DefaultValue(BorderStyleEnum.None)]
		public BorderStyleEnum Style
		{
			get { return borderStyle;}
			set
			{
				// BorderStyleChanged may raise the width, so setting Ridge with width 0 leaves
				// Width at 2.
				if (borderStyle != value) {
					borderStyle = value;
					BorderStyleChanged();
				}
			}
		}

		/// <summary>     
		/// The width of the border, in pixels.
		/// </summary>
		[C1Description("C1Border.Width", "Gets or sets the border width in pixels.")]
		[DefaultValue(2)]
		public int Width
		{
			get { return borderWidth;}
			set
			{
				// The new width also passes through BorderStyleChanged, so under Groove or Ridge a
				// value below 2 is stored as 2.
				if (borderWidth != value) {
					borderWidth = value;
					BorderStyleChanged();
				}
			}
		}

		/// <summary>
		/// Determines whether the border has the left edge. 
		/// </summary>
		[C1Description("C1Border.LeftEdge", "Determines whether the border has a left edge.")]
		[DefaultValue(true)]
		public bool LeftEdge {
			get {return leftEdge; }
			set {
				// Edge setters leave the pens alone and only trigger layout and repaint through
				// EdgeChanged.
				if( leftEdge != value) {
					leftEdge = value;
					EdgeChanged();
				}
			}
		}

		/// <summary>
		/// Determines whether the border has the top edge. 
		/// </summary>
		[C1Description("C1Border.TopEdge", "Determines whether the border has a top edge.")]
		[DefaultValue(true)]
		public bool TopEdge {
			get {return topEdge; }
			set {
				if( topEdge != value) {
					topEdge = value;
					EdgeChanged();
				}
			}
		}

		/// <summary>
		/// Determines whether the border has the right edge. 
		/// </summary>
		[C1Description("C1Border.RightEdge", "Determines whether the border has a right edge.")]
		[DefaultValue(true)]
		public bool RightEdge {
			get {return rightEdge; }
			set {
				if( rightEdge != value) {
					rightEdge = value;
					EdgeChanged();
				}
			}
		}

		/// <summary>
		/// Determines whether the border has the bottom edge. 
		/// </summary>
		[C1Description("C1Border.BottomEdge", "Determines whether the border has a bottom edge.")]
		[DefaultValue(true)]
		public bool BottomEdge {
			get {return bottomEdge; }
			set {
				if( bottomEdge != value) {
					bottomEdge = value;
					EdgeChanged();
				}
			}
		}

		/// <summary>     
		/// The color of the border.
		/// </summary>
		[C1Description("C1Border.LightColor", "Gets or sets the color of the border.")]
		[DefaultValue(typeof(Color), "ControlLightLight")]
		public Color LightColor
		{
			get 
			{
				if( lightColor == Color.Empty )
					return SystemColors.ControlLightLight;
				return lightColor;
			}
			set
			{
				if (!lightColor.Equals (value))
				{
					// Storing the system color itself as Empty makes the getter read SystemColors
					// each time and keeps IsEmpty true.
					if( value.IsEmpty || value.Equals( SystemColors.ControlLightLight ) )
						lightColor = Color.Empty;
					else
						lightColor = value;
					InitColor();
				}
			}
		}

		/// <summary>     
		/// The color of the border.
		/// </summary>
		/// <value>
		/// The <see cref="C1.Win.Command.C1Border"/> color.
		/// </value>
		/// <remarks>
		/// If it is not set DarkColor uses the <b>ControlDarkDark</b> system color.
		/// </remarks>
		[C1Description("C1Border.DarkColor", "Gets or sets the color of the border.")]
		[DefaultValue(typeof(Color), "ControlDarkDark")]
		public Color DarkColor
		{
			get 
			{
				if (darkColor == Color.Empty)
					return SystemColors.ControlDarkDark;
				return darkColor;
			}
			set
			{
				if (darkColor != value)
				{
					// Same rule as LightColor: ControlDarkDark or an empty color is stored as
					// Color.Empty.
					if (value.IsEmpty || value.Equals (SystemColors.ControlDarkDark))
						darkColor = Color.Empty;
					else
						darkColor = value;
					InitColor ();
				}
			}
		}

		/// <summary>
		/// InnerBounds - The inside bounds of the border.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public Rectangle InnerBounds(Rectangle bounds)
		{
			// No edges or style None means no border, so the bounds come back unchanged.
			if( IsFrameOff() ) 
			{
				return bounds;
			}
			// Left and top edges move the origin and shrink the size; right and bottom only
			// shrink. Bounds (0,0,100,50) with width 2 and all edges give (2,2,96,46).
			int	l = bounds.Left;
			int t = bounds.Top;
			int w = bounds.Width;
			int h = bounds.Height;
			if( leftEdge ) 
			{
				w -= borderWidth;
				l += borderWidth;
			}
			if( rightEdge ) 
			{
				w -= borderWidth;
			}
			if( topEdge ) 
			{
				h -= borderWidth;
				t += borderWidth;
			}
			if( bottomEdge ) 
			{
				h -= borderWidth;
			}
			return new Rectangle(l, t, w, h);
		}
		#endregion	

		#region Public Functions
		/// <summary>     
		/// Draws a frame around the edges of the control
		/// </summary>
		/// <param name="framed">Border around control or no border</param>
		[C1Description("C1Border.FrameIt", "Sets full border around toolbar or removes border.")]
		public void FrameIt(bool	framed) {
			// Sets all edges at once; turning the frame on while the style is None switches to
			// Ridge so it becomes visible, and turning it off keeps the style.
			leftEdge = framed;
			topEdge = framed;
			rightEdge = framed;
			bottomEdge = framed;
			if( framed && borderStyle == BorderStyleEnum.None) {
				borderStyle = BorderStyleEnum.Ridge;
			}
			BorderStyleChanged();
			if( control == null ) return;
			control.PerformLayout();
			control.Refresh();
		} // FrameIt

		/// <summary>     
		/// Checks if full border is on
		/// </summary>
		[C1Description("C1Border.IsFrameOn", "Checks if border is full and visible.")]
		public bool  IsFrameOn() {
			// Not the negation of IsFrameOff: some edges shown with a visible style makes both
			// return false.
			return (leftEdge && topEdge && rightEdge && bottomEdge && borderStyle != BorderStyleEnum.None);
		} // IsFrameOn

		/// <summary>     
		/// Checks if full border is off
		/// </summary>
		[C1Description("C1Border.IsFrameOff", "Checks if border is not visible.")]
		public bool  IsFrameOff() {
			return ((!leftEdge && !topEdge && !rightEdge && !bottomEdge) || borderStyle == BorderStyleEnum.None);
		} // IsFrameOff

		// Extends a provided size by the border width on the right and bottom edges that are present
		[EditorBrowsable( EditorBrowsableState.Never )]
		internal Size CalcFrameSize(Size a ) { // Extend to lower/right border

			// Only the right and bottom edges add size: (80,20) with width 2 and all edges gives
			// (82,22).
			if( IsFrameOff() ) {
				return a;
			}
			Size r = a;
			if( rightEdge ) {
				r.Width += borderWidth;
			}
			if( bottomEdge ) {
				r.Height += borderWidth;
			}
			return r;
		}

		internal void ResetToDefaults()
		{
			// Writes fields directly, bypassing the setters, and notifies the host through
			// EdgeChanged.
			borderStyle = BorderStyleEnum.None;
			borderWidth = 2;
			leftEdge = true;
			topEdge = true;
			rightEdge = true;
			bottomEdge = true;
			lightColor = Color.Empty;
			darkColor = Color.Empty;
			EdgeChanged();
		} // ResetToDefaults

		internal bool IsEmpty()
		{
			// Compares the raw color fields, so colors equal to the system defaults still count as
			// empty because the setters store them as Color.Empty.
			return (borderStyle == BorderStyleEnum.None)
				&& (borderWidth == 2)
				&& leftEdge
				&& topEdge
				&& rightEdge
				&& bottomEdge
				&& lightColor.IsEmpty
				&& darkColor.IsEmpty;
		}

		#endregion

		#region Private Methods

		internal Control HostControl
		{
			get { return control; } 
			set
			{
				// Rebuilds pens and brushes and invalidates the new host.
				control = value;
				InitColor();
			}
		}

		/// <summary>
		/// The function that draws the border
		/// </summary>
		/// <param name="r">Rectangle</param>
		/// <param name="g">Graphics</param>
		protected internal virtual void Draw(Rectangle r, Graphics g) {


			// If not drawing the border, do nothing.
			if( IsFrameOff() ) {
				return;
			}

			// Groove, Ridge and any width of 1 are stroked as lines; wider Inset, Outset and Flat
			// borders are filled polygons.
			bool drawWithPen = ( 
				borderStyle == BorderStyleEnum.Groove
				|| borderStyle == BorderStyleEnum.Ridge
				|| borderWidth == 1 );

			Point[] a = null;

			// get the Light side lines
			if( drawWithPen) {
				// Outer top-left line. With width 1 it is dark for Inset and Flat and light for
				// Outset, and the bottom-right line below is light for Inset and dark otherwise.
				a = GetLightLeftLines(r, drawWithPen);
				if( a != null) { // Inner
					if( borderStyle == BorderStyleEnum.Groove
						|| borderStyle == BorderStyleEnum.Inset
						|| borderStyle == BorderStyleEnum.Flat) {
						g.DrawLines(penDark, a);
					} else if( borderStyle == BorderStyleEnum.Outset
						|| borderStyle == BorderStyleEnum.Ridge) {
						g.DrawLines(penLight, a);
					}
				}

				// Inner top-left line, only drawn for Groove (light) and Ridge (dark). With width
				// 2 it sits one pixel inside the outer line.
				a = GetLightTopLines(r, drawWithPen);
				if( a != null) { // Outer
					if( borderStyle == BorderStyleEnum.Groove) {
						g.DrawLines(penLight, a);
					} else if (borderStyle == BorderStyleEnum.Ridge) {
						g.DrawLines(penDark, a);
					}
				}

				// Line at Right and Bottom minus the width, inside the outer bottom-right line;
				// with width 2 it is the second pixel column and row from the edge.
				a = GetDarkRightLines(r, drawWithPen);
				if( a != null) { // Outer
					if( borderStyle == BorderStyleEnum.Groove) {
						g.DrawLines(penDark, a);
					} else if( borderStyle == BorderStyleEnum.Ridge) {
						g.DrawLines(penLight, a);
					}
				}

				a = GetDarkBottomLines(r, drawWithPen);
				if( a != null) { // Inner
					if( borderStyle == BorderStyleEnum.Groove
						|| borderStyle == BorderStyleEnum.Inset) {
						g.DrawLines(penLight, a);
					} else if( borderStyle == BorderStyleEnum.Ridge
						|| borderStyle == BorderStyleEnum.Outset
						|| borderStyle == BorderStyleEnum.Flat) {
						g.DrawLines(penDark, a);
					}
				}
			} else {
				// Joins the outer top-left polyline with the inner one. The inner points run back
				// from right to left, so the joined list traces a closed band. Width 3 on
				// (0,0,100,50) with all edges gives (0,50),(0,0),(100,0),(96,3),(3,3),(3,46).
				Point[] z1 = GetLightLeftLines(r, drawWithPen);
				if(z1 != null) {
					// No null check is needed: both helpers return null under the same edge
					// conditions, so z1 being set means z2 is set too.
					Point[] z2 = GetLightTopLines(r, drawWithPen);
					a = new Point[z1.Length + z2.Length];
					for( int i = 0; i < z1.Length; i++) {
						a[i] = z1[i];
					}
					for( int i = 0; i < z2.Length; i++) {
						a[z1.Length + i] = z2[i];
					}
					// Only Outset fills the top-left band light; Inset and Flat fill it dark.
					if( borderStyle == BorderStyleEnum.Outset) {
						g.FillPolygon( brushLight, a);
					} else { 
						g.FillPolygon( brushDark, a);
					}
				}
				z1 = GetDarkRightLines(r, drawWithPen);
				if( z1 != null) {
					Point[] z2 = GetDarkBottomLines(r, drawWithPen);
					a = new Point[z1.Length + z2.Length];
					for( int i = 0; i < z1.Length; i++) {
						a[i] = z1[i];
					}
					for( int i = 0; i < z2.Length; i++) {
						a[z1.Length + i] = z2[i];
					}
					// Only Inset fills the bottom-right band light, so Flat is dark all round.
					if( borderStyle == BorderStyleEnum.Inset) {
						g.FillPolygon( brushLight, a);
					} else { 
						g.FillPolygon( brushDark, a);
					}
				}
			} 
		} // Draw

		private Point[] GetLightLeftLines(Rectangle a, bool isPen)
		{
			Point[] b = null;

			// For pens, end points at the bottom and right are pulled in by one pixel when those
			// edges exist, because Rectangle.Right and Bottom lie one past the last pixel.
			int iFix = (isPen)?1:0;

			if( leftEdge && topEdge ) { // if both edges: Left Top
				b = new Point[3];
				b[0].X = a.Left;
				b[0].Y = a.Bottom - (bottomEdge?iFix:0);
				b[1].X = a.Left;
				b[1].Y = a.Top;
				b[2].X = a.Right - (rightEdge?iFix:0);
				b[2].Y = a.Top;
			} else if( leftEdge) { // if only left: Left
				b = new Point[2];
				b[0].X = a.Left;
				b[0].Y = a.Bottom - (bottomEdge?iFix:0);
				b[1].X = a.Left;
				b[1].Y = a.Top;
			} else if( topEdge ) { // if only top: Top
				b = new Point[2];
				b[0].X = a.Left;
				b[0].Y = a.Top;
				b[1].X = a.Right - (rightEdge?iFix:0);
				b[1].Y = a.Top;
			} // no border, return null
			return b;
		}

		private Point[] GetLightTopLines(Rectangle a, bool isPen)
		{
			Point[] b = null;

			// The inner offset is width minus one for pens and the full width for fills, so pen
			// lines sit on the band's last pixel and fills close the band.
			int w = borderWidth;
			if( isPen ) {
				w--;
			}
			int iFix = isPen?borderWidth:w;

			if( leftEdge && topEdge ) { // Left and Top - form inner 
				b = new Point[3];
				// Left (inner) line - the part inside the borderwidth
				b[2].X = a.Left + w;
				b[2].Y = a.Bottom - 1 - (bottomEdge?iFix:0);
				b[1].X = a.Left + w;
				b[1].Y = a.Top + w;
				// Top (inner) line
				b[0].X = a.Right - 1 - (rightEdge?iFix:0);
				b[0].Y = a.Top + w;
			} else if( leftEdge){ // Left Only - form inner line
				b = new Point[2];
				b[1].X = a.Left + w;
				b[1].Y = a.Bottom - 1 - (bottomEdge?iFix:0);
				b[0].X = a.Left + w;
				b[0].Y = a.Top;

			} else if (topEdge ) { // Top only - form inner line
				b = new Point[2];
				b[1].X = a.Left;
				b[1].Y = a.Top + w;
				b[0].X = a.Right - 1 - (rightEdge?iFix:0);
				b[0].Y = a.Top + w;
			} // no border, return null
			return b;
		}

		private Point[] GetDarkRightLines(Rectangle a, bool isPen)
		{
			Point[] b = null;

			if( bottomEdge && rightEdge ) { // Dark: Right Bottom
				b = new Point[3];
				// Starts past the left band when a left edge exists, so the bottom-right band
				// meets the top-left band without overlap.
				b[0].X = a.Left + (leftEdge?borderWidth:0);
				b[0].Y = a.Bottom - borderWidth;
				b[1].X = a.Right - borderWidth;
				b[1].Y = a.Bottom - borderWidth;
				b[2].X = a.Right - borderWidth;
				b[2].Y = a.Top + (topEdge?borderWidth:0);
			} else if( bottomEdge) { 
				b = new Point[2];
				b[0].X = a.Left + (leftEdge?borderWidth:0);
				b[0].Y = a.Bottom - borderWidth;
				b[1].X = a.Right - 1;
				b[1].Y = a.Bottom - borderWidth;
			} else if( rightEdge ) {
				b = new Point[2];
				b[0].X = a.Right - borderWidth;
				b[0].Y = a.Bottom - 1;
				b[1].X = a.Right - borderWidth;
				b[1].Y = a.Top + (topEdge?borderWidth:0);
			} // no border, return null
			return b;
		}

		private Point[] GetDarkBottomLines(Rectangle a, bool isPen)
		{
			Point[] b = null;

			int iFix = (isPen)?1:0;

			if( bottomEdge && rightEdge ) {
				b = new Point[3];
				// Points run from the top right to the bottom left, the reverse of
				// GetDarkRightLines, so concatenating the two traces a closed polygon.
				b[2].X = a.Left;
				b[2].Y = a.Bottom - iFix;
				b[1].X = a.Right - iFix;
				b[1].Y = a.Bottom - iFix;
				b[0].X = a.Right - iFix;
				b[0].Y = a.Top ;
			} else if( bottomEdge) {
				b = new Point[2];
				b[1].X = a.Left;
				b[1].Y = a.Bottom - iFix;
				b[0].X = a.Right - iFix;
				b[0].Y = a.Bottom - iFix;
			} else if( rightEdge ) {
				b = new Point[2];
				b[1].X = a.Right - iFix;
				b[1].Y = a.Bottom - iFix;
				b[0].X = a.Right - iFix;
				b[0].Y = a.Top ;
			} // no border, return null
			return b;
		}
		
		// Recreates the pens and brushes from LightColor and DarkColor

		private void InitColor() 
		{
			// Old GDI objects are disposed before they are replaced, so each rebuild releases the
			// previous handles.
			if( penLight != null) {
				penLight.Dispose();
			}
			if( penDark != null) {
				penDark.Dispose();
			}
			if( brushLight != null) {
				brushLight.Dispose();
			}
			if( brushDark != null) {
				brushDark.Dispose();
			}

			// Colors are read through the getters, so empty fields produce the current system
			// colors.
			penLight = new Pen(LightColor);
			penDark = new Pen(DarkColor);
			brushLight = new SolidBrush(LightColor);
			brushDark = new SolidBrush(DarkColor);
			// Every color or style change therefore also lays out and refreshes the host before
			// invalidating it.
			EdgeChanged();
			if( control == null ) return;
			control.Invalidate();
		}

		private void BorderStyleChanged()
		{
			// Only raises the width: Groove and Ridge need 2 pixels for their two lines, and
			// Inset, Outset and Flat need at least 1.
			if(borderStyle == BorderStyleEnum.Groove || borderStyle == BorderStyleEnum.Ridge)
			{
				if (borderWidth < 2)
					borderWidth = 2;
			}
			else if(borderStyle == BorderStyleEnum.Inset || borderStyle == BorderStyleEnum.Outset || borderStyle == BorderStyleEnum.Flat)
			{
				if (borderWidth < 1)
					borderWidth = 1;
			}
			InitColor();
		}

		private void EdgeChanged()
		{
			// Layout is redone because InnerBounds and CalcFrameSize depend on the edges and
			// width.
			if( control == null ) return;
			control.PerformLayout();
			control.Refresh();
			if( control is C1ToolBar ) {
				((C1ToolBar)control).RaiseBorderChanged();
			}
		}
		#endregion
	}
} // namespace
