using System;
using System.Drawing;
using System.Windows.Forms;

namespace SPObjects
{
    /// <summary>
    /// A button drawn into the container: its bitmaps when it has them, the highlight while the
    /// mouse is over it, or else its Text in a box. A click calls MouseClick with the Button as
    /// sender; toggling is left to the caller.
    /// </summary>
    public class Button : classSPElement
    {
        public Bitmap bmpDull = null;
        public Bitmap bmpHighlight = null;
        public object Tag = null;
        public EventHandler MouseClick = null;
        private bool bolAutoSize = false;
        private bool bolCanBeToggled = false;
        private bool bolToggled = false;

        public Button(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.Button)
        {
        }

        /// <summary>
        /// The size follows the text while this is set.
        /// </summary>
        public bool AutoSize { get { return bolAutoSize; } set { bolAutoSize = value; AutoSize_Set(); } }
        public override string Text { get { return base.Text; } set { base.Text = value; AutoSize_Set(); } }
        public bool CanBeToggled { get { return bolCanBeToggled; } set { bolCanBeToggled = value; } }
        public bool Toggled { get { return bolToggled; } }

        public void Toggle()
        {
            if (!bolCanBeToggled) return;
            bolToggled = !bolToggled;
            Changed();
        }

        public void Toggle_Off()
        {
            bolToggled = false;
            Changed();
        }

        private void AutoSize_Set()
        {
            if (bolAutoSize) Size = TextRenderer.MeasureText(Text, fnt) + new Size(6, 2);
        }

        internal override void Draw(Graphics g, bool bolMouseOver)
        {
            if (bmpDull != null) g.DrawImage((bolMouseOver && bmpHighlight != null) ? bmpHighlight : bmpDull, rec);
            else DrawBox(g, Text);
            // A toggled button is drawn pressed in.
            if (bolToggled) ControlPaint.DrawBorder3D(g, rec, Border3DStyle.Sunken);
        }

        internal override void Click()
        {
            if (MouseClick != null) MouseClick(this, new EventArgs());
        }
    }
}
