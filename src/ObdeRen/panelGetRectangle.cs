/*
 * Places a panelGetPoint and a panelGetSize side by side under a heading to edit a Rectangle,
 * taking its location from the first and its size from the second. Layout runs again on
 * construction, on heading text changes and on resize.
 */
using System;
using System.Drawing;

using System.Windows.Forms;

namespace ObdeRen
{
	public class panelGetRectangle : Panel
	{
		public string Heading
		{
			get
			{
				return lblHeading.Text;
			}
			set { lblHeading.Text = value; }
		}
		public Rectangle rec
		{
			get
			{
				// Builds a new Rectangle from both panels on each read; the setter writes the size
				// first, then the location.
				return new Rectangle(pnlGetPoint.Value, pnlGetSize.Value);
			}
			set {
				pnlGetSize.Value = value.Size;
				pnlGetPoint.Value = value.Location;
			}
		}
		public EventHandler eventValueChanged
		{
			get { return pnlGetPoint.event_ValueChanged; }
			set { }
		}
		Label lblHeading = new Label();
		panelGetPoint pnlGetPoint = new panelGetPoint("",new Point());
		panelGetSize pnlGetSize = new panelGetSize("",new Size());
		int intTxtBoxWidth = 40;
		public panelGetRectangle(string strHeading)
		{
			this.Controls.Add(lblHeading);
			lblHeading.Text = strHeading;
			lblHeading.AutoSize = true;
			lblHeading.TextChanged += LblHeading_TextChanged;

			this.Controls.Add(pnlGetPoint);
			this.Controls.Add(pnlGetSize);
			SizeChanged += PanelGetRectangle_SizeChanged;
			placeObjects();
		}

		private void LblHeading_TextChanged(object sender, EventArgs e)
		{
			placeObjects();
		}

		private void PanelGetRectangle_SizeChanged(object sender, EventArgs e)
		{
			placeObjects();
		}

		public int TxtBoxWidth { get { return intTxtBoxWidth; } set { intTxtBoxWidth = value; } }
		void placeObjects()
		{
			lblHeading.Location = new Point();
			// TxtBoxWidth is pushed into both panels only here, so changing it takes effect on the
			// next layout.
			pnlGetPoint.TxtBoxWidth = pnlGetSize.TxtBoxWidth = TxtBoxWidth;
			Size szx = TextRenderer.MeasureText("X", pnlGetPoint.fnt);
			Size szw = TextRenderer.MeasureText("Width", pnlGetSize.fnt);

			// The width left after both fields and the two label widths is split evenly. With
			// Width 300, fields 40 wide, "Width" 40 wide and "X" 12 wide, rem is 168, so the
			// panels get 136 and 164.
			int rem = Width - 2 * pnlGetPoint.TxtBoxWidth - szw.Width - szx.Width;
			pnlGetPoint.Width = szx.Width + pnlGetPoint.TxtBoxWidth + rem / 2;
			pnlGetSize.Width = szw.Width + pnlGetSize.TxtBoxWidth + rem / 2;
			pnlGetPoint.Location = new Point(lblHeading.Left, lblHeading.Text.Length > 0 ? lblHeading.Bottom : 0);
			pnlGetSize.Location = new Point(pnlGetPoint.Width, pnlGetPoint.Top);
			Height = pnlGetSize.Bottom+5;

		}
	}
}
