/*
 * The grid binds to Data on Load, so the caller must set the table before showing the form. On
 * close, a pending cell edit is pushed into the table, and then all edits are made permanent or
 * rolled back according to DialogResult.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SiteAnalyzerAdapter
{
	/// <summary>
	/// Set Join Keys: edits the table of device addresses and join keys that MainForm hands in
	/// through Data. OK keeps the edits, Cancel throws them away.
	/// </summary>
	public class JoinKeyForm : Form
	{
		/// <summary>
		/// Null leaves the grid empty and makes closing do nothing.
		/// </summary>
		public DataTable Data { get; set; }

		private DataGridView m_grid = new DataGridView();

		public JoinKeyForm()
		{
			this.m_grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.m_grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.m_grid.Location = new Point(12, 12);
			this.m_grid.Size = new Size(360, 200);
			Button btnOK = new Button();
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(216, 222);
			btnOK.Text = "OK";
			Button btnCancel = new Button();
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(297, 222);
			btnCancel.Text = "Cancel";
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(384, 257);
			this.Controls.Add(this.m_grid);
			this.Controls.Add(btnOK);
			this.Controls.Add(btnCancel);
			this.Text = "Join Keys";
			this.Load += new EventHandler(this.JoinKeyForm_Load);
			this.FormClosed += new FormClosedEventHandler(this.JoinKeyForm_FormClosed);
		}

		private void JoinKeyForm_Load(object sender, EventArgs e)
		{
			this.m_grid.DataSource = this.Data;
		}

		private void JoinKeyForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (this.Data == null)
			{
				return;
			}
			// EndEdit commits a cell still being edited, so OK keeps that edit and Cancel undoes
			// it as well.
			this.m_grid.EndEdit();
			if (this.DialogResult == DialogResult.OK)
			{
				// AcceptChanges makes the current rows the new baseline, so a later RejectChanges
				// cannot undo these edits.
				this.Data.AcceptChanges();
			}
			else
			{
				// Closing a modal dialog with the title bar's close box also gives Cancel, so that
				// rolls the edits back too.
				this.Data.RejectChanges();
			}
		}
	}
}
