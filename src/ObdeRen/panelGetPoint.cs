/*
 * A panel that edits a point with two number boxes placed under a heading, and keeps the boxes,
 * the stored point and any listener in step. Setting Value writes both boxes while
 * bolIgnoreChanges is set, so their change handlers can't feed back, and then raises
 * event_ValueChanged. An edit in a box runs the other way: nud_ValueChanged builds a point from
 * both boxes and sets Value. placeObjects redoes the layout whenever the panel's size or the box
 * width changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObdeRen
{
	/// <summary>
	/// Panel with two number boxes for a location, X and Y; event_ValueChanged is raised when
	/// Value changes.
	/// </summary>
	public class panelGetPoint : Panel
	{
		Point _pt = new Point();
		public Point Value {
			get { return _pt; }
			set {
				// An equal point returns here, so the boxes aren't rewritten and no event fires.
				if (_pt == value) return;
				_pt = value;
				// Guards nud_ValueChanged while the boxes are set in code.
				bolIgnoreChanges = true;
				nudX.Value = _pt.X;
				nudY.Value = _pt.Y;
				bolIgnoreChanges = false;
				if (event_ValueChanged != null) event_ValueChanged(this, new EventArgs());
			}
		}
		public EventHandler event_ValueChanged = null;
		MyNumericUpDown nudX = new MyNumericUpDown();
		MyNumericUpDown nudY = new MyNumericUpDown();
		Label lblX = new Label();
		Label lblY = new Label();
		Label lblHeading = new Label();
		public Font fnt
		{
			get { return nudX.Font; }
			set { lblY.Font = lblX.Font = lblHeading.Font = nudX.Font = nudY.Font = value; }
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
		bool bolIgnoreChanges = false;
		public panelGetPoint(string strText, Point _Value)
		{
			// This runs before the box handlers are attached and before any listener can be set,
			// so it raises nothing. A point equal to the zero default returns early and leaves the
			// boxes untouched.
			Value = _Value;
			this.Controls.Add(lblHeading);
			lblHeading.Text = strText;
			lblHeading.AutoSize = true;
			this.Controls.Add(lblX);
			lblX.Text = "X";
			lblX.AutoSize = true;
			this.Controls.Add(nudX);
			nudX.ValueChanged += nud_ValueChanged;
			this.Controls.Add(lblY);
			lblY.Text = "Y";
			lblY.AutoSize = true;
			this.Controls.Add(nudY);
			nudY.ValueChanged += nud_ValueChanged;
			this.SizeChanged += PanelGetPoint_SizeChanged;
		}

		private void nud_ValueChanged(object sender, EventArgs e)
		{
			if (bolIgnoreChanges) return;
			// Both boxes are read, so an edit in one keeps the other coordinate. The int cast
			// truncates the decimal values toward zero.
			Value = new Point((int)nudX.Value, (int)nudY.Value);
		}

		private void PanelGetPoint_SizeChanged(object sender, EventArgs e)
		{
			placeObjects();
		}
		void placeObjects()
		{
			lblHeading.Location = new Point();
			lblX.Location = new Point(lblHeading.Left, lblHeading.Text.Length > 0 ? lblHeading.Bottom : 0);
			nudX.Width = nudY.Width = intTextBoxWidth;
			// The boxes are right-aligned to the panel's width, while the labels stay at the left
			// edge.
			nudX.Location = new Point(Width - nudX.Width, lblX.Top);
			lblY.Location = new Point(lblX.Left, nudX.Bottom);
			nudY.Location = new Point(Width - nudY.Width, lblY.Top);
			// The height follows the content, so any height a caller sets is replaced. The change
			// raises SizeChanged once more, and that second pass finds the same height.
			Height = nudY.Bottom;
		}
	}
}
