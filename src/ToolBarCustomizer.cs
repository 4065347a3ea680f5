/*
 * Collects a command holder's toolbars and command categories so that a customizer form can show,
 * hide, add, rename and remove toolbars at run time. ShowCustomizer binds the holder and its top
 * form through Initialize, rebuilds the toolbar list, dock and categories through ReloadData,
 * creates the customizer form, and then turns customize mode on. Callers read toolbars and
 * categories by index through the getters, and the index-based setters do not check bounds.
 * NotifyCustomizeEnd and ResetLayout both reload the data after the holder's layout changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Command;

internal class ToolBarCustomizer
{
    Form _master;
    C1CommandHolder _holder;
    C1CommandDock _dock;
    /// <summary>
    /// Holds C1ToolBar objects, rebuilt by ReloadData. The index passed to every getter and setter
    /// refers to this list.
    /// </summary>
    ArrayList _toolbars = new ArrayList();
    /// <summary>
    /// Holds distinct non-empty category strings in the order each first appears among the holder's
    /// commands.
    /// </summary>
    ArrayList _categories = new ArrayList();

    public ToolBarCustomizer()
    {
    }

    public void Initialize(C1CommandHolder owner_)
    {
        _holder = owner_;
        // The `as` cast leaves _master null when the top parent is not a Form.
        _master = MiscHelper.MasterParent(_holder.Owner) as Form;
    }

    public System.Windows.Forms.Form ParentForm
    {
        get { return _master; }
    }

    public C1CommandHolder Holder
    {
        get { return _holder; }
    }

    public int ToolBarCount
    {
        get { return _toolbars.Count; }
    }

    public C1ToolBar GetToolBar(int index)
    {
        // An out-of-range index returns null instead of throwing.
        if (index >= 0 && index < _toolbars.Count)
        {
            return (C1ToolBar)_toolbars[index];
        }
        return null;
    }

    public int CategoryCount
    {
        get { return _categories.Count; }
    }

    public string GetCategory(int index)
    {
        if (index >= 0 && index < _categories.Count)
        {
            return _categories[index].ToString();
        }
        return string.Empty;
    }

    public bool HasLayoutKey
    {
        get { return _holder.LayoutKeyName.Length > 0; }
    }

    public bool HasDock
    {
        get { return _dock != null; }
    }

    public bool SetToolBarVisible(int index, bool visible)
    {
        C1ToolBar tb = (C1ToolBar)_toolbars[index];
        // Only toolbars whose CustomizeOptions include AllowDelete can be shown or hidden. For
        // other toolbars nothing changes and false is returned.
        bool canHide = ((tb.CustomizeOptions & CustomizeOptionsFlags.AllowDelete) > 0);
        if (canHide)
        {
            tb.Visible = visible;
            if (visible)
            {
                _holder.OnCustomizeToolBarAdded(new CustomizeToolBarEventArgs(tb));
            }
            else
            {
                _holder.OnCustomizeToolBarRemoved(new CustomizeToolBarEventArgs(tb));
            }             
        }
        return canHide;
    }

    public void AddToolBar(string name, Color barcolor, Color textcolor, Font font)
    {
        C1ToolBar tb = new C1ToolBar(true);
        // Each new toolbar gets a name that no existing toolbar of the holder already uses.
        tb.Name = NewToolBarName();
        tb.Text = name;
        if (!barcolor.IsEmpty)
        {
            tb.BackColor = barcolor;
        }
        if (!textcolor.IsEmpty)
        {
            tb.ForeColor = textcolor;
        }
        if (font != null)
        {
            tb.Font = font;
        }

        ((IBarInternal)tb).SetHolderAndMasterForm(_holder, _master);

        if (_dock != null)
        {
            // The dock fits the toolbar's preferred size into its area. If it returns an empty
            // rectangle, the toolbar keeps its default bounds.
            Rectangle bounds = _dock.AdjustBoundsToBeAdded(tb.GetBarSize(_dock.Bounds));
            if (!bounds.IsEmpty)
            {
                tb.Bounds = bounds;
            }
            _dock.Controls.Add(tb);
            _dock.RearrangeRenderedToolBars();
        }
        else
        {
            _master.Controls.Add(tb);
        }

        ((IBarInternal)tb).CustomizeMode = true;

        // The toolbar is appended, so its index equals the count before the call.
        _toolbars.Add(tb);
    }

    public void RenameToolBar(int index, string name)
    {
        ((C1ToolBar)_toolbars[index]).Text = name;
    }

    public void RemoveToolBar(int index)
    {
        C1ToolBar tb = (C1ToolBar)_toolbars[index];
        // The event is raised before Dispose, so handlers still receive a live toolbar.
        _holder.OnCustomizeToolBarRemoved(new CustomizeToolBarEventArgs(tb));

        // A floating toolbar's parent is its caption form. The form is read before Dispose and
        // closed once the toolbar is gone.
        FloatingCaptionForm form = tb.Parent as FloatingCaptionForm;
        _toolbars.RemoveAt(index);
        // Link notifications are switched off before disposal, and the links are released only
        // afterwards.
        tb.MainVisibleLinks.EnableNotifications(false);
        tb.Dispose();
        tb.MainVisibleLinks.Release();
        if (form != null)
        {
            form.Close();
        }
    }

    public UIStrings UiStrings
    {
        get { return _holder.UIStrings; }
    }

    public void CopyCommands(C1CommandHolder holder, C1CommandHolder sampleHolder = null)
    {
        // The target is cleared first, so calling this repeatedly does not duplicate commands.
        holder.Commands.Clear();
        holder.ImageList = _holder.ImageList;

        var ch = _holder;
        // The sample holder is used only when this holder has no commands.
        if (_holder.Commands.Count == 0 && sampleHolder != null)
        {
            ch = sampleHolder;
        }

        foreach (C1Command command in ch.Commands)
        {
            if (IncludeInToolBar(command))
            {
                C1Command c = holder.CreateCommand();
                c.Category = command.Category;
                c.Name = command.Name;
                c.Text = command.Text;

                // Only one image source is copied, in the priority Icon, then ImageIndex (-1
                // meaning none), then Image.
                if (command.Icon != null)
                {
                    c.Icon = command.Icon;
                }
                else if (command.ImageIndex != -1)
                {
                    c.ImageIndex = command.ImageIndex;
                }
                else if (command.Image != null)
                {
                    c.Image = command.Image;
                }

                c.ToolTipText = command.ToolTipText;
                // UserData keeps the source command, so each copy can be traced back to the
                // command it came from.
                c.UserData = command;

                // A command without text falls back to the name of its hosted control, if it has
                // one.
                if (c.Text == null || c.Text.Length == 0) 
                {
                    if (command is C1CommandControl && ((C1CommandControl)command).Control != null)
                    {
                        c.Text = ((C1CommandControl)command).Control.Name;
                    }
                }
 
                c.Visible = command.Visible;
            }
         }
    }

    private string NewToolBarName()
    {
        // The search starts from the current count. For example, with 3 toolbars it tries
        // "_cust_3", and if any toolbar of the holder has that name it tries "_cust_4", and so on.
        int count = _toolbars.Count;
        ArrayList toolbars = new ArrayList();
        _holder.CollectToolBarsForHolder(toolbars);
        List<C1ToolBar> tbs = toolbars.ToArray().Cast<C1ToolBar>().ToList();

        string name = $"_cust_{count}";
        while (tbs.Count(x => x.Name == name) > 0) 
        {
            count++;
            name = $"_cust_{count}";
        }
        return name;
    }

    private void ReloadData()
    {
        _toolbars.Clear();
        _holder.CollectToolBarsForHolder(_toolbars);
        if (_toolbars.Count == 0)
        {
            // When the holder has no toolbars, the dock is taken from the top of the stack
            // returned by searching the owner. If none is found, _dock keeps its previous value.
            C1Stack s = C1CommandDock.GetSafeDock(_holder.Owner, typeof(C1CommandDock), null);
            if (s.Count > 0)
            {
                _dock = (C1CommandDock)s.Pop();
            }
        }
        else
        {
            // The loop runs backwards so that removing an entry does not shift the ones not yet
            // visited. Because later steps overwrite _dock, it ends as the dock of the
            // lowest-indexed toolbar that sits in a dock or a floating form. Toolbars with any
            // other parent are dropped from the list.
            for (int i = _toolbars.Count - 1; i >= 0; i--)
            {
                C1ToolBar tbInternal = (C1ToolBar)_toolbars[i];
                if (tbInternal.Parent is C1CommandDock)
                {
                    _dock = tbInternal.Parent as C1CommandDock;
                }
                else if (tbInternal.Parent is FloatingCaptionForm)
                {
                    _dock = ((FloatingCaptionForm)tbInternal.Parent).CommandDock;
                }
                else
                {
                    _toolbars.Remove(tbInternal);
                }
            }
        }
        _categories.Clear();
        LoadCategories();
    }
    #region Private methods

    private bool IncludeInToolBar(C1Command command_)
    {
        bool displayInstance = true;
        // Commands in the "MDISysMenu" category and MDI list commands are left out of both copying
        // and category listing.
        if (command_.Category == "MDISysMenu" || command_ is C1CommandMdiList)
        {
            displayInstance = false;
        }
        return displayInstance;
    }

    private void LoadCategories()
    {
        foreach (C1Command command in _holder.Commands)
        {
            if (!IncludeInToolBar(command)) { continue; }

            // Commands with an empty category add no entry.
            if (command.Category.Length != 0)
            {
                string c = command.Category;
                if (!_categories.Contains(c))
                {
                    _categories.Add(c);
                }
            }
        }
    }
    #endregion

    public void SetCustomizeMode(bool onoff)
    {
        for (int i = 0; i < ToolBarCount; i++)
        {
            C1ToolBar tb = GetToolBar(i);
            // Only movable or floating toolbars switch mode. Fixed toolbars are left untouched.
            if (tb.Movable || tb.Floating)
            {
                ((IBarInternal)tb).CustomizeMode = onoff;
            }
        }
    }

    public void NotifyCustomizeStart()
    {
        // The holder's layout-save event is raised before customizing begins.
        _holder.RaiseLayoutSave(EventArgs.Empty);
    }

    public void NotifyCustomizeEnd()
    {
        _holder.RaiseLayoutLoad(EventArgs.Empty);
        // The list is rebuilt after the layout loads, because loading can change which toolbars
        // exist and where they sit.
        ReloadData();
    }
 
    public void ResetLayout()
    {
        _holder.LayoutReset();
        ReloadData();
    }

    public void ShowCustomizer(C1CommandHolder holder_)
    {
        Initialize(holder_);
        ReloadData();
        // The form type is looked up from the holder's configured class name, with
        // C1CustomizerForm passed as the base type.
        var tf = C1CommandHolder.CreateInstanceByName(_holder.CustomizerFormClassName, typeof(C1CustomizerForm), "Customizer form") as C1CustomizerForm;
        tf.CompleteInit(this);
        // Customize mode is switched on after the form is initialized and before it is shown.
        SetCustomizeMode(true);
        tf.Show();
    }

    public C1NewToolbarForm CreateNewToolBarForm()
    {
        return C1CommandHolder.CreateInstanceByName(_holder.NewToolbarFormClassName, typeof(C1NewToolbarForm), "New toolbar form") as C1NewToolbarForm;
    }

}
