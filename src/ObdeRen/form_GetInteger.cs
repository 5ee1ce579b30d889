/*
 * A small top-most window that edits one integer in a text box filling the window, exposing Value,
 * a value-changed callback and a completion callback that Enter raises.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObdeRen
{
	public class form_GetInteger : Form
	{
		int intValue = 0;
		public int Value
		{
			get { return intValue; }
			set
			{
				// Each assignment pushes the number into the text box and then notifies
				// _event_ValueChanged; the constructor's assignment runs while that callback is
				// still null.
				intValue = txt.Value = value;
				if (_event_ValueChanged != null) _event_ValueChanged(this, new EventArgs());
			}
		}
		public EventHandler _event_ValueChanged = null;
		textBox_NumericInput_Integer txt = new textBox_NumericInput_Integer();
		 public EventHandler _eventCompleted=null;
		
		 bool bolQuitOnEnter = true;
		public form_GetInteger(string strText,int _Value)
		{
			this.Text = strText;
			Value = _Value;
			this.Controls.Add(txt);
			txt.Text = Value.ToString();
			txt.MouseWheel += Txt_MouseWheel;
			txt.KeyDown += Txt_KeyDown;
			txt.Multiline = true;
			txt.Dock = DockStyle.Fill;
			Size sz = TextRenderer.MeasureText(strText, this.Font);
			this.Size=new Size(sz.Width + 250, sz.Height + 120);
			this.TopMost = true;
		}

		public bool QuitOnEnter { get { return bolQuitOnEnter; } set { bolQuitOnEnter = value; } }
		private void Txt_KeyDown(object sender, KeyEventArgs e)
		{
			// Every key press first copies the text box's current number into Value, so Enter and
			// Escape see the latest value.
			Value = txt.Value;
			switch (e.KeyCode)
			{
				case Keys.Return:
					if (_eventCompleted != null)
						_eventCompleted(this, new EventArgs());
					if (QuitOnEnter)
					{
						DialogResult = DialogResult.OK;
						Dispose();
					}
					break;
				case Keys.Escape:
					DialogResult = DialogResult.Cancel;
					Dispose();
					break;
			}
		}

		private void Txt_MouseWheel(object sender, MouseEventArgs e)
		{
			// One wheel event changes the value by exactly one, whatever the size of Delta.
			Value = txt.Value + ((e.Delta>0)?1:-1);
		}
	}
}
