using System.Drawing;
using System.Windows.Forms;

namespace ObdeRen
{
	public class classMouseOnControl
	{
		/// <summary>
		/// The mouse position in the coordinates that ctl's own Left and Top are given in: its
		/// parent's client area, or the screen for a form.
		/// </summary>
		public static Point MouseRelTo(Control ctl)
		{
			if (ctl.Parent == null) return Control.MousePosition;
			return ctl.Parent.PointToClient(Control.MousePosition);
		}
	}
}
