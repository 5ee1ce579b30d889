/*
 * Panel that paints its own group-box frame. On each paint it measures Text and draws the border
 * at half the text's height, leaving a gap in the top line where the text is drawn centred.
 * ResizeRedraw and the TextChanged handler make it repaint, and a mouse click on the panel goes on
 * to eventMouseClick with the panel as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObdeRen
{
	/// <summary>
	/// Panel drawn as a group box; eventMouseClick is raised when the box itself is clicked.
	/// </summary>
	public class groupBox : Panel
	{
		/// <summary>
		/// Top_Center: a border with the Text centred on its top line.
		/// </summary>
		public enum enuDrawBorder { Top_Center }
		enuDrawBorder eDrawBorder = enuDrawBorder.Top_Center;
		public enuDrawBorder DrawBorderStyle { get { return eDrawBorder; } set { eDrawBorder = value; Invalidate(); } }
		public MouseEventHandler eventMouseClick = null;
		public groupBox()
		{
			ResizeRedraw = true;
			Paint += GroupBox_Paint;
			TextChanged += GroupBox_TextChanged;
			MouseClick += GroupBox_MouseClick;
		}

		private void GroupBox_MouseClick(object sender, MouseEventArgs e)
		{
			if (eventMouseClick != null) eventMouseClick(this, e);
		}

		private void GroupBox_TextChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void GroupBox_Paint(object sender, PaintEventArgs e)
		{
			Size szText = TextRenderer.MeasureText(Text, Font);
			int intTop = szText.Height / 2;
			// For example, with text 40 by 14 and Width 100, the top line sits at y 7, and its two
			// pieces run over x 0..30 and 70..99.
			int intTextLeft = (Width - szText.Width) / 2;
			using (Pen p = new Pen(ForeColor)) {
				e.Graphics.DrawLine(p, 0, intTop, intTextLeft, intTop);
				e.Graphics.DrawLine(p, intTextLeft + szText.Width, intTop, Width - 1, intTop);
				e.Graphics.DrawLine(p, 0, intTop, 0, Height - 1);
				e.Graphics.DrawLine(p, Width - 1, intTop, Width - 1, Height - 1);
				e.Graphics.DrawLine(p, 0, Height - 1, Width - 1, Height - 1);
			}
			TextRenderer.DrawText(e.Graphics, Text, Font, new Point(intTextLeft, 0), ForeColor);
		}
	}
}
