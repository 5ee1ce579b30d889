using System.Windows.Forms;

namespace ObdeRen
{
	/// <summary>
	/// Label drawn as a flat button; its Click works as a button's.
	/// </summary>
	public class classLabelButton : Label
	{
		public classLabelButton()
		{
			BorderStyle = BorderStyle.FixedSingle;
		}
	}
}
