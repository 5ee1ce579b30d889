/*
 * The same text prompt as form_GetString, except that the input box is a textBox_AlphaNumeric
 * whose accepted characters are exposed through CharAllowed. The four-argument Init builds the
 * form for every constructor, and the Ok and Cancel buttons live inside the text box. Both buttons
 * store the text in Text_Input, set DialogResult, raise the completion callback and dispose the
 * form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ObdeRen
{
	public class form_GetString_AlphaNumeric : Form
	{
		public static Font font { get { return _font; } set { _font = value; } }
		private static Font _font = new Font("sans-serif", 10);
		/// <summary>
		/// Returns a new string of letters, digits, underscore and space on each read; the form
		/// itself never assigns it, so callers pass it to CharAllowed when they want it.
		/// </summary>
		public string CharAllowed_default
		{
			get
			{
				return "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_ ";
			}
		}
		/// <summary>
		/// Reads and writes the text box's own setting; the form keeps no copy.
		/// </summary>
		public string CharAllowed {
			get { return txt.CharAllowed; }
			set { txt.CharAllowed = value; }
		}
		textBox_AlphaNumeric txt = new textBox_AlphaNumeric();
		classLabelButton lbtnOk = new classLabelButton();
		classLabelButton lbtnCancel = new classLabelButton();
		bool bolQuitAfterEnter = false;
		bool bolActivated = false;
		public form_GetString_AlphaNumeric(string strHeading, string strDefaultText,
			Font fnt, EventHandler EventCompleted)
		{
			Init(strHeading, strDefaultText, fnt, EventCompleted);


		}
		public form_GetString_AlphaNumeric(string strHeading, Font fnt, EventHandler EventCompleted)
		{
			Init(strHeading, "", fnt, EventCompleted);
		}
		public form_GetString_AlphaNumeric(string strHeading, Font fnt)
		{
			Init(strHeading, fnt);
		}
		public form_GetString_AlphaNumeric( EventHandler EventCompleted)
		{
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

			// Adding the buttons to the text box makes their locations relative to it, which
			// placeObjects relies on.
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
					// Enter reuses the Ok handler, so keyboard and button submission behave the
					// same way.
					if (bolQuitAfterEnter)
						LbtnOk_Click(lbtnOk, new EventArgs());
					break;
			}
		}

		private void Form_GetString_Activated(object sender, EventArgs e)
		{
			// Layout runs once, on the first activation; later resizes go through SizeChanged.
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
			// With a 300x100 text box and a 30x20 Ok button, Ok lands at (267, 77), and Cancel
			// ends 3 pixels to the left of it.
			lbtnOk.Location = new Point(txt.Width - lbtnOk.Width - pad, txt.Height - lbtnOk.Height - pad);
			lbtnCancel.Location = new Point(lbtnOk.Left - lbtnCancel.Width - pad, lbtnOk.Top);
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
			// Cancel keeps the typed text too, so callers must check DialogResult rather than
			// Text_Input.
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
