/*
 * Remembers layouts of a DockContainer's visible controls and restores one when a control
 * reappears. SnapshotLayout stores each visible control's bounds and the container's FitRect as a
 * LayoutState in LayoutHistory, after dropping any older state that holds the same control set.
 * PlaceNextControl takes a visible control that is absent from the latest snapshot. If a stored
 * state matches the current visible controls and exactly tiles its container, the control is moved
 * to its stored location.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

class ControlPlacementTracker
{
    LayoutState _snapshot = new LayoutState();
    LayoutHistory _history = new LayoutHistory();

    internal ControlPlacementTracker(DockContainer multiRow)
    {
        _multiRow = multiRow;
    }

    public void Reset()
    {
        // Afterwards PlaceNextControl treats every visible control as new.
        _history.Clear();
        _snapshot.Clear();
    }
    public Control PlaceNextControl()
    {
        // When several visible controls are untracked, the last one in Controls order wins; null
        // means every visible control is already in the snapshot.
        Control newC = null;
        foreach (Control c in _multiRow.Controls)
        {
            if (!c.Visible || _snapshot.ContainsControl(c))
                continue;

            newC = c;
        }

        if (newC != null)
        {
            Point pt;
            bool optimize = _multiRow.SnapOnRealign;
            // The match includes newC, so it succeeds only if newC was visible in an earlier
            // snapshot. With SnapOnRealign, every stored bound is reapplied; otherwise only newC
            // moves.
            if (_history.TryFindLayout(newC, _multiRow.Controls, optimize, out pt))
                newC.Location = pt;
        }

        return newC;
    }

    public void SnapshotLayout()
    {
        _snapshot = new LayoutState();
        _snapshot.containerBounds = _multiRow.FitRect;
        foreach (Control c in _multiRow.Controls)
            if (c.Visible)
                _snapshot.Add(new DockLayoutItem(c, c.Bounds, false));

        // remove equal item
        int i = 0;
        // An equal count plus containment of each control means the same control set, so the
        // history keeps one state per set; i advances only when nothing is removed.
        while (i < _history.Count)
        {
            bool fl = false;
            if (_history[i].Count == _snapshot.Count)
            {
                fl = true;
                foreach (DockLayoutItem c in _snapshot)
                    if (!_history[i].ContainsControl(c.TargetControl))
                        fl = false;
            }
            if (fl)
                _history.RemoveAt(i);
            else
                i++;
        }
        _history.Add(_snapshot);
    }

    class LayoutState : List<DockLayoutItem>
    {
        public bool IsPacked
        {
            get
            {
                // Example: a 100x50 container holding two 50x50 controls side by side, both inside
                // and not overlapping, gives 2500 + 2500 = 5000, so it is packed; an empty state
                // is not.
                int rectSquare = containerBounds.Height * containerBounds.Width;
                bool any = false;
                int controlsSquare = 0;
                for (int i = 0; i < Count; i++)
                {
                    Rectangle r1 = this[i].Bounds;
                    any |= !containerBounds.Contains(r1);
                    controlsSquare += r1.Width * r1.Height;
                    for (int j = i + 1; j < Count; j++)
                    {
                        any |= r1.IntersectsWith(this[j].Bounds);
                    }
                    if (any)
                        break;
                }

                return !any && controlsSquare == rectSquare && rectSquare != 0;
            }
        }
        public bool ContainsControl(Control c)
        {
            foreach (DockLayoutItem cd in this)
                if (cd.TargetControl == c)
                    return true;

            return false;
        }
        public bool MatchesControls(Control.ControlCollection cc)
        {
            int cnt = 0;
            foreach (Control c in cc)
                if (c.Visible)
                {
                    cnt++;
                    if (!ContainsControl(c))
                        return false;
                }
            // Every visible control was found above, so equal counts rule out extra stored
            // entries.
            return cnt == this.Count;
        }
        public Point GetLocationOf(Control c)
        {
            foreach (DockLayoutItem cd in this)
                if (cd.TargetControl == c)
                    return cd.Bounds.Location;

            // if there is no information about this control, just get it's location
            return c.Location;
        }
        public void ApplyBounds()
        {
            foreach (DockLayoutItem c in this)
                c.TargetControl.Bounds = c.Bounds;
        }
        public Rectangle containerBounds;
    }

    class LayoutHistory : List<LayoutState>
    {
        public bool TryFindLayout(Control c, Control.ControlCollection cc, bool needSetLocations, out Point newControlLocation)
        {
            // Stays at the control's current location when no state qualifies.
            newControlLocation = c.Location;

            foreach (LayoutState st in this)
            {
                if (st.MatchesControls(cc) && st.IsPacked)
                {
                    if (needSetLocations)
                        st.ApplyBounds();
                    newControlLocation = st.GetLocationOf(c);
                    return true;
                }
            }

            return false;
        }
    }
    #region Private Fields
    private readonly DockContainer _multiRow;
    #endregion
}
