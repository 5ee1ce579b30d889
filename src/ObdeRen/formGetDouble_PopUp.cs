/*
 * Shows a borderless black popup near the mouse pointer that asks for one double, kept between
 * Factor_Min and Factor_Max. Layout runs once, on the first Activated event, which also focuses
 * the input and selects its text. Enter or the Ok button stores the parsed input through the
 * clamping Factor setter and closes with DialogResult.OK. Escape, Cancel or, when QuitMouseLeave
 * is on, the pointer leaving the form close with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ObdeRen
{
	public class formGetDouble_PopUp:Form
	{
		double dblFactor=1;
		public double Factor { get { return dblFactor; }
			set
			{
				dblFactor = value;
				// An out-of-range value is replaced by assigning Factor again, so the setter runs
				// once more with the bound; with Min 0 and Max 10, setting 12 stores 12, recurses
				// with 10, and the text shows 10.
				if (Factor < Factor_Min) Factor = Factor_Min;
				if (Factor > Factor_Max) Factor = Factor_Max;
				txtFactor.Text = dblFactor.ToString();
			}
		}
		double dblFactor_Max = double.MaxValue;
		public double Factor_Max
		{
			get { return dblFactor_Max; }
			// A new maximum that is not above Factor_Min is ignored without notice, which keeps
			// Min below Max; with Min 0, setting -5 leaves the maximum unchanged. The current
			// Factor is not clamped again here.
			set { if (value > Factor_Min) dblFactor_Max = value; }
		}
		double dblFactor_Min = double.MinValue;
		Label lblHeading = new Label();
		textBox_NumericInput_Double txtFactor = new textBox_NumericInput_Double();
		classLabelButton lbtnOk = new classLabelButton();
		classLabelButton lbtnCancel = new classLabelButton();

		public double Factor_Min
		{
			get { return dblFactor_Min; }
			set { if (value < Factor_Max) dblFactor_Min = value; }
		}
		bool bolQuitMouseLeave = true;
		bool bolActivated = false;
		public formGetDouble_PopUp(string strHeading)
		{
			this.FormBorderStyle = FormBorderStyle.None;

			this.BackColor = Color.Black;
			this.ForeColor = Color.Yellow;
			this.Controls.Add(lblHeading);
			lblHeading.Text = strHeading;
			lblHeading.AutoSize = true;
			this.Controls.Add(txtFactor);
			txtFactor.KeyDown += TxtFactor_KeyDown;
			this.Controls.Add(lbtnOk);
			lbtnOk.AutoSize = true;
			lbtnOk.Text = "Ok";
			lbtnOk.Click += LbtnOk_Click;
			this.Controls.Add(lbtnCancel);
			lbtnCancel.AutoSize = true;
			lbtnCancel.Text = "Cancel";
			lbtnCancel.Click += LbtnCancel_Click;
			this.MouseLeave += FormGetDouble_PopUp_MouseLeave;
			this.Activated += FormGetDouble_PopUp_Activated;
		}

		public bool QuitMouseLeave { get { return bolQuitMouseLeave; } set { bolQuitMouseLeave = value; } }
		private void FormGetDouble_PopUp_MouseLeave(object sender, EventArgs e)
		{
			if (!bolQuitMouseLeave) return;
			Point pt = classMouseOnControl.MouseRelTo(this);
			// MouseLeave also fires when the pointer moves onto a child control, so the popup
			// quits only when the point lies outside the form's Left/Top/Right/Bottom bounds.
			if (pt.X >= this.Left && pt.Y >= this.Top && pt.X <= this.Right &&  pt.Y <= this.Bottom) return;
			Quit();
		}

		private void FormGetDouble_PopUp_Activated(object sender, EventArgs e)
		{
			if (bolActivated) return;
			bolActivated = true;
			placeObjects();
			txtFactor.Focus();
			txtFactor.Select(0, txtFactor.Text.Length);
		}

		void placeObjects()
		{
			int pad = 3;
			lblHeading.Location = new Point(pad, pad);
			txtFactor.Width = 50;
			txtFactor.Text = Factor.ToString();
			txtFactor.Location = new Point(lblHeading.Right, lblHeading.Top);
			lbtnOk.Location = new Point(txtFactor.Right-lbtnOk.Width, txtFactor.Bottom);
			lbtnCancel.Location = new Point(lbtnOk.Left - lbtnCancel.Width, lbtnOk.Top);
			this.Size = new Size(lbtnOk.Right + pad, lbtnOk.Bottom + pad);

			// The popup's top-left corner sits 10 pixels up and left of the pointer and is then
			// pulled back onto the primary screen; on a 1920-wide screen, a 120-wide popup with
			// the pointer at X 1900 starts at 1890 and is moved to 1800.
			Point pt = new Point(System.Windows.Forms.Control.MousePosition.X-10, System.Windows.Forms.Control.MousePosition.Y-10);
			if (pt.X < 0) pt.X = 0;
			if (pt.Y < 0) pt.Y = 0;
			if (pt.X + this.Width > Screen.PrimaryScreen.Bounds.Width) pt.X = Screen.PrimaryScreen.Bounds.Width - this.Width;
			if (pt.Y + this.Height > Screen.PrimaryScreen.Bounds.Height) pt.Y = Screen.PrimaryScreen.Bounds.Height - this.Height;
			this.Location = pt;
		}

		private void LbtnCancel_Click(object sender, EventArgs e)
		{
			Quit();
		}

		private void LbtnOk_Click(object sender, EventArgs e)
		{
			Ok();
		}

		private void TxtFactor_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode) {
				case Keys.Escape: Quit(); break;
				case Keys.Return: Ok(); break;
			}
		}
		void Quit()
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		void Ok()
		{
			// Assigning through Factor rather than dblFactor applies the Min/Max clamp to typed
			// input.
			Factor=txtFactor.Value;
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
