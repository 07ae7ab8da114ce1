/*
 * A fixed dialog of three centred public labels whose text the caller fills in; a click on any
 * label or on the window itself closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace calc
{
	/// <summary>
	/// О программе: название и версия, авторские права, режим работы.
	/// Закрывается нажатием на окно.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Label label1;
		public System.Windows.Forms.Label label2;
		public System.Windows.Forms.Label label3;

		public AboutForm()
		{
			InitializeComponent();
		}

		private void AboutForm_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Size = new System.Drawing.Size(224, 36);
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label1.Click += new System.EventHandler(this.AboutForm_Click);
			this.label2.Location = new System.Drawing.Point(8, 56);
			this.label2.Size = new System.Drawing.Size(224, 36);
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label2.Click += new System.EventHandler(this.AboutForm_Click);
			this.label3.Location = new System.Drawing.Point(8, 96);
			this.label3.Size = new System.Drawing.Size(224, 36);
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label3.Click += new System.EventHandler(this.AboutForm_Click);
			this.ClientSize = new System.Drawing.Size(240, 150);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Click += new System.EventHandler(this.AboutForm_Click);
		}
	}
}
