using System.Windows.Forms;

namespace ObdeRen
{
	/// <summary>
	/// TextBox for a whole number; Value is read from and written to the text, and text that is
	/// no whole number leaves the last Value.
	/// </summary>
	public class textBox_NumericInput_Integer : TextBox
	{
		int intValue = 0;
		public int Value
		{
			get
			{
				int intTyped;
				if (int.TryParse(Text, out intTyped)) intValue = intTyped;
				return intValue;
			}
			set
			{
				intValue = value;
				Text = intValue.ToString();
			}
		}
	}
}
