/*
 * Collects a width and a height through two numeric up-down fields held by panelGetSize, each kept
 * within its own Min/Max range. formGetSize is a borderless dialog that lays the panel out on its
 * first Activated event. It copies the panel's size into its own Value only when Ok is clicked,
 * then closes with OK or Cancel. The panel shields its own ValueChanged handler while it pushes a
 * new Value into the fields, and lays its controls out again whenever its size changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObdeRen
{
	public class formGetSize : Form
	{
		panelGetSize pnlGetSize = null;
		classLabelButton lbtnOk = new classLabelButton();
		classLabelButton lbtnCancel =new classLabelButton();

		bool bolActivated = false;
		/// <summary>
		/// Holds the size captured by Ok; the Value getter reads this field rather than the panel,
		/// so it stays empty until Ok is clicked, even after the setter has been used.
		/// </summary>
		Size sz = new Size();
		public formGetSize(string strHeading)
		{
			pnlGetSize = new panelGetSize(strHeading, new Size(10, 10));
			this.Controls.Add(pnlGetSize);
			this.Controls.Add(lbtnOk);
			lbtnOk.Text = "Ok";
			lbtnOk.AutoSize = true;
			lbtnOk.Click += LbtnOk_Click;
			this.Controls.Add(lbtnCancel);
			lbtnCancel.Text = "Cancel";
			lbtnCancel.AutoSize = true;
			lbtnCancel.Click += LbtnCancel_Click;
			FormBorderStyle = FormBorderStyle.None;
			Activated += FormGetSize_Activated;
		}

		private void FormGetSize_Activated(object sender, EventArgs e)
		{
			if (bolActivated) return;
			bolActivated = true;
			placeObjects();
		}
		void placeObjects()
		{
			pnlGetSize.Location = new Point(4,4);
			// Setting Size raises the panel's SizeChanged, and that layout resets the panel's
			// Height to the bottom of its height field, so only the 120 width survives.
			pnlGetSize.Size = new Size(120,80);
			lbtnOk.Location = new Point(pnlGetSize.Right,pnlGetSize.Bottom);
			lbtnCancel.Location = new Point(lbtnOk.Left - lbtnCancel.Width, lbtnOk.Top);
			// The form adds a right and bottom margin equal to the panel's 4-pixel left offset.
			this.Width = lbtnOk.Right + pnlGetSize.Left;
			this.Height = lbtnOk.Bottom + pnlGetSize.Left;
		}

		private void LbtnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void LbtnOk_Click(object sender, EventArgs e)
		{
			sz = pnlGetSize.Value;
			DialogResult=DialogResult.OK;
			Close();

		}
		public Size Value
		{
			get { return sz; }
			set { pnlGetSize.Value = value; }
		}
		public int Min_Width { get { return pnlGetSize.Min_Width; } set { pnlGetSize.Min_Width = value; } }
		public int Max_Width { get { return pnlGetSize.Max_Width;  } set { pnlGetSize.Max_Width = value; } }
		public int Min_Height { get { return pnlGetSize.Min_Height; } set { pnlGetSize.Min_Height = value; } }
		public int Max_Height { get { return pnlGetSize.Max_Height; } set { pnlGetSize.Max_Height = value; } }
	}
	public class panelGetSize : Panel
	{
		Size _sz = new Size();
		public Size Value {
			get { return _sz; }
			set {
				// Only a different size is applied; bolIgnoreChanges is set around the field
				// updates so that nud_ValueChanged does not clamp and reassign Value while it is
				// being set.
				if (_sz.Width != value.Width || _sz.Height != value.Height){
					_sz = value;
					bolIgnoreChanges = true;
					nudWidth.Value = _sz.Width;
					nudHeight.Value = _sz.Height;
					bolIgnoreChanges = false;
				}
			}
		}
		MyNumericUpDown nudWidth = new MyNumericUpDown();
		MyNumericUpDown nudHeight = new MyNumericUpDown();
		Label lblWidth = new Label();
		Label lblHeight = new Label();
		Label lblHeading = new Label();
		public Font fnt
		{
			get { return nudWidth.Font; }
			set { lblHeight.Font = lblWidth.Font = lblHeading.Font = nudWidth.Font= nudHeight.Font = value; }
		}
		
		int intTextBoxWidth = 50;
		public int TxtBoxWidth
		{
			get { return intTextBoxWidth; }
				set
			{
				intTextBoxWidth = value;
				placeObjects();
			}
		}
		public EventHandler _eventCompleted = null;
		bool bolIgnoreChanges = false;
		bool bolQuitOnEnter = true;

		int intMin_Width = 0;
		int intMax_Width = 100;
		int intMin_Height = 0;
		int intMax_Height = 100;
		public panelGetSize(string strText, Size _Value)
		{
			Value = _Value;
			this.Controls.Add(lblHeading);
			lblHeading.Text = strText;
			lblHeading.AutoSize = true;
			this.Controls.Add(lblWidth);
			lblWidth.Text = "Width";
			lblWidth.AutoSize = true;

			this.Controls.Add(nudWidth);
			nudWidth.Text = Value.Width.ToString();
			nudWidth.ValueChanged += nud_ValueChanged;
			// The Tag tells the shared ValueChanged handler which coordinate a field edits.
			nudWidth.Tag = enuCoordinate.Width;

			this.Controls.Add(lblHeight);
			lblHeight.Text = "Height";
			lblHeight.AutoSize = true;
			this.Controls.Add(nudHeight);
			nudHeight.Text = Value.Height.ToString();
			nudHeight.ValueChanged += nud_ValueChanged;
			nudHeight.Tag = enuCoordinate.Height;
			this.SizeChanged += PanelGetSize_SizeChanged;
		}

		private void nud_ValueChanged(object sender, EventArgs e)
		{
			if (bolIgnoreChanges) return;
			MyNumericUpDown nud = (MyNumericUpDown)sender;
			enuCoordinate coordinate = (enuCoordinate)nud.Tag;
			switch (coordinate) {
				case enuCoordinate.Height:
					// A field outside its range is set back to the nearest bound before the size
					// is rebuilt from both fields; with Max_Height 100, typing 130 stores a height
					// of 100.
					if (nud.Value < Min_Height) nud.Value = Min_Height;else if (nud.Value > Max_Height) nud.Value=Max_Height;
					Value = new Size((int)nudWidth.Value, (int)nud.Value); break;
				case enuCoordinate.Width:
					if (nud.Value < Min_Width) nud.Value = Min_Width;else if (nud.Value > Max_Width) nud.Value=Max_Width;
					Value = new Size((int)nud.Value, (int)nudHeight.Value); break;
			}
		}

		private void PanelGetSize_SizeChanged(object sender, EventArgs e)
		{
			placeObjects();
		}
		void placeObjects()
		{
			lblHeading.Location = new Point();
			lblWidth.Location = new Point(lblHeading.Left, lblHeading.Text.Length > 0 ? lblHeading.Bottom : 0);
			nudWidth.Width = nudHeight.Width = intTextBoxWidth;
			// The up-down fields are right-aligned against the panel's width, with their labels at
			// the left, and the panel's height is set to end at the height field.
			nudWidth.Location = new Point(Width - nudWidth.Width, lblWidth.Top);
			lblHeight.Location = new Point(lblWidth.Left, nudWidth.Bottom);
			nudHeight.Location = new Point(Width - nudHeight.Width, lblHeight.Top);
			Height = nudHeight.Bottom;

		}
		public bool QuitOnEnter { get { return bolQuitOnEnter; } set { bolQuitOnEnter = value; } }
		private void Txt_KeyDown(object sender, KeyEventArgs e)
		{
			textBox_NumericInput_Integer txt = (textBox_NumericInput_Integer)sender;
			enuCoordinate coordinate = (enuCoordinate)txt.Tag;
			switch (e.KeyCode) {
				case Keys.Return:
					e.SuppressKeyPress = true;
					if (_eventCompleted != null) _eventCompleted(this, new EventArgs());
					if (QuitOnEnter) {
					}
					break;
				case Keys.Escape:
					break;
			}
		}
		/// <summary>
		/// Each bound setter keeps the minimum strictly below the maximum by moving the other
		/// bound. With a range of 0..100, setting Min_Width to 150 sets Max_Width to 151, and
		/// setting Max_Width to -3 instead sets Min_Width to -4. The other setter's own check then
		/// passes, so the calls do not loop.
		/// </summary>
		public int Min_Width { get { return intMin_Width; }set { intMin_Width = value;if (!(intMin_Width < intMax_Width)) Max_Width = intMin_Width + 1; } }
		public int Max_Width { get { return intMax_Width; } set { intMax_Width = value; if (!(intMax_Width > intMin_Width)) Min_Width = intMax_Width - 1; } }
		public int Min_Height { get { return intMin_Height; } set { intMin_Height = value; if (!(intMin_Height < intMax_Height)) Max_Height = intMin_Height + 1; } }
		public int Max_Height { get { return intMax_Height; } set { intMax_Height = value; if (!(intMax_Height > intMin_Height)) Min_Height = intMax_Height - 1; } }
		enum enuCoordinate { Width, Height }
	}

}
