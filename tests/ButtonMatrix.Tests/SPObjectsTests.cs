/*
 * Tests SPObjects' hit testing, removal, click routing and value limits on a 100 x 60 picture box
 * wrapped by a single SPContainer, which each test instance builds anew. Mouse events are raised
 * on the picture box, and the container's cEleUnderMouse is read back to see which element was
 * found, if any.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SPObjects;
using Xunit;

namespace ButtonMatrix.Tests
{
    public class SPObjectsTests
    {
        PictureBox pic = new PictureBox();
        SPContainer container;

        public SPObjectsTests()
        {
            pic.Size = new Size(100, 60);
            container = new SPContainer(ref pic);
        }

        SPObjects.Button Button_At(int x, int y)
        {
            SPObjects.Button btn = new SPObjects.Button(ref container);
            btn.Location = new Point(x, y);
            // Every button is 20 x 10, so one at (10, 10) covers x 10..29 and y 10..19.
            btn.Size = new Size(20, 10);
            return btn;
        }

        classSweepAndPrune_Element Move(int x, int y)
        {
            Ui.Raise(pic, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
            return container.cEleUnderMouse;
        }

        [Fact]
        public void HitTestingFindsTheElementUnderTheMouseAlsoAfterScrolling()
        {
            SPObjects.Button btnLeft = Button_At(10, 10);
            SPObjects.Button btnBelow = Button_At(15, 30);
            SPObjects.Button btnFar = Button_At(250, 10);
            numericUpDown nud = new numericUpDown(ref container);
            nud.Location = new Point(5, 45);

            Assert.Same(btnLeft.cEle, Move(12, 12));
            Assert.Same(btnBelow.cEle, Move(16, 35));
            // (40, 12) lies to the right of btnLeft, and (12, 25) falls between btnLeft and
            // btnBelow, which starts at y 30. Both points find nothing.
            Assert.Null(Move(40, 12));
            Assert.Null(Move(12, 25));
            // The numericUpDown placed at (5, 45) is found at (60, 50), so its area reaches past x
            // 60.
            Assert.Same(nud.cEle, Move(60, 50));
            Assert.Equal(enuSweepPrune_ObjectType.numericUpDown, Move(60, 50).eSP_ObjectType);

            // Scroll bars and a 400 pixel wide area, set between Building_Start and
            // Building_Complete, let the 100 pixel picture box scroll. At offset 245, the mouse at
            // x 10 is over area x 255, which is inside btnFar's 250..269.
            container.ScrollingStyle = SPContainer.enuScrollingStyle.ScrollBars;
            container.Building_Start();
            container.BackgroundImage = new Bitmap(400, 60);
            container.recSPArea = new Rectangle(0, 0, 400, 60);
            container.Building_Complete();
            HScrollBar hsb = Ui.Find<HScrollBar>(pic);
            hsb.Value = 245;
            Assert.Same(btnFar.cEle, Move(10, 12));
            Assert.Equal(new Size(400, 60), container.MyImage.Size);
        }

        [Fact]
        public void SubRemovesAnElementOnceAndIgnoresTheSecondCall()
        {
            SPObjects.Button btn = Button_At(10, 10);
            Assert.Same(btn.cEle, Move(12, 12));
            // Sub clears the ref field and the element under the mouse. The second call, with a
            // null ref, is expected to change nothing.
            container.Sub(ref btn.cEle);
            Assert.Null(btn.cEle);
            Assert.Null(container.cEleUnderMouse);
            container.Sub(ref btn.cEle);
            Assert.Null(Move(12, 12));
        }

        [Fact]
        public void AClickReachesTheButtonUnderTheMouseWithTheButtonAsSender()
        {
            SPObjects.Button btn = Button_At(10, 10);
            Button_At(40, 10).MouseClick = (s, e) => Assert.Fail("wrong button");
            List<object> lstSenders = new List<object>();
            btn.MouseClick = (s, e) => lstSenders.Add(s);
            // (15, 12) lands on btn. (35, 12) lies between btn's 10..29 and the other button's
            // 40..59, so it must reach neither button.
            Ui.Raise(pic, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 15, 12, 0));
            Ui.Raise(pic, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 35, 12, 0));
            Assert.Equal(new List<object> { btn }, lstSenders);
        }

        [Fact]
        public void ValuesStayWithinTheirLimitsAndRaiseOncePerChange()
        {
            numericUpDown nud = new numericUpDown(ref container);
            nud.Min = 1;
            nud.Max = 100;
            int intNud = 0;
            nud.ValueChanged = (s, e) => intNud++;
            // Setting 500 clamps to 100 and raises; 100 again is no change; -3 clamps to 1 and
            // raises. That gives two events.
            nud.Value = 500;
            nud.Value = 100;
            Assert.Equal(100, nud.Value);
            nud.Value = -3;
            Assert.Equal(1, nud.Value);
            Assert.Equal(2, intNud);

            getSize gs = new getSize(ref container);
            gs.Width_Min = 2;
            gs.Width_Max = 16;
            gs.Height_Min = 2;
            gs.Height_Max = 16;
            // The limits were set before the handler was added, so the re-clamps they caused, such
            // as 0 x 0 becoming 2 x 0, aren't counted.
            int intGs = 0;
            gs.ValueChanged += (s, e) => intGs++;
            gs.Value = new Size(3, 3);
            gs.Value = new Size(3, 3);
            // The repeated 3 x 3 is no change, and 40 x 0 clamps to 16 x 2, so the count is two.
            gs.Value = new Size(40, 0);
            Assert.Equal(new Size(16, 2), gs.Value);
            Assert.Equal(2, intGs);
        }
    }
}
