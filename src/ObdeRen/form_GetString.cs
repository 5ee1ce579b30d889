/*
 * A top-most window that asks for free text in a multiline box filling the window, with Ok and
 * Cancel label buttons placed inside the box's bottom-right corner. Every constructor funnels into
 * the four-argument Init. Both buttons copy the text into Text_Input, set DialogResult, raise the
 * completion callback and then dispose the form, so a callback can read the text and the result
 * before disposal.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ObdeRen
{
	public class form_GetString:Form
	{
		public static Font font { get { return _font; } set { _font = value; } }
		private static Font _font = new Font("sans-serif", 10);
		public TextBox txt = new TextBox();
		classLabelButton lbtnOk = new classLabelButton();
		classLabelButton lbtnCancel = new classLabelButton();

		bool bolQuitAfterEnter = false;
		bool bolActivated = false;
		public form_GetString(string strHeading, string strDefaultText,
			Font fnt, EventHandler EventCompleted)
		{
			Init(strHeading, strDefaultText, fnt, EventCompleted);


		}
		public form_GetString(string strHeading, Font fnt, EventHandler EventCompleted)
		{
			Init(strHeading, "", fnt, EventCompleted);
		}
		public form_GetString(string strHeading, Font fnt)
		{
			Init(strHeading, fnt);
		}
		public form_GetString( EventHandler EventCompleted)
		{
			// This constructor uses the static font shared by all instances.
			Init("get String", "", font, EventCompleted);
		}
		void Init(string strHeading, Font fnt)
		{
			Init(strHeading, "", fnt, null);
		}
		void Init(string strHeading, string strDefault, Font fnt, EventHandler EventCompleted)
		{
			this.TopMost = true;
			this.Text = strHeading;
			this.Controls.Add(txt);
			txt.Font = fnt;
			txt.Dock = DockStyle.Fill;
			txt.Multiline = true;
			txt.KeyDown += Txt_KeyDown;
			txt.Text = strDefault;
			_Event_Completed = EventCompleted;

			// The buttons are children of the text box rather than the form, so their positions
			// are relative to the text box.
			txt.Controls.Add(lbtnOk);
			lbtnOk.Text = "Ok";
			lbtnOk.AutoSize = true;
			lbtnOk.BringToFront();
			lbtnOk.Click += LbtnOk_Click;

			txt.Controls.Add(lbtnCancel);
			lbtnCancel.Text = "Cancel";
			lbtnCancel.AutoSize = true;
			lbtnCancel.BringToFront();
			lbtnCancel.Click += LbtnCancel_Click;

			this.SizeChanged += Form_GetString_SizeChanged;
			this.Activated += Form_GetString_Activated;

		}


		public bool QuitAfterEnter { get { return bolQuitAfterEnter; } set { bolQuitAfterEnter = value; } }
		private void Txt_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode) {
				case Keys.Return:
					// Enter submits only when QuitAfterEnter is true, and the key press is not
					// suppressed.
					if (bolQuitAfterEnter)
						LbtnOk_Click(lbtnOk, new EventArgs());
					break;
			}
		}

		private void Form_GetString_Activated(object sender, EventArgs e)
		{
			if (bolActivated) return;
			bolActivated = true;
			placeObjects();
		}

		private void Form_GetString_SizeChanged(object sender, EventArgs e)
		{
			placeObjects();
		}
		void placeObjects()
		{
			int pad = 3;
			// Both buttons sit 3 pixels in from the text box's bottom-right corner, with Cancel to
			// the left of Ok; this runs again on every resize, while Activated covers the first
			// showing.
			lbtnOk.Location= new Point(txt.Width-lbtnOk.Width -pad,txt.Height-lbtnOk.Height -pad);
			lbtnCancel.Location = new Point(lbtnOk.Left - lbtnCancel.Width-pad, lbtnOk.Top);
		}

		private void LbtnOk_Click(object sender, EventArgs e)
		{
			strText_Input = txt.Text;
			this.DialogResult = DialogResult.OK;
			if (_Event_Completed != null)
				_Event_Completed(this, new EventArgs());
			this.Dispose();
		}

		private void LbtnCancel_Click(object sender, EventArgs e)
		{
			// Cancel also captures the text, so Text_Input holds whatever was typed even when
			// DialogResult is Cancel.
			strText_Input = txt.Text;
			this.DialogResult = DialogResult.Cancel;
			if (_Event_Completed != null)
				_Event_Completed(this, new EventArgs());
			this.Dispose();
		}
		EventHandler _Event_Completed = null;
		public string strText_Input = "";
		public string Text_Input { get { return strText_Input; } }
	}
}
