using System;
using System.Drawing;
using System.Windows.Forms;
using ObdeRen;

namespace SPObjects
{
    /// <summary>
    /// A value drawn as its Heading (or Text, once set) and Value. A click opens ObdeRen's value
    /// pop-up, and its Ok sets Value, which stays within Min..Max.
    /// </summary>
    public class numericUpDown : classSPElement
    {
        private double dblValue = 0;
        private double dblMin = double.MinValue;
        private double dblMax = double.MaxValue;
        private string strHeading = "";
        public EventHandler ValueChanged = null;

        public numericUpDown(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.numericUpDown)
        {
        }

        public string Heading { get { return strHeading; } set { strHeading = value; Changed(); } }
        public double Min { get { return dblMin; } set { dblMin = value; Value = Value; } }
        public double Max { get { return dblMax; } set { dblMax = value; Value = Value; } }

        /// <summary>
        /// Kept within Min..Max; ValueChanged is raised when it changes.
        /// </summary>
        public double Value
        {
            get { return dblValue; }
            set
            {
                double dbl = Math.Min(Math.Max(value, dblMin), dblMax);
                if (dbl == dblValue) return;
                dblValue = dbl;
                Changed();
                if (ValueChanged != null) ValueChanged(this, new EventArgs());
            }
        }

        internal override void Draw(Graphics g, bool bolMouseOver)
        {
            DrawBox(g, ((Text.Length > 0) ? Text : Heading) + ": " + dblValue.ToString());
        }

        internal override void Click()
        {
            formGetDouble_PopUp frm = new formGetDouble_PopUp(Heading);
            frm.Factor_Max = Max;
            frm.Factor_Min = Min;
            frm.Factor = Value;
            if (frm.ShowDialog() == DialogResult.OK) Value = frm.Factor;
        }
    }
}
