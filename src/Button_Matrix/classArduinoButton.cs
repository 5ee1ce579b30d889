using System.Drawing;
namespace Button_Matrix {
	/// <summary>
	/// One key of the matrix for the Arduino code: its voltage at the analog pin and its
	/// (column, row) index.
	/// </summary>
	public class classArduinoButton {
		public double Voltage;
		public Point ptIndex;
		public classArduinoButton(double Voltage,Point ptIndex) {
			this.Voltage=Voltage;
			this.ptIndex=ptIndex;
		}
	}
}
