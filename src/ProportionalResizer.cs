/*
 * Keeps the C1CommandDock panels docked to a form's edges at the same fraction of its client area
 * while the form is resized. Setting TargetForm unhooks the old form, hooks the new form's
 * ResizeBegin and Resize events, and stores each dock's width or height as a ratio of the client
 * size. In Proportional mode, ResizeBegin recaptures the ratios and Resize reapplies them.
 * ApplyProportionalResize separately scales edge-docked controls by a size difference.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.Command;

class ProportionalResizer
{
    /// <summary>
    /// Ratio of each tracked dock's width (Left or Right) or height (Top, Bottom or None) to the
    /// form's client size when it was captured.
    /// </summary>
    private readonly Dictionary<Control, float> _dictDockPadSize;
    private Form _form;
    private ResizingMode _resizingMode;

    public ProportionalResizer()
    {
        _dictDockPadSize = new Dictionary<Control, float>();
    }

    public Form TargetForm
    {
        get { return _form; }
        set
        {
            if (_form != value)
            {
                if (_form != null)
                    RemoveForm(_form);

                _form = value;

                if (_form != null)
                    AddForm(_form);
            }
        }
    }
    public ResizingMode ResizeMode
    {
        get { return _resizingMode; }
        set { _resizingMode = value; }
    }

    private void AddForm(Form form)
    {
        form.ResizeBegin += resizeHandler_ResizeBegin;
        form.Resize += resizeHandler_Resize;

        // Ratios are captured here whatever ResizeMode is, so they exist before the first resize.
        CalcRelativeSizes();
    }
    private void RemoveForm(Form form)
    {
        _dictDockPadSize.Clear();
        form.ResizeBegin -= resizeHandler_ResizeBegin;
        form.Resize -= resizeHandler_Resize;
    }

    private void resizeHandler_ResizeBegin(object sender, EventArgs e)
    {
        if (_resizingMode == ResizingMode.Proportional)
            CalcRelativeSizes();
    }
    private void resizeHandler_Resize(object sender, EventArgs e)
    {
        if (_resizingMode == ResizingMode.Proportional)
            ResizeToRelativeSizes();
    }

    private void CalcRelativeSizes()
    {
        _dictDockPadSize.Clear();

        foreach (Control c in _form.Controls)
            if (c is C1CommandDock && c.Dock != DockStyle.Fill)
                if (c.Dock == DockStyle.Left || c.Dock == DockStyle.Right)
                    _dictDockPadSize[c] = (float)c.Width / (float)_form.ClientSize.Width;
                else
                    _dictDockPadSize[c] = (float)c.Height / (float)_form.ClientSize.Height;
    }

    internal void ApplyProportionalResize(Size diff, ResizingMode resizingMode, DockStyle dockStyle)
    {
        // The resizingMode parameter, not the ResizeMode property, gates this call; only Left,
        // Right, Top and Bottom change anything.
        if (resizingMode != ResizingMode.Proportional) return;
        if (diff.IsEmpty) return;

        switch (dockStyle)
        {
            case DockStyle.Left:
            case DockStyle.Right:
                {
                    // Example: a diff.Width of 200 with a client width of 800 gives coeff 1.25,
                    // and a 100-pixel-wide control becomes (int)(100 / 1.25) = 80. Every Left- or
                    // Right-docked control is scaled, not only C1CommandDock ones.
                    float coeff = 1 + (float)diff.Width / (float)_form.ClientSize.Width;
                    if (coeff != 1)
                    {
                        foreach (Control c in _form.Controls)
                        {
                            if (c.Dock == DockStyle.Left || c.Dock == DockStyle.Right)
                            {
                                c.Width = (int)(c.Width / coeff);
                            }
                        }
                    }
                    break;
                }
            case DockStyle.Top:
            case DockStyle.Bottom:
                {
                    float coeff = 1 + (float)diff.Height / (float)_form.ClientSize.Height;
                    if (coeff != 1)
                    {
                        foreach (Control c in _form.Controls)
                        {
                            if (c.Dock == DockStyle.Top || c.Dock == DockStyle.Bottom)
                            {
                                c.Height = (int)(c.Height / coeff);
                            }
                        }
                    }
                    break;
                }
        }
    }

    private void ResizeToRelativeSizes()
    {
        // Example: a dock stored at 0.25 of an 800-pixel client becomes 250 pixels wide once the
        // client reaches 1000. Layout is suspended so the form lays out once, after all sizes are
        // set.
        _form.SuspendLayout();
        // Iterate through a known good list so ...
        foreach (Control c in _dictDockPadSize.Keys)
            // ... new controls can be added in the event handler.
            if (c.Dock == DockStyle.Left || c.Dock == DockStyle.Right)
                c.Width = (int)(_dictDockPadSize[c] * _form.ClientSize.Width);
            else
                c.Height = (int)(_dictDockPadSize[c] * _form.ClientSize.Height);

        _form.ResumeLayout();
    }
}
