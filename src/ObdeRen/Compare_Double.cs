using System.Collections.Generic;

namespace ObdeRen
{
	/// <summary>
	/// Orders doubles from least to greatest.
	/// </summary>
	public class Compare_Double : IComparer<double>
	{
		public int Compare(double x, double y)
		{
			return x.CompareTo(y);
		}
	}
}
