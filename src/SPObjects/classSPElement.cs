/*
 * Base for every element drawn into an SPContainer. The constructor creates the element's
 * sweep-and-prune entry and adds it to the container, so an element is registered as soon as it
 * exists. Geometry setters change recElement and call SPContainer.Moved, so the list is sorted
 * again before the next hit test. Text and colour setters call Changed to render again. Subclasses
 * supply Draw, which the container calls during its render with whether the mouse is over the
 * element, and Click, which it calls for a click inside rec.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SPObjects
{
    /// <summary>
    /// What every element drawn by an SPContainer shares: its rectangle, text and colours, and its
    /// entry in the container.
    /// </summary>
    public abstract class classSPElement
    {
        /// <summary>
        /// Static, so one font is shared by all elements; DrawBox draws with it, and Button's
        /// AutoSize measures with it.
        /// </summary>
        protected static Font fnt = new Font("ms sans-serif", 8);
        protected SPContainer SPContainer = null;
        public classSweepAndPrune_Element cEle = null;
        /// <summary>
        /// Until Location or Size is set, an element is 80 by 15 at the origin.
        /// </summary>
        private Rectangle recElement = new Rectangle(0, 0, 80, 15);
        private string strText = "";
        private Color rgbBack = Color.Empty;
        private Color rgbFore = Color.Empty;

        protected classSPElement(ref SPContainer SPContainer, enuSweepPrune_ObjectType eSP_ObjectType)
        {
            this.SPContainer = SPContainer;
            this.cEle = new classSweepAndPrune_Element(eSP_ObjectType, this);
            SPContainer.Add(this.cEle);
        }

        internal Rectangle rec { get { return recElement; } }

        /// <summary>
        /// Moving or resizing only marks the container for sorting and does not call Changed, so
        /// the element shows in its new place at the next render.
        /// </summary>
        public Point Location { get { return recElement.Location; } set { recElement.Location = value; SPContainer.Moved(); } }
        public Size Size { get { return recElement.Size; } set { recElement.Size = value; SPContainer.Moved(); } }
        /// <summary>
        /// These setters go through Location or Size, so they also mark the container for sorting.
        /// </summary>
        public int Left { get { return recElement.Left; } set { Location = new Point(value, recElement.Top); } }
        public int Top { get { return recElement.Top; } set { Location = new Point(recElement.Left, value); } }
        public int Width { get { return recElement.Width; } set { Size = new Size(value, recElement.Height); } }
        public int Height { get { return recElement.Height; } set { Size = new Size(recElement.Width, value); } }
        public int Right { get { return recElement.Right; } }
        public int Bottom { get { return recElement.Bottom; } }

        public virtual string Text { get { return strText; } set { strText = value; Changed(); } }

        /// <summary>
        /// The element's own colour, or the container's while none is set.
        /// </summary>
        public Color BackColor { get { return rgbBack.IsEmpty ? SPContainer.BackColor : rgbBack; } set { rgbBack = value; Changed(); } }
        public Color ForeColor { get { return rgbFore.IsEmpty ? SPContainer.ForeColor : rgbFore; } set { rgbFore = value; Changed(); } }

        /// <summary>
        /// Shows a change at once, unless the container is building.
        /// </summary>
        protected void Changed()
        {
            SPContainer.Refresh();
        }

        /// <summary>
        /// The text in a box, in the element's colours.
        /// </summary>
        protected void DrawBox(Graphics g, string str)
        {
            using (SolidBrush br = new SolidBrush(BackColor)) g.FillRectangle(br, recElement);
            // One is taken off the width and height because DrawRectangle's outline covers one
            // pixel more than the given size; an 80 by 15 box is outlined over x 0..79 and y 0..14
            // of its rectangle.
            using (Pen p = new Pen(ForeColor)) g.DrawRectangle(p, recElement.X, recElement.Y, recElement.Width - 1, recElement.Height - 1);
            TextRenderer.DrawText(g, str, fnt, recElement, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        internal abstract void Draw(Graphics g, bool bolMouseOver);

        internal abstract void Click();
    }
}
