/*
 * Holds a width and a height for an element in a sweep-and-prune container, clamped to a minimum
 * and a maximum on each axis, drawn as a text box and edited through a modal size dialog. Every
 * path goes through Value. Changing a limit assigns Value to itself, which clamps the stored size
 * again. A real change calls the base Changed and then raises ValueChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObdeRen;

namespace SPObjects
{
    /// <summary>
    /// A size drawn as its Text and "W x H". A click opens ObdeRen's size dialog, and its Ok sets
    /// Value, which stays within the limits.
    /// </summary>
    public class getSize : classSPElement
    {
        private Size szValue = new Size();
        private int intWidth_Min = 0;
        private int intWidth_Max = int.MaxValue;
        private int intHeight_Min = 0;
        private int intHeight_Max = int.MaxValue;
        public event EventHandler ValueChanged;

        public getSize(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.getSize)
        {
        }

        /// <summary>
        /// The self-assignment clamps the stored size again against the new limit. If a Min lies
        /// above its Max, the Max wins because Math.Min is applied last.
        /// </summary>
        public int Width_Min { get { return intWidth_Min; } set { intWidth_Min = value; Value = Value; } }
        public int Width_Max { get { return intWidth_Max; } set { intWidth_Max = value; Value = Value; } }
        public int Height_Min { get { return intHeight_Min; } set { intHeight_Min = value; Value = Value; } }
        public int Height_Max { get { return intHeight_Max; } set { intHeight_Max = value; Value = Value; } }

        /// <summary>
        /// Kept within the limits; ValueChanged is raised when it changes.
        /// </summary>
        public Size Value
        {
            get { return szValue; }
            set
            {
                // For example, with limits 2..16 on both axes an input of 40 x 0 becomes 16 x 2.
                Size sz = new Size(Math.Min(Math.Max(value.Width, intWidth_Min), intWidth_Max), Math.Min(Math.Max(value.Height, intHeight_Min), intHeight_Max));
                // The comparison comes after clamping, so an out-of-range input that clamps to the
                // current size raises nothing.
                if (sz == szValue) return;
                szValue = sz;
                Changed();
                if (ValueChanged != null) ValueChanged(this, new EventArgs());
            }
        }

        internal override void Draw(Graphics g, bool bolMouseOver)
        {
            DrawBox(g, Text + "\n" + szValue.Width.ToString() + " x " + szValue.Height.ToString());
        }

        internal override void Click()
        {
            formGetSize frm = new formGetSize(Text);
            frm.Min_Width = Width_Min;
            frm.Max_Width = Width_Max;
            frm.Min_Height = Height_Min;
            frm.Max_Height = Height_Max;
            frm.Value = Value;
            // Cancel leaves Value unchanged. An accepted size is clamped again by the setter.
            if (frm.ShowDialog() == DialogResult.OK) Value = frm.Value;
        }
    }
}
