// Written for a gap of the first commit: C1NewToolbarForm, the dialog of the toolbar customizer that asks for the name
// of a new toolbar (or a new name when renaming one). Created by class name (C1CommandHolder.NewToolbarFormClassName).
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>
	/// The dialog of the toolbar customizer that asks for the name of a new toolbar.
	/// </summary>
	/// <remarks>
	/// Derive from this class and set <see cref="C1CommandHolder.NewToolbarFormClassName"/> to provide a custom UI.
	/// </remarks>
	public class C1NewToolbarForm : Form
	{
		/// <summary>
		/// The label of the name box.
		/// </summary>
		protected Label m_label;
		/// <summary>
		/// The box holding the toolbar name.
		/// </summary>
		protected TextBox m_nameBox;
		/// <summary>
		/// Button OK.
		/// </summary>
		protected Button m_btnOK;
		/// <summary>
		/// Button Cancel.
		/// </summary>
		protected Button m_btnCancel;

		/// <summary>
		/// Initializes a new instance of the C1NewToolbarForm class.
		/// </summary>
		public C1NewToolbarForm()
		{
			m_label = new Label();
			m_label.AutoSize = true;
			m_label.Location = new Point(8, 10);
			m_label.Text = "&Toolbar name:";

			m_nameBox = new TextBox();
			m_nameBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			m_nameBox.Location = new Point(8, 28);
			m_nameBox.Size = new Size(244, 20);
			m_nameBox.TabIndex = 0;
			m_nameBox.TextChanged += new EventHandler(OnNameChanged);

			m_btnOK = new Button();
			m_btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_btnOK.DialogResult = DialogResult.OK;
			m_btnOK.Location = new Point(96, 60);
			m_btnOK.Size = new Size(75, 23);
			m_btnOK.TabIndex = 1;
			m_btnOK.Text = Strings.DialogOK;
			m_btnOK.Enabled = false;

			m_btnCancel = new Button();
			m_btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_btnCancel.DialogResult = DialogResult.Cancel;
			m_btnCancel.Location = new Point(177, 60);
			m_btnCancel.Size = new Size(75, 23);
			m_btnCancel.TabIndex = 2;
			m_btnCancel.Text = Strings.DialogCancel;

			AcceptButton = m_btnOK;
			CancelButton = m_btnCancel;
			ClientSize = new Size(260, 92);
			Controls.Add(m_label);
			Controls.Add(m_nameBox);
			Controls.Add(m_btnOK);
			Controls.Add(m_btnCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "C1NewToolbarForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "New Toolbar";
		}

		/// <summary>
		/// Gets or sets the toolbar name entered in the dialog.
		/// </summary>
		public string ToolbarName
		{
			get { return m_nameBox.Text.Trim(); }
			set { m_nameBox.Text = value; }
		}

		private void OnNameChanged(object sender, EventArgs e)
		{
			m_btnOK.Enabled = ToolbarName.Length > 0;
		}
	}
}
