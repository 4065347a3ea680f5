using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.Command;
using C1.Win.Command.Docking;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
    /// <summary>
    /// Represents the component that allows to customize docking behavior.
    /// </summary>
    [ToolboxBitmap(typeof(C1DockingManager), "C1DockingManager.png")]
    [C1Description("C1DockingManager", "Supports customized docking behavior of associated C1DockingTab or C1DockingTabPage control.")]
    [ToolboxItem(true)]
    [Designer("C1.Win.Design.C1ComponentDesigner")]
    public class C1DockingManager : Component, ISupportInitialize
    {
        private ContainerControl _parentContainer;
        private ProportionalResizer _manager;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DockingManager"/> class.
        /// </summary>
        public C1DockingManager()
        {
            LicenseValidator.Validate(typeof(C1DockingManager), this);
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DockingManager"/> class with the specified container.
        /// </summary>
        /// <param name="container">An <see cref="IContainer"/> that contains this component.</param>
        public C1DockingManager(IContainer container)
        {
            container.Add(this);
            Initialize();
        }

        private void Initialize()
        {
            // The manager stays in the shared registry until Dispose removes it. Event routing
            // depends on this.
            Registry.Add(this);

            AllowFloat = true;
            _manager = new ProportionalResizer();

            // Created once per manager. Its contents can be reset, but the object itself is not
            // swapped.
            FloatingWindowOptions = new FloatingWindowOptions();
        }

        #region Public members

        /// <summary>
        /// Gets or sets the parent container.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ContainerControl ParentContainer
        {
            get { return _parentContainer; }
            // TargetForm is only updated when the value changes. A container that is not a Form
            // sets it to null.
            set { if (_parentContainer != value)
                {
                    Form parentForm = value as Form;
                    _manager.TargetForm = parentForm;
                }
                _parentContainer = value; }
        }

        #endregion

        #region Disposing

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="C1DockingManager"/>
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">If true, releases both managed and unmanaged resources; otherwise, releases only unmanaged resources.</param> 
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Registry.Remove(this);
                // Unregister first so the shared registry no longer routes events to this manager.
                ParentContainer = null;
                // Needed even after the previous line, because the ParentContainer setter leaves
                // TargetForm alone when ParentContainer was already null.
                _manager.TargetForm = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region ISupportInitialize

        /// <summary>
        /// Called by the form designer at the initialization stage.
        /// </summary>
        public void BeginInit()
        { }

        /// <summary>
        /// Called by the form designer at the initialization stage.
        /// </summary>
        public void EndInit()
        {
            // Designer-loaded components may get their site before the root form exists, so the
            // lookup is retried here.
            FindParent();
        }

        /// <summary>
        /// Fills ParentContainer only while it is unset, and only when the designer's root
        /// component is a Form. It is called from both the Site setter and EndInit, so whichever
        /// comes first with a usable host wins. An explicitly set container is never replaced.
        /// </summary>
        private void FindParent()
        {
            if (ParentContainer != null)
                return;
            if (Site != null)
            {
                IDesignerHost host = Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                if (host != null && host.RootComponent is Form)
                {
                    ParentContainer = (Form)host.RootComponent;
                }
            }
        }

        /// <summary>
        /// Gets or sets the ISite interface from C1DockingManager.
        /// </summary>
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                base.Site = value;
                // A newly assigned site may provide the designer host, so look up the parent
                // again.
                FindParent();
            }
        }
        #endregion

        internal DockingManagerList Registry
        {
            get
            {
                return DockingManagerList.Instance;
            }
        }

        #region Properties
        /// <summary>
        /// Indicates whether to allow floating.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.AllowFloat", "Indicates whether to allow floating.")]
        [DefaultValue(true)]
        public bool AllowFloat { get; set; }

        /// <summary>
        /// Determines whether and how to adjust the control sizes automatically.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.ResizingMode", "Defines the form resizing mode.")]
        [DefaultValue(ResizingMode.Default)]
        public ResizingMode ResizingMode
        {
            // The value lives in the resizer, not in this component.
            get { return _manager.ResizeMode; }
            set { _manager.ResizeMode = value; }
        }

        /// <summary>
        /// Determines whether and how to adjust the control sizes after dragging.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.DragSizingMode", "Determines whether and how to adjust the control sizes after dragging.")]
        [DefaultValue(ResizingMode.Default)]
        public ResizingMode DragSizingMode { get; set; }
        #endregion

        #region Floating window

        /// <summary>
        /// Floating windows options.
        /// </summary>
        [C1Description("C1DockingManager.FloatingWindowOptions", "Floating windows options.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FloatingWindowOptions FloatingWindowOptions { get; private set; }

        /// <summary>
        /// Determines whether the property has changed from its default value and needs to be serialized.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the property has changed from its default value 
        /// and should be serialized; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeFloatingWindowOptions()
        {
            // Found by name by the designer, so the options object is serialized only when it
            // differs from its defaults.
            return !FloatingWindowOptions.IsDefault();
        }

        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        protected void ResetFloatingWindowOptions()
        {
            // Resets the existing options object in place. The property has a private setter, so
            // the instance is never replaced.
            FloatingWindowOptions.ResetToDefaults();
        }
        #endregion

        #region Events and methods to be called when events are triggered

        #region FloatingWindowCreated event

        /// <summary>
        /// Notifies that a <see cref="C1DockingTab">C1DockingTab</see> or a 
        /// <see cref="C1DockingTabPage">C1DockingTabPage</see> changed state to floating.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.FloatingWindowCreated", "Notifies that a C1DockingTab or a C1DockingTabPage changed state to floating.")]
        public event FloatingWindowCreatedEventHandler FloatingWindowCreated;

        /// <summary>
        /// Called when FloatingWindowCreated event is triggered.
        /// </summary>
        /// <param name="e">An <see cref="FloatingWindowCreatedEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnFloatingWindowCreated(FloatingWindowCreatedEventArgs e)
        {
            if (FloatingWindowCreated != null)
            {
                FloatingWindowCreated(this, e); 
            }
        }
        #endregion

        #region Floating event

        /// <summary>
        /// Notifies that a <see cref="C1DockingTab">C1DockingTab</see> or a 
        /// <see cref="C1DockingTabPage">C1DockingTabPage</see> is changing state to floating.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Floating", "Notifies that a C1DockingTab or a C1DockingTabPage is changing state to floating.")]
        public event FloatingEventHandler Floating;

        /// <summary>
        /// Called when Floating event is triggered.
        /// </summary>
        /// <param name="e">An <see cref="FloatingEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnFloating(FloatingEventArgs e)
        {
            if (Floating != null)
            {
                Floating(this, e);
            }
        }
        #endregion

        #region QueryAllowDrop event
        /// <summary>
        /// Occurs during a docking operation and enables the source 
        /// to determine whether it can be dropped into the target place.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.QueryAllowDrop", "Occurs during a docking operation and enables the source to determine whether it can be dropped into the target place.")]
        public event AllowDropTargetEventHandler QueryAllowDrop;

        /// <summary>
        /// Called when QueryAllowDrop event is triggered.
        /// </summary>
        /// <param name="e">An <see cref="AllowDropEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnQueryAllowDrop(AllowDropEventArgs e)
        {
            if (QueryAllowDrop != null)
            {
                QueryAllowDrop(this, e);
            }
        }
        #endregion


        #region QueryEnabledAnchors event
        /// <summary>
        /// Occurs during a docking operation and enables the source 
        /// to determine docking anchors that should be disabled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.QueryEnabledAnchors", "Occurs during a docking operation and enables the source to determine docking anchors that should be disabled.")]
        public event DockingAnchorsEventHandler QueryEnabledAnchors;

        /// <summary>
        /// Called when QueryEnabledAnchors event is triggered.
        /// </summary>
        /// <param name="e">An <see cref="DockingAnchorsEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnQueryEnabledAnchors(DockingAnchorsEventArgs e)
        {
            if (QueryEnabledAnchors != null)
            {
                QueryEnabledAnchors(this, e);
            }
        }
        #endregion

        #region TabPage closing

        /// <summary>
        /// Occurs after a page has been closed.
        /// </summary>
        [C1Description("C1DockingManager.TabPageClosed", "Occurs after a page has been closed.")]
        public event TabPageEventHandler TabPageClosed;

        /// <summary>
        /// Called when TabPageClosed event is triggered.
        /// </summary>
        /// <param name="e">A <see cref="TabPageEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnTabPageClosed(TabPageEventArgs e)
        {
            if (TabPageClosed != null)
            {
                TabPageClosed(this, e);
            }
        }

        /// <summary>
        /// Occurs when the currently selected page is about to be closed by the user.
        /// Allows to cancel closing the page.
        /// </summary>
        [C1Description("C1DockingManager.TabPageClosing", "Occurs when the currently selected page is about to be closed by the user. Allows to cancel closing the page.")]
        public event TabPageCancelEventHandler TabPageClosing;

        /// <summary>
        /// Called when TabPageClosing event is triggered.
        /// </summary>
        /// <param name="e">A <see cref="TabPageCancelEventArgs"/> object that contains the event data.</param>
        /// <returns>True if the event was cancelled; otherwise, false.</returns>
        protected internal virtual bool OnTabPageClosing(TabPageCancelEventArgs e)
        {
            if (TabPageClosing != null)
            {
                TabPageClosing(this, e);
            }
            // True means cancelled. A cancel already set by an earlier manager is returned even if
            // this manager has no handler.
            return e.Cancel;
        }

        /// <summary>
        /// Occurs when the tab is moved by the user
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.TabPageMoved", "Occurs when the tab is moved by the user")]
        public event TabPageMovedEventHandler TabPageMoved;

        /// <summary>
        /// Called when TabPageMoved event is triggered
        /// </summary>
        /// <param name="e">A <see cref="TabPageMovedEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnTabPageMoved(TabPageMovedEventArgs e)
        {
            TabPageMoved?.Invoke(this, e);
        }
        #endregion

        #region Dragging

        /// <summary>
        /// Occurs when the user starts to drag a <see cref="C1DockingTab">C1DockingTab</see> or a 
        /// <see cref="C1DockingTabPage">C1DockingTabPage</see>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Dragging", "Occurs when the user starts to drag a C1DockingTab or a C1DockingTabPage.")]
        public event FloatingEventHandler Dragging;

        /// <summary>
        /// Called when Dragging event is triggered.
        /// </summary>
        /// <param name="e">A <see cref="FloatingEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnDragging(FloatingEventArgs e)
        {
            if (Dragging != null)
            {
                Dragging(this, e);
            }
        }
        #endregion

        #region Resizing

        /// <summary>
        /// Occurs when the user starts to resize a <see cref="C1DockingTab">C1DockingTab</see> 
        /// or a <see cref="C1CommandDock">C1CommandDock</see> using the splitter.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Resizing", "Occurs when the user starts to resize a C1DockingTab or a C1CommandDock using the splitter.")]
        public event ResizingEventHandler Resizing;

        /// <summary>
        /// Called when Resizing event is triggered.
        /// </summary>
        /// <param name="e">A <see cref="ResizingEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnResizing(ResizingEventArgs e)
        {
            if (Resizing != null)
            {
                Resizing(this, e);
            }
        }

        /// <summary>
        /// Occurs when the user releases the splitter after resizing a <see cref="C1DockingTab">C1DockingTab</see>
        /// or a <see cref="C1CommandDock">C1CommandDock</see>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Resize", "Occurs when the user releases the splitter after resizing a C1DockingTab or a C1CommandDock.")]
        public event ResizeEventHandler Resize;

        /// <summary>
        /// Called when Resize event is triggered.
        /// </summary>
        /// <param name="e">A <see cref="ResizeEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnResize(ResizeEventArgs e)
        {
            if (Resize != null)
            {
                Resize(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Occurs after C1DockingTab or C1DockingTabPage is dragged.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Dragged", "Occurs after C1DockingTab or C1DockingTabPage is dragged.")]
        public event EventHandler<DraggedEventArgs> Dragged;

        /// <summary>
        /// Called when Dragged event is triggered.
        /// </summary>
        /// <param name="e">A <see cref="DraggedEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnDragged(DraggedEventArgs e)
        {
            Dragged?.Invoke(this, e);

            // A tab whose parent is not a C1CommandDock gives null here, and no resize is applied.
            C1CommandDock parentDock = e.DockingTab.Parent as C1CommandDock;
            if (NeedDragResize(parentDock, e))
            {
                // parentDock is non-null here, because NeedDragResize returns false for null.
                // Dragged handlers have already run, so they see the size before the proportional
                // resize.
                _manager.ApplyProportionalResize(e.DockingTab.Size, DragSizingMode, parentDock.Dock);
            }
        }

        /// <summary>
        /// A resize is needed only when the tab lands in an auto-created dock. It is always needed
        /// when the tab comes from a dock that was not auto-created. Between two auto-created docks
        /// it is needed only when they are on opposite sides of the same axis, or when the source
        /// side is not one of the four edges. Perpendicular sides, the same side, and a target that
        /// is neither Left, Right, Top nor Bottom give false.
        /// </summary>
        private bool NeedDragResize(C1CommandDock parentDock, DraggedEventArgs e)
        {
            if (parentDock == null || e.SourceDock == null)
                return false;
            if (!parentDock.AutoCreated)
                return false;
            if (!e.SourceDock.AutoCreated)
                return true;
            if (parentDock.Dock == e.SourceDock.Dock)
                return false;

            switch (parentDock.Dock)
            {
                case DockStyle.Left:
                case DockStyle.Right:
                    return e.SourceDock.Dock != DockStyle.Top && e.SourceDock.Dock != DockStyle.Bottom;
                case DockStyle.Top:
                case DockStyle.Bottom:
                    return e.SourceDock.Dock != DockStyle.Left && e.SourceDock.Dock != DockStyle.Right;
            }
            return false;
        }
        #endregion
    }
}

/// <summary>
/// The singleton is the process-wide list of live managers. The same type also serves as the
/// throwaway filtered lists built by the lookup helpers, which the private constructor allows. The
/// lock guards only creation of the singleton, not changes to the list.
/// </summary>
internal sealed class DockingManagerList : List<C1DockingManager>
{
    #region Singleton

    private static readonly object syncRoot = new object();
    private static volatile DockingManagerList _instance;

    private DockingManagerList()
    {
    }

    public static DockingManagerList Instance
    {
        get
        {
            lock ( syncRoot)
            {
                if (_instance == null)
                {
                    _instance = new DockingManagerList();
                }
            }

            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// Matches by reference. A null argument returns the managers that have no parent container.
    /// </summary>
    internal static DockingManagerList GetManagersForContainer(ContainerControl parentContainer)
    {
        DockingManagerList list = new DockingManagerList();
        foreach (C1DockingManager manager in Instance)
        {
            if (manager.ParentContainer == parentContainer)
            {
                list.Add(manager);
            }
        }
        return list;
    }

    /// <summary>
    /// Collects the managers of the control's own form. For a floating form, it also collects those
    /// of each owner up the chain. A null control, or one not on a form, gives an empty list.
    /// </summary>
    internal static DockingManagerList GetManagersForControl(Control control)
    {
        DockingManagerList list = new DockingManagerList();
        if (control != null)
        {
            Form form = control.FindForm();
            if (form != null)
            {
                list.AddRange(GetManagersForContainer(form));
            }
            FloatingDockForm formAsChildForm = form as FloatingDockForm;
            if (formAsChildForm != null)
            {
                // Climbs through nested floating forms. The first owner that is not a floating
                // form is included and ends the walk.
                for (ContainerControl parentContainer = formAsChildForm.OwnerContainer; parentContainer != null; parentContainer = (parentContainer as FloatingDockForm)?.OwnerContainer)
                {
                    list.AddRange(GetManagersForContainer(parentContainer));
                    if (!(parentContainer is FloatingDockForm))
                    {
                        break;
                    }
                }
            }
        }
        return list;
    }

    internal void NotifyFloatingWindowCreated(FloatingWindowCreatedEventArgs e)
    {
        foreach (C1DockingManager manager in this)
        {
            manager.OnFloatingWindowCreated(e);
        }
    }

    /// <summary>
    /// Returns true only if floating may go ahead. If any manager has AllowFloat off, the event is
    /// cancelled before any Floating handler runs.
    /// </summary>
    internal bool NotifyFloating(FloatingEventArgs e)
    {
        foreach (C1DockingManager manager in this)
        {
            if (!manager.AllowFloat)
            {
                e.Cancel = true;
                return false;
            }
        }
        // Before each handler runs, FormBorderStyle and MaximizeBox are reset from that manager's
        // options. A change made by one handler is therefore overwritten for the next manager, and
        // the last manager reached sets the final values. The first cancel stops the loop, and
        // later managers are not notified.
        foreach (C1DockingManager manager in this)
        {
            e.FormBorderStyle = manager.FloatingWindowOptions.FormBorderStyle;
            e.MaximizeBox = manager.FloatingWindowOptions.MaximizeBox;
            manager.OnFloating(e);
            if (e.Cancel)
            {
                return false;
            }
        }
        return true;
    }

    internal void NotifyTabPageClosed(TabPageEventArgs e)
    {
        foreach (C1DockingManager manager in this)
        {
            manager.OnTabPageClosed(e);
        }
    }

    /// <summary>
    /// Returns true when closing may proceed, which is the opposite sense of OnTabPageClosing. The
    /// first cancel stops the loop, so later managers are not notified.
    /// </summary>
    internal bool NotifyTabPageClosing(TabPageCancelEventArgs e)
    {
        foreach (C1DockingManager manager in this)
        {
            manager.OnTabPageClosing(e);
            if (e.Cancel)
            {
                return false;
            }
        }
        return true;
    }

    internal void NotifyTabPageMoved(TabPageMovedEventArgs e)
    {
        foreach (C1DockingManager manager in this)
        {
            manager.OnTabPageMoved(e);
        }
    }

    /// <summary>
    /// Returns true when resizing may continue. Managers after the first cancel are not notified.
    /// </summary>
    internal bool NotifyResizing(ResizingEventArgs e)
    {
        foreach (C1DockingManager manager in this)
        {
            manager.OnResizing(e);
            if (e.Cancel)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same rule as NotifyResizing: the first cancel stops the loop and gives false.
    /// </summary>
    internal bool NotifyResize(ResizeEventArgs e)
    {
        foreach (C1DockingManager manager in this)
        {
            manager.OnResize(e);
            if (e.Cancel)
            {
                return false;
            }
        }
        return true;
    }

    internal bool NotifyQueryAllowDrop(C1CommandDock sourceDockingDock, C1DockingTab sourceDockingTab, Rectangle sourceDockingTabBounds,
        DockStyle targetDockingDockSide, C1DockingTab targetDockingTab, C1DockingTabPage targetDockingTabPage)
    {
        // One args object is shared by all managers. The first cancel ends the query with false.
        AllowDropEventArgs args = new AllowDropEventArgs(sourceDockingDock, sourceDockingTab, sourceDockingTabBounds, 
            targetDockingDockSide, targetDockingTab, targetDockingTabPage);
        foreach (C1DockingManager manager in this)
        {
            manager.OnQueryAllowDrop(args);
            if (args.Cancel)
            {
                return false;
            }
        }
        return true;
    }

    internal Anchors NotifyQueryEnabledAnchors(C1DockingTab sourceDockingTab, C1DockingTabPage sourceDockingTabPage,
        Point location, C1CommandDock targetDockingDock, C1DockingTab targetDockingTab, Anchors localAnchors)
    {
        DockingAnchorsEventArgs args = new DockingAnchorsEventArgs(sourceDockingTab, sourceDockingTabPage, location,
                targetDockingDock, targetDockingTab, localAnchors);
        Anchors enabledAnchors = localAnchors;
        foreach (C1DockingManager manager in this)
        {
            manager.OnQueryEnabledAnchors(args);
            enabledAnchors &= args.Anchors;
        }
        // Each manager sees the same args, so a handler receives the anchors as left by the
        // previous manager. The result keeps only anchors that every manager allowed and that were
        // in localAnchors. For example, with localAnchors A|B|C, if one manager leaves A|B and the
        // next A|C, the result is A.
        return localAnchors & enabledAnchors;
    }

    /// <summary>
    /// Returns false as soon as any manager cancels the drag.
    /// </summary>
    internal bool NotifyDragging(C1DockingTab tab, C1DockingTabPage tabPage)
    {
        FloatingEventArgs args = new FloatingEventArgs(tab, tabPage);
        foreach (C1DockingManager manager in this)
        {
            manager.OnDragging(args);
            if (args.Cancel)
            {
                return false;
            }
        }
        return true;
    }

    internal void NotifyDragged(C1DockingTab tab, C1CommandDock targetDock)
    {
        DraggedEventArgs args = new DraggedEventArgs(tab, targetDock);
        foreach (C1DockingManager manager in this)
        {
            manager.OnDragged(args);
        }
    }

    /// <summary>
    /// False for an empty list. True if at least one manager closes single tabs.
    /// </summary>
    internal bool AnyCloseSingleTab
    {
        get
        {
            return this.Any(x => x.FloatingWindowOptions.CloseSingleTab);
        }
    }

    /// <summary>
    /// An empty list allows only the center anchor. Otherwise the largest AllowedAnchors value by
    /// enum order wins, so the order of the enum values matters.
    /// </summary>
    internal AllowedAnchors MaxAllowedAnchors
    {
        get
        {
            if (this.Count == 0)
                return AllowedAnchors.CenterCenterOnly;

            return this.Max(x => x.FloatingWindowOptions.AllowedAnchors);
        }
    }
}
