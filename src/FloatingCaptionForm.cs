/*
 * Borderless window that floats one child control, usually a C1ToolBar, under a drawn caption
 * strip inside a border borderWidth pixels wide. OnLayout sizes the window to the child plus that
 * chrome and rebuilds the caption and edge rectangles, which OnMouseDown uses to start a move or
 * an edge resize; OnMouseMove then moves, hands off to the command dock, or resizes until EndDrag.
 * A 100 ms timer shows or hides the window from the focus of the owner and related windows.
 * layoutLock guards layout and painting against re-entry.
 */
#nullable disable
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Command
{
  internal class FloatingCaptionForm : Form
  {
    private Form ownerForm = (Form) null;
    internal C1CommandDock commandDock = (C1CommandDock) null;
    private Rectangle captionBounds = Rectangle.Empty;
    private Rectangle leftEdgeBounds = Rectangle.Empty;
    private Rectangle topEdgeBounds = Rectangle.Empty;
    private Rectangle rightEdgeBounds = Rectangle.Empty;
    private Rectangle bottomEdgeBounds = Rectangle.Empty;
    private int captionHeight = 8;
    private int borderWidth = 3;
    /// <summary>
    /// Drives mouse handling: Idle only sets cursors, Moving relocates the window, and the Resizing
    /// states feed ResizeByMouse.
    /// </summary>
    private FloatingCaptionForm.DragState dragState = FloatingCaptionForm.DragState.Idle;
    /// <summary>
    /// Client point where the left button went down, subtracted from the screen mouse position
    /// while moving.
    /// </summary>
    private Point dragOffset = Point.Empty;
    /// <summary>
    /// Size consumed by the next OnLayout pass and reset to Empty there, so each layout measures
    /// the child again.
    /// </summary>
    private Size preferredSize = Size.Empty;
    /// <summary>
    /// Re-entry counter: while above zero OnLayout returns at once and OnPaint draws nothing.
    /// </summary>
    private int layoutLock = 0;
    private GuardedTimer focusTimer = (GuardedTimer) null;
    /// <summary>
    /// Set by SetAutoHide; gates the focus tests in the timer tick but not the later fallbacks.
    /// </summary>
    private bool canShow = true;
    private static StringFormat captionFormat;

    public FloatingCaptionForm(Form owner, Point location, C1CommandDock commandDock)
    {
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      this.commandDock = commandDock;
      this.Size = Size.Empty;
      this.FormBorderStyle = FormBorderStyle.None;
      this.StartPosition = FormStartPosition.Manual;
      this.ShowInTaskbar = false;
      this.BackColor = commandDock.BackColor;
      this.Location = location;
      this.ownerForm = owner;
      this.ownerForm.AddOwnedForm((Form) this);
      this.dragState = FloatingCaptionForm.DragState.Idle;
      this.focusTimer = new GuardedTimer();
      this.focusTimer.Interval = 100;
      this.focusTimer.Tick += new EventHandler(this.OnFocusTimerTick);
      // The timer runs from construction on, so visibility is driven by OnFocusTimerTick and not
      // by Show calls alone.
      this.focusTimer.Start();
    }

    protected override void Dispose(bool disposing)
    {
      // The timer is stopped only while an owner is still set; clearing the owner also makes later
      // ticks and WndProc fall back to default handling.
      if (this.ownerForm != null)
      {
        this.focusTimer.Stop();
        this.ownerForm = (Form) null;
      }
      base.Dispose(disposing);
    }

    public void BeginMove()
    {
      this.dragState = FloatingCaptionForm.DragState.Moving;
      this.Capture = true;
      this.Cursor = Cursors.SizeAll;
    }

    public void EndDrag()
    {
      if (this.dragState == FloatingCaptionForm.DragState.Idle)
        return;
      this.dragState = FloatingCaptionForm.DragState.Idle;
      this.dragOffset = Point.Empty;
      this.Cursor = Cursors.Default;
      this.Capture = false;
    }

    public Form OwnerForm => this.ownerForm;

    public C1CommandDock CommandDock => this.commandDock;

    public Rectangle InnerBounds()
    {
      // Client size reduced by one border width in each dimension, with origin at 0,0; a 206 by 53
      // client gives 203 by 50.
      return new Rectangle(0, 0, this.ClientRectangle.Width - this.borderWidth, this.ClientRectangle.Height - this.borderWidth);
    }

    public void SetAutoHide(bool visible) => this.canShow = visible;

    public void ShowWithoutActivate()
    {
      try
      {
        // ShowWindow with command 4; any exception is swallowed, leaving the form as it was.
        Win32.ShowWindow(this.Handle, 4);
      }
      catch
      {
      }
      if (this.dragState != FloatingCaptionForm.DragState.None)
        return;
      this.dragState = FloatingCaptionForm.DragState.Idle;
    }

    static FloatingCaptionForm()
    {
      // Shared by measuring and painting: hotkey prefixes hidden, a single line, ellipsis
      // trimming, and text centered vertically.
      FloatingCaptionForm.captionFormat = (StringFormat) StringFormat.GenericDefault.Clone();
      FloatingCaptionForm.captionFormat.HotkeyPrefix = HotkeyPrefix.Hide;
      FloatingCaptionForm.captionFormat.Trimming = StringTrimming.EllipsisCharacter;
      FloatingCaptionForm.captionFormat.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
      FloatingCaptionForm.captionFormat.Alignment = StringAlignment.Near;
      FloatingCaptionForm.captionFormat.LineAlignment = StringAlignment.Center;
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
      // Setting Size below raises another layout; the counter makes that nested pass return
      // immediately.
      if (this.layoutLock > 0)
        return;
      ++this.layoutLock;
      if (this.Controls.Count >= 1)
      {
        Control control = this.Controls[0];
        // The caption text is measured on a screen Graphics with a 2048 pixel width limit.
        Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
        SizeF sizeF = graphics.MeasureString(control.Text, this.Font, 2048, FloatingCaptionForm.captionFormat);
        this.MeasureCaptionHeight(sizeF, graphics);
        graphics.Dispose();
        if (this.dragState == FloatingCaptionForm.DragState.None)
          this.Size = Size.Empty;
        control.Location = new Point(this.borderWidth, this.borderWidth + this.captionHeight);
        // Unless a size was prepared, it is the child size plus chrome: a 200 by 30 child with
        // border 3 and caption 17 gives 206 by 53.
        if (this.preferredSize == Size.Empty)
          this.UpdatePreferredSize();
        if (this.Size != this.preferredSize)
        {
          this.Size = this.preferredSize;
          this.Invalidate();
        }
        this.preferredSize = Size.Empty;
      }
      // Hit areas are rebuilt from the current size even without a child; the four edges are
      // strips borderWidth thick that overlap at the corners.
      this.captionBounds = new Rectangle(this.borderWidth, this.borderWidth, this.Width - this.borderWidth * 2, this.captionHeight);
      this.leftEdgeBounds = new Rectangle(0, 0, this.borderWidth, this.Bounds.Height);
      this.topEdgeBounds = new Rectangle(0, 0, this.Bounds.Width, this.borderWidth);
      this.rightEdgeBounds = new Rectangle(this.Bounds.Width - this.borderWidth, 0, this.borderWidth, this.Bounds.Height);
      this.bottomEdgeBounds = new Rectangle(0, this.Bounds.Height - this.borderWidth, this.Bounds.Width, this.borderWidth);
      --this.layoutLock;
    }

    private void UpdatePreferredSize()
    {
      if (this.Controls.Count == 0)
      {
        this.preferredSize = Size.Empty;
      }
      else
      {
        // The counter is held up around the child's layout, so any layout raised on this form
        // meanwhile returns at once.
        ++this.layoutLock;
        this.Controls[0].PerformLayout();
        --this.layoutLock;
        this.preferredSize = this.Controls[0].Size;
        this.preferredSize.Width += this.borderWidth * 2;
        this.preferredSize.Height += this.captionHeight + this.borderWidth * 2;
      }
    }

    private bool HasCustomizerOpen()
    {
      if (this.ownerForm == null)
        return false;
      foreach (Form ownedForm in this.ownerForm.OwnedForms)
      {
        if (ownedForm is C1CustomizerForm)
          return true;
      }
      return false;
    }

    protected override void WndProc(ref Message m)
    {
      if (this.ownerForm == null)
      {
        base.WndProc(ref m);
      }
      else
      {
        switch (m.Msg)
        {
          case 6:
            // Only messages addressed to this window's own handle are intercepted.
            if (m.HWnd != this.Handle)
            {
              base.WndProc(ref m);
              break;
            }
            // Message 6 gets result 3; when WParam has any bit of mask 4369 set, message 134 with
            // wParam 1 goes to the MDI parent if the owner is an MDI child, otherwise to the
            // owner, and the default handler is skipped.
            m.Result = (IntPtr) 3;
            if (((long) m.WParam & 4369L) != 0L)
            {
              if (this.ownerForm.IsMdiChild && this.ownerForm.MdiParent != null)
              {
                Win32.SendMessage(this.ownerForm.MdiParent.Handle, 134, 1, 0);
                break;
              }
              Win32.SendMessage(this.ownerForm.Handle, 134, 1, 0);
              break;
            }
            base.WndProc(ref m);
            break;
          case 33:
            if (m.HWnd != this.Handle)
            {
              base.WndProc(ref m);
              break;
            }
            // Message 33 gets result 3 and never reaches the default handler.
            m.Result = (IntPtr) 3;
            break;
          default:
            base.WndProc(ref m);
            break;
        }
      }
    }

    private void OnFocusTimerTick(object sender, EventArgs e)
    {
      if (this.ownerForm == null)
        return;
      // Shown when canShow is set, the owner is not minimized and focus is in the owner or this
      // window; the checks below can still turn it on.
      bool flag = this.canShow && (this.ownerForm.ContainsFocus || this.ContainsFocus) && this.ownerForm.WindowState != FormWindowState.Minimized;
      if (!flag && this.OwnedForms.Length != 0)
      {
        for (int index = 0; index < this.OwnedForms.Length; ++index)
        {
          if (this.OwnedForms[index].ContainsFocus)
          {
            flag = this.canShow;
            break;
          }
        }
      }
      // For an owner nested in a non-MDI parent control, focus in that parent's form decides.
      if (!flag && this.ownerForm.Parent != null && !(this.ownerForm.Parent is MdiClient) && this.ownerForm.Parent.FindForm() != null)
        flag = this.ownerForm.Parent.FindForm().ContainsFocus;
      if (!flag)
        flag = this.HasCustomizerOpen();
      // An active FloatingDockForm with the same owner and dock also keeps this window shown.
      if (!flag && Form.ActiveForm is FloatingDockForm activeForm && activeForm.ContainsFocus && activeForm.Owner == this.ownerForm && activeForm.SourceDock == this.commandDock)
        flag = true;
      // FloatHide.Never forces visibility whatever the focus.
      if (!flag && this.commandDock?.FloatHide == FloatHide.Never)
        flag = true;
      // Only a change is applied: a visible form is hidden when flag is false, and a hidden one is
      // shown without activation when it is true.
      if (this.Visible)
      {
        if (flag)
          return;
        this.Hide();
      }
      else
      {
        if (!flag)
          return;
        this.ShowWithoutActivate();
      }
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
      // The counter suppresses the layout that adding or removing the child raises.
      ++this.layoutLock;
      base.OnControlAdded(e);
      --this.layoutLock;
    }

    protected override void OnControlRemoved(ControlEventArgs e)
    {
      ++this.layoutLock;
      base.OnControlRemoved(e);
      --this.layoutLock;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // Nothing is drawn mid-layout or without a child, and frame and caption are drawn only for a
      // C1ToolBar child.
      if (this.layoutLock > 0 || this.Controls.Count == 0)
        return;
      base.OnPaint(e);
      C1ToolBar control = this.Controls[0] as C1ToolBar;
      if (control == null)
        return;
      // The frame pen is borderWidth minus 1 wide, 2 by default, drawn from offset 1; short lines
      // then fill the inner edge at each corner.
      int num1 = this.borderWidth - 1;
      using (Pen pen = new Pen(SystemColors.ControlDarkDark, (float) num1))
        e.Graphics.DrawRectangle(pen, num1 - 1, num1 - 1, this.Width - num1, this.Height - num1);
      using (Pen pen = new Pen(SystemColors.ControlDarkDark))
      {
        e.Graphics.DrawLine(pen, this.borderWidth - 2, this.borderWidth - 1, this.borderWidth - 1, this.borderWidth - 1);
        e.Graphics.DrawLine(pen, this.Width - this.borderWidth, this.borderWidth - 1, this.Width - this.borderWidth + 1, this.borderWidth - 1);
        e.Graphics.DrawLine(pen, this.Width - this.borderWidth, this.Height - this.borderWidth, this.Width - this.borderWidth + 1, this.Height - this.borderWidth);
        e.Graphics.DrawLine(pen, this.borderWidth - 2, this.Height - this.borderWidth, this.borderWidth - 1, this.Height - this.borderWidth);
      }
      Rectangle bounds = new Rectangle(this.borderWidth, this.borderWidth, this.Width - this.borderWidth * 2, this.captionHeight);
      bool flag = false;
      if (control != null)
      {
        // The toolbar can draw its own caption; when its handler sets Done, the default fill and
        // text are skipped.
        DrawFloatingCaptionEventArgs e1 = new DrawFloatingCaptionEventArgs(e.Graphics, bounds, flag);
        control.RaiseDrawFloatingCaption(e1);
        flag = e1.Done;
      }
      if (flag)
        return;
      e.Graphics.FillRectangle(SystemBrushes.InactiveCaption, bounds);
      bounds = new Rectangle(bounds.Left + 2, bounds.Top, bounds.Width - 4, bounds.Height);
      using (SolidBrush solidBrush = new SolidBrush(SystemColors.InactiveCaptionText))
        e.Graphics.DrawString(control.Text, this.Font, (Brush) solidBrush, (RectangleF) bounds, FloatingCaptionForm.captionFormat);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      switch (this.dragState)
      {
        case FloatingCaptionForm.DragState.Idle:
          if (this.leftEdgeBounds.Contains(e.X, e.Y))
            this.Cursor = Cursors.SizeWE;
          else if (this.topEdgeBounds.Contains(e.X, e.Y))
            this.Cursor = Cursors.SizeNS;
          else if (this.rightEdgeBounds.Contains(e.X, e.Y))
            this.Cursor = Cursors.SizeWE;
          else if (this.bottomEdgeBounds.Contains(e.X, e.Y))
            this.Cursor = Cursors.SizeNS;
          else
            this.Cursor = Cursors.Default;
          break;
        case FloatingCaptionForm.DragState.Moving:
          Point screen = this.PointToScreen(new Point(e.X, e.Y));
          if (this.commandDock != null && this.Controls.Count > 0)
          {
            Control control = this.Controls[0];
            // The dock may dock or float the child at this point; if the child has left this form,
            // the form stops following the mouse.
            this.commandDock.DockOrFloatChild(control, screen);
            if (control.Parent != this)
              break;
          }
          // Mouse down at client (10,5) with the mouse now at screen (300,200) puts the window at
          // (290,195).
          screen.Offset(-this.dragOffset.X, -this.dragOffset.Y);
          this.Location = screen;
          break;
        default:
          this.ResizeByMouse(e);
          break;
      }
    }

    private void ResizeByMouse(MouseEventArgs e)
    {
      // Dragging an edge outward grows that dimension by num and shrinks the other by num: Left
      // 100 with mouse X 80 gives num 20, X 80, width plus 20 and height minus 20.
      Point location = this.PointToScreen(new Point(e.X, e.Y));
      Rectangle rectangle = this.Bounds;
      int num = 0;
      switch (this.dragState)
      {
        case FloatingCaptionForm.DragState.ResizingLeft:
          num = this.Left - location.X;
          rectangle = new Rectangle(location.X, this.Top, this.Width + num, this.Height - num);
          break;
        case FloatingCaptionForm.DragState.ResizingTop:
          num = this.Top - location.Y;
          rectangle = new Rectangle(this.Left, location.Y, this.Width - num, this.Height + num);
          break;
        case FloatingCaptionForm.DragState.ResizingRight:
          num = location.X - this.Right;
          rectangle.Size = new Size(this.Width + num, this.Height - num);
          break;
        case FloatingCaptionForm.DragState.ResizingBottom:
          num = location.Y - this.Bottom;
          rectangle.Size = new Size(this.Width - num, this.Height + num);
          break;
      }
      // Resizing needs a C1ToolBar child and goes on only when width or height changes by at least
      // MinButtonSize.
      if (!(this.Controls[0] is C1ToolBar control) || !this.IsSizeChangeSignificant(rectangle, control.MinButtonSize))
        return;
      Rectangle bounds = rectangle;
      // The candidate minus chrome goes to the toolbar layout, which returns the size it would
      // really take; chrome is then added back.
      Rectangle rectangle1 = this.GetToolBarBounds(rectangle, control.MinButtonSize);
      Size size = ((ToolBarLayoutAddIn) ((IBarInternal) control).BarAddIn).MeasureSize(rectangle1);
      size.Width += this.borderWidth * 2;
      size.Height += this.captionHeight + this.borderWidth * 2;
      rectangle.Size = size;
      // For left and top drags the measured size is re-anchored so the right or bottom edge stays
      // fixed.
      switch (this.dragState)
      {
        case FloatingCaptionForm.DragState.ResizingLeft:
          rectangle.X = bounds.Right - rectangle.Width;
          break;
        case FloatingCaptionForm.DragState.ResizingTop:
          rectangle.Y = bounds.Bottom - rectangle.Height;
          break;
      }
      // A second check against the measured size skips bounds that would barely change.
      if (!this.IsSizeChangeSignificant(rectangle, control.MinButtonSize))
        return;
      this.Bounds = rectangle;
      this.Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      if (e.Button != MouseButtons.Left)
        return;
      // The caption wins over the edges, and edges are tested left, top, right, bottom, so at a
      // corner the earlier edge in that order wins.
      if (this.captionBounds.Contains(e.X, e.Y))
      {
        this.BeginMove();
      }
      else if (this.leftEdgeBounds.Contains(e.X, e.Y))
      {
        this.dragState = FloatingCaptionForm.DragState.ResizingLeft;
        this.Capture = true;
        this.Cursor = Cursors.SizeWE;
      }
      else if (this.topEdgeBounds.Contains(e.X, e.Y))
      {
        this.dragState = FloatingCaptionForm.DragState.ResizingTop;
        this.Capture = true;
        this.Cursor = Cursors.SizeNS;
      }
      else if (this.rightEdgeBounds.Contains(e.X, e.Y))
      {
        this.dragState = FloatingCaptionForm.DragState.ResizingRight;
        this.Capture = true;
        this.Cursor = Cursors.SizeWE;
      }
      else if (this.bottomEdgeBounds.Contains(e.X, e.Y))
      {
        this.dragState = FloatingCaptionForm.DragState.ResizingBottom;
        this.Capture = true;
        this.Cursor = Cursors.SizeNS;
      }
      // The offset is recorded for every left press, including presses outside all areas, which
      // leave dragState unchanged.
      this.dragOffset = new Point(e.X, e.Y);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      this.EndDrag();
      base.OnMouseUp(e);
    }

    private bool IsSizeChangeSignificant(Rectangle newBounds, int minStep)
    {
      // Identical bounds never count; otherwise a change of at least minStep in either dimension
      // does, such as 206 to 226 with minStep 16.
      if (!(newBounds != this.Bounds))
        return false;
      return Math.Abs(newBounds.Width - this.Bounds.Width) >= minStep || Math.Abs(newBounds.Height - this.Bounds.Height) >= minStep;
    }

    private void MeasureCaptionHeight(SizeF textSize, Graphics graphics)
    {
      // Text height is truncated and padded by 4, so 13.6 gives 17; a C1ToolBar child can then
      // replace it through its MeasureFloatingCaption handler.
      this.captionHeight = (int) textSize.Height + 4;
      if (!(this.Controls[0] is C1ToolBar control))
        return;
      int num = this.captionHeight;
      MeasureFloatingCaptionEventArgs e = new MeasureFloatingCaptionEventArgs(graphics, num);
      control.RaiseMeasureFloatingCaption(e);
      this.captionHeight = e.Height;
    }

    private Rectangle GetToolBarBounds(Rectangle bounds, int minSize)
    {
      Rectangle rectangle = bounds;
      rectangle.Width -= this.borderWidth * 2;
      rectangle.Height -= this.captionHeight + this.borderWidth * 2;
      // A remainder no larger than minSize is replaced by the window's current full width or
      // height in that dimension.
      if (rectangle.Width <= minSize)
        rectangle.Width = this.Bounds.Width;
      if (rectangle.Height <= minSize)
        rectangle.Height = this.Bounds.Height;
      rectangle.Location = new Point(0, 0);
      return rectangle;
    }

    internal enum DragState
    {
      None,
      Idle,
      Moving,
      ResizingLeft,
      ResizingTop,
      ResizingRight,
      ResizingBottom,
    }
  }
}
