using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SPObjects
{
    /// <summary>
    /// Owns a picture box and the elements drawn into it. BackgroundImage is rendered with every
    /// element over it; the mouse is hit-tested against the elements' rectangles by sweep and
    /// prune, and a click on an element goes to that element.
    /// </summary>
    public class SPContainer
    {
        public enum enuScrollingStyle
        {
            None,
            ScrollBars
        }

        private PictureBox pic = null;
        private HScrollBar hsb = new HScrollBar();
        private VScrollBar vsb = new VScrollBar();
        /// <summary>
        /// Kept sorted by left edge once bolSortNeeded is cleared.
        /// </summary>
        private List<classSweepAndPrune_Element> lstElements = new List<classSweepAndPrune_Element>();
        private bool bolSortNeeded = false;
        private bool bolBuildingInProgress = false;
        private Bitmap bmpRendered = null;
        private Rectangle _recSPArea = new Rectangle();
        private enuScrollingStyle eScrollingStyle = enuScrollingStyle.None;
        private classSweepAndPrune_Element _cEleUnderMouse = null;
        /// <summary>
        /// Whether each scroll bar is in use; Visible also reads false while the picture box is
        /// not shown.
        /// </summary>
        private bool bolHScroll = false;
        private bool bolVScroll = false;

        public Color BackColor = Color.White;
        public Color ForeColor = Color.Black;
        public Bitmap BackgroundImage = null;

        /// <summary>
        /// Set to ask the next render to lay out the visible part, and the scroll bars, again.
        /// </summary>
        public bool RecVisible_Changed = false;

        public SPContainer(ref PictureBox pic)
        {
            this.pic = pic;
            hsb.Dock = DockStyle.Bottom;
            vsb.Dock = DockStyle.Right;
            hsb.Visible = vsb.Visible = false;
            pic.Controls.Add(hsb);
            pic.Controls.Add(vsb);
            hsb.ValueChanged += ScrollBar_ValueChanged;
            vsb.ValueChanged += ScrollBar_ValueChanged;
            pic.MouseMove += Pic_MouseMove;
            pic.MouseClick += Pic_MouseClick;
        }

        public enuScrollingStyle ScrollingStyle { get { return eScrollingStyle; } set { eScrollingStyle = value; RecVisible_Changed = true; Show(); } }

        /// <summary>
        /// The whole drawing area, or the background where that is larger; with ScrollBars, scroll
        /// bars appear when it is larger than the picture box.
        /// </summary>
        public Rectangle recSPArea { get { return _recSPArea; } set { _recSPArea = value; RecVisible_Changed = true; Refresh(); } }

        public bool BuildingInProgress { get { return bolBuildingInProgress; } }

        /// <summary>
        /// A copy of the whole rendered drawing, which the caller may keep: each render disposes
        /// the one before.
        /// </summary>
        public Bitmap MyImage { get { return new Bitmap(bmpRendered); } }

        public classSweepAndPrune_Element cEleUnderMouse { get { return _cEleUnderMouse; } }

        internal void Add(classSweepAndPrune_Element cEle)
        {
            lstElements.Add(cEle);
            bolSortNeeded = true;
        }

        /// <summary>
        /// Removes the element and clears the reference; a null reference is ignored.
        /// </summary>
        public void Sub(ref classSweepAndPrune_Element cEle)
        {
            if (cEle == null) return;
            lstElements.Remove(cEle);
            if (_cEleUnderMouse == cEle) _cEleUnderMouse = null;
            cEle = null;
            Refresh();
        }

        internal void Moved()
        {
            bolSortNeeded = true;
        }

        /// <summary>
        /// A flag, not a count: the first Building_Complete ends the build and renders.
        /// </summary>
        public void Building_Start()
        {
            bolBuildingInProgress = true;
        }

        public void Building_Complete()
        {
            bolBuildingInProgress = false;
            Render();
        }

        internal void Refresh()
        {
            if (!bolBuildingInProgress) Render();
        }

        private Point ptScroll
        {
            get { return new Point(bolHScroll ? hsb.Value : 0, bolVScroll ? vsb.Value : 0); }
        }

        /// <summary>
        /// Sweeps the elements in order of their left edge up to pt, prunes those whose right edge
        /// lies before it and tests the rest on top and bottom.
        /// </summary>
        private classSweepAndPrune_Element Element_At(Point pt)
        {
            if (bolSortNeeded)
            {
                lstElements.Sort((a, b) => a.rec.Left.CompareTo(b.rec.Left));
                bolSortNeeded = false;
            }
            foreach (classSweepAndPrune_Element cEle in lstElements)
            {
                Rectangle rec = cEle.rec;
                if (rec.Left > pt.X) break;
                if (rec.Right <= pt.X) continue;
                if (rec.Top <= pt.Y && pt.Y < rec.Bottom) return cEle;
            }
            return null;
        }

        private void Pic_MouseMove(object sender, MouseEventArgs e)
        {
            Point pt = ptScroll;
            _cEleUnderMouse = Element_At(new Point(e.X + pt.X, e.Y + pt.Y));
        }

        private void Pic_MouseClick(object sender, MouseEventArgs e)
        {
            Point pt = ptScroll;
            classSweepAndPrune_Element cEle = Element_At(new Point(e.X + pt.X, e.Y + pt.Y));
            if (cEle != null) ((classSPElement)cEle.obj).Click();
        }

        private void ScrollBar_ValueChanged(object sender, EventArgs e)
        {
            Show();
        }

        /// <summary>
        /// Draws BackgroundImage and every element over it, then shows the visible part.
        /// </summary>
        private void Render()
        {
            Size sz = recSPArea.Size;
            if (BackgroundImage != null) sz = new Size(Math.Max(sz.Width, BackgroundImage.Width), Math.Max(sz.Height, BackgroundImage.Height));
            if (sz.Width < 1 || sz.Height < 1) return;
            // A drawing of another size needs the scroll bars laid out again.
            if (bmpRendered == null || bmpRendered.Size != sz) RecVisible_Changed = true;
            if (bmpRendered != null) bmpRendered.Dispose();
            bmpRendered = new Bitmap(sz.Width, sz.Height);
            using (Graphics g = Graphics.FromImage(bmpRendered))
            {
                g.Clear(BackColor);
                if (BackgroundImage != null) g.DrawImage(BackgroundImage, 0, 0, BackgroundImage.Width, BackgroundImage.Height);
                foreach (classSweepAndPrune_Element cEle in lstElements) ((classSPElement)cEle.obj).Draw(g, cEle == _cEleUnderMouse);
            }
            Show();
        }

        private void Show()
        {
            if (bmpRendered == null || bolBuildingInProgress) return;
            if (RecVisible_Changed)
            {
                RecVisible_Changed = false;
                ScrollBars_Set();
            }
            Size szVisible = szVisible_Get();
            if (szVisible.Width < 1 || szVisible.Height < 1) return;
            Bitmap bmpVisible = new Bitmap(szVisible.Width, szVisible.Height);
            using (Graphics g = Graphics.FromImage(bmpVisible))
            {
                g.Clear(BackColor);
                g.DrawImage(bmpRendered, new Rectangle(new Point(), szVisible), new Rectangle(ptScroll, szVisible), GraphicsUnit.Pixel);
            }
            Image imgOld = pic.Image;
            pic.Image = bmpVisible;
            if (imgOld != null) imgOld.Dispose();
        }

        private Size szVisible_Get()
        {
            return new Size(pic.ClientSize.Width - (bolVScroll ? vsb.Width : 0), pic.ClientSize.Height - (bolHScroll ? hsb.Height : 0));
        }

        private void ScrollBars_Set()
        {
            Size szArea = bmpRendered.Size;
            bool bolScroll = eScrollingStyle == enuScrollingStyle.ScrollBars;
            bolHScroll = false;
            bolVScroll = bolScroll && szArea.Height > szVisible_Get().Height;
            bolHScroll = bolScroll && szArea.Width > szVisible_Get().Width;
            bolVScroll = bolScroll && szArea.Height > szVisible_Get().Height;
            hsb.Visible = bolHScroll;
            vsb.Visible = bolVScroll;
            Size szVisible = szVisible_Get();
            if (bolHScroll) ScrollBar_Set(hsb, szArea.Width, szVisible.Width);
            if (bolVScroll) ScrollBar_Set(vsb, szArea.Height, szVisible.Height);
        }

        private static void ScrollBar_Set(ScrollBar sb, int intArea, int intVisible)
        {
            if (intVisible < 1) return;
            sb.Minimum = 0;
            sb.Maximum = intArea - 1;
            sb.LargeChange = intVisible;
            sb.SmallChange = 10;
            if (sb.Value > intArea - intVisible) sb.Value = intArea - intVisible;
        }
    }
}
