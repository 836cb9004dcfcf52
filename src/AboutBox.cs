/*
 * Builds a small fixed-size dialog in code: a label that shows the application's product name and
 * version on two lines, and an OK button that closes it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SiteAnalyzerAdapter
{
	/// <summary>
	/// Help > About: the program's name and version.
	/// </summary>
	public class AboutBox : Form
	{
		public AboutBox()
		{
			Label lblProduct = new Label();
			lblProduct.AutoSize = true;
			lblProduct.Location = new Point(12, 15);
			lblProduct.Text = Application.ProductName + "\nVersion " + Application.ProductVersion;
			Button btnOK = new Button();
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(167, 60);
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			// As AcceptButton, OK is also clicked by Enter, and its DialogResult ends a modal
			// ShowDialog.
			this.AcceptButton = btnOK;
			this.ClientSize = new Size(254, 95);
			this.Controls.Add(lblProduct);
			this.Controls.Add(btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			// CenterParent centres the dialog over its owner when it is shown modally.
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About " + Application.ProductName;
		}
	}
}
