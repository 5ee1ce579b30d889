using System.Windows.Forms;

namespace ObdeRen
{
	/// <summary>
	/// NumericUpDown for whole numbers that takes any int; the panels that use it keep their own
	/// limits.
	/// </summary>
	public class MyNumericUpDown : NumericUpDown
	{
		public MyNumericUpDown()
		{
			Minimum = int.MinValue;
			Maximum = int.MaxValue;
		}
	}
}
