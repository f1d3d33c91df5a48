using System;
using System.Drawing;
using System.Windows.Forms;

namespace calteFen.Base.Logging
{
	/// <summary>
	/// Dialog zur Anzeige einer Fehlermeldung mit der zugehörigen Ausnahme
	/// </summary>
	public class ErrorDialog : Form
	{
		/// <summary>
		/// Erzeugt den Dialog
		/// </summary>
		/// <param name="strText">Informationstext</param>
		/// <param name="ex">Ausnahme</param>
		public ErrorDialog(string strText, Exception ex)
		{
			TextBox txtText = new TextBox();
			txtText.Multiline = true;
			txtText.ReadOnly = true;
			txtText.ScrollBars = ScrollBars.Both;
			txtText.WordWrap = false;
			txtText.Dock = DockStyle.Fill;
			txtText.Text = (ex == null) ? strText : strText + "\r\n" + ex.ToString();

			Button btnOK = new Button();
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Dock = DockStyle.Bottom;

			this.Text = Application.ProductName;
			this.ClientSize = new Size(500, 300);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Controls.Add(txtText);
			this.Controls.Add(btnOK);
			this.AcceptButton = btnOK;
		}
	}
}
