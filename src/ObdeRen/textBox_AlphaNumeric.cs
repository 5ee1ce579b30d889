using System.Windows.Forms;

namespace ObdeRen
{
	/// <summary>
	/// TextBox that takes only the characters in CharAllowed; editing keys such as Backspace
	/// still work.
	/// </summary>
	public class textBox_AlphaNumeric : TextBox
	{
		string strCharAllowed = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_ ";
		public string CharAllowed { get { return strCharAllowed; } set { strCharAllowed = value; } }
		public textBox_AlphaNumeric()
		{
			KeyPress += TextBox_AlphaNumeric_KeyPress;
		}

		private void TextBox_AlphaNumeric_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!char.IsControl(e.KeyChar) && CharAllowed.IndexOf(e.KeyChar) < 0) e.Handled = true;
		}
	}
}
