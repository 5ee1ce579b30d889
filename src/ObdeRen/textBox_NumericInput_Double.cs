using System;
using System.Windows.Forms;

namespace ObdeRen
{
	/// <summary>
	/// TextBox for a decimal number. Value follows the typed text and is kept within Min..Max;
	/// _eventValueChanged is raised whenever Value changes, typed or set.
	/// </summary>
	public class textBox_NumericInput_Double : TextBox
	{
		double dblValue = 0;
		double dblMin = double.MinValue;
		double dblMax = double.MaxValue;
		public EventHandler _eventValueChanged = null;
		bool bolIgnoreChanges = false;
		public double Min { get { return dblMin; } set { dblMin = value; Value = Value; } }
		public double Max { get { return dblMax; } set { dblMax = value; Value = Value; } }
		public double Value
		{
			get { return dblValue; }
			set
			{
				bolIgnoreChanges = true;
				Text = Value_Set(value).ToString();
				bolIgnoreChanges = false;
			}
		}
		public textBox_NumericInput_Double()
		{
			Text = dblValue.ToString();
			TextChanged += TextBox_NumericInput_Double_TextChanged;
		}

		/// <summary>
		/// Typed text is read as it stands; only the Value is clamped, so the text is not rewritten
		/// while it is being typed.
		/// </summary>
		private void TextBox_NumericInput_Double_TextChanged(object sender, EventArgs e)
		{
			double dbl;
			if (!bolIgnoreChanges && double.TryParse(Text, out dbl)) Value_Set(dbl);
		}
		double Value_Set(double dbl)
		{
			if (dbl < Min) dbl = Min;
			if (dbl > Max) dbl = Max;
			if (dbl != dblValue) {
				dblValue = dbl;
				if (_eventValueChanged != null) _eventValueChanged(this, new EventArgs());
			}
			return dblValue;
		}
	}
}
