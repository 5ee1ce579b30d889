/*
 * Turns on visual styles and runs the matrix resistance calculator form until it closes.
 */
using System;
using System.Windows.Forms;
namespace Button_Matrix {
	static class Program {
		[STAThread]
		static void Main() {
			Application.EnableVisualStyles();
			Application.Run(new formButtonMatrixResistanceCalculator_2());
		}
	}
}
