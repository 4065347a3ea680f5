using System;
using System.Windows.Forms;

namespace C1.Win.Command {
	/// <summary>
	/// Utility class. Contains various public helper functions.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class MiscHelper {
		 
		/// <summary>
		///     Return true if the string is null or empty or contains only spaces.
		/// </summary>
		/// <param name="s">Input String</param>
		public static bool IsEmptyString(string s) {
			if (s == null) 
				return true; 

			// Trim removes all whitespace, not only spaces.
			s = s.Trim();
			return s.Length == 0; 
		}

		public static Control MasterParent(Control c) {
			Control ret = c;
			// Stops below an MdiClient so an MDI child counts as the top. The WPF host adapter is
			// matched by type name, so no reference to its assembly is needed. c must not be null.
			while (ret.Parent != null && !(ret.Parent is MdiClient)  &&  ret.Parent.GetType().FullName != "System.Windows.Forms.Integration.WinFormsAdapter") {
                ret = ret.Parent;
			}
			return ret;
		}

        public static Control MasterFormOrParent(Control c) {
			Control ret = c;
			// Same walk, but it also stops at the first Form reached.
			while (!(ret is Form) && ret.Parent != null && !(ret.Parent is MdiClient)
				&& ret.Parent.GetType().FullName != "System.Windows.Forms.Integration.WinFormsAdapter") {
                ret = ret.Parent;
			}
			return ret;
		}

		public static C1CommandHolder GetActiveCommandHolder(System.ComponentModel.Component c) {
			// The globally active holder takes precedence over the holder of the component's own
			// form.
			C1CommandHolder holder = C1CommandHolder.FindActiveHolder();
			if (holder == null && c is Control) {
				Form form = ((Control)c).FindForm();
				if (form != null) holder = C1CommandHolder.CommandHolderByForm(form);
			}
			return holder;
		}

		/// <summary>
		///     searches "toFind" in parents of "bottom"
		///     checks designtime parenting integrity
		/// </summary>
		public static bool CheckParentingCycle(Control bottom, Control toFind) {
			// Null arguments count as no cycle. Returns false when toFind is bottom itself or any
			// of its ancestors.
			if (bottom == null || toFind == null)
				return true;
			for (Control c = bottom; c != null; c = c.Parent) {
				if (c == toFind)
					return false;
			}
			return true;
		}
	}
}
