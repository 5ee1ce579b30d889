/*
 * Tests for the ObdeRen dialogs, panels and number boxes. Each test builds a control without
 * showing it, feeds input to its child controls the way a user would, and checks the clamped
 * values, the dialog results and the callbacks that come out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObdeRen;
using Xunit;

namespace ButtonMatrix.Tests
{
    public class ObdeRenTests
    {
        [Fact]
        public void FormGetSizeClampsTypedValuesAndGivesValueAfterOk()
        {
            formGetSize frm = new formGetSize("Matrix Size");
            // Both axes are limited to 2..16, so the typed 40 and 1 fall outside the limits.
            frm.Min_Width = frm.Min_Height = 2;
            frm.Max_Width = frm.Max_Height = 16;
            frm.Value = new Size(3, 4);
            panelGetSize pnl = Ui.Find<panelGetSize>(frm);
            MyNumericUpDown nudWidth = Ui.Find<MyNumericUpDown>(pnl);
            MyNumericUpDown nudHeight = Ui.Find<MyNumericUpDown>(pnl, n => n != nudWidth);
            nudWidth.Value = 40;
            nudHeight.Value = 1;
            // Before Ok, the form's Value is expected to read 0 x 0. That is neither the 3 x 4 set
            // above nor the typed size.
            Assert.Equal(new Size(0, 0), frm.Value);
            Ui.Click(frm, "Ok");
            Assert.Equal(DialogResult.OK, frm.DialogResult);
            // After Ok, the typed 40 x 1 comes back clamped to 16 x 2.
            Assert.Equal(new Size(16, 2), frm.Value);
        }

        [Fact]
        public void PanelGetSizePlacesTheHeightRowUnderThePlacedWidthBox()
        {
            panelGetSize pnl = new panelGetSize("Size", new Size(1, 1));
            MyNumericUpDown nudWidth = Ui.Find<MyNumericUpDown>(pnl);
            // A height that the layout keeps, so one pass of placeObjects has to get it right.
            pnl.Size = new Size(120, 2 * nudWidth.Height);
            // The Height label is expected to start exactly at the width box's bottom edge, which
            // puts it on the next row.
            Label lblHeight = Ui.Find<Label>(pnl, l => l.Text == "Height");
            Assert.Equal(nudWidth.Bottom, lblHeight.Top);
        }

        [Fact]
        public void FormGetIntegerStepsOnTheWheelAcceptsOnReturnAndCancelsOnEscape()
        {
            form_GetInteger frm = new form_GetInteger("Count", 5);
            int intCompleted = 0;
            frm._eventCompleted = (s, e) => intCompleted++;
            textBox_NumericInput_Integer txt = Ui.Find<textBox_NumericInput_Integer>(frm);
            // Each wheel event is expected to move the value by one step in the direction of its
            // delta, whatever the delta's size. So +120 gives 6, and -360 brings it back only to
            // 5.
            Ui.Raise(txt, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
            Assert.Equal(6, frm.Value);
            Ui.Raise(txt, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -360));
            Assert.Equal(5, frm.Value);
            txt.Text = "42";
            // Return commits the typed 42, fires _eventCompleted once and closes the form with OK.
            Ui.Key(txt, Keys.Return);
            Assert.Equal(42, frm.Value);
            Assert.Equal(1, intCompleted);
            Assert.Equal(DialogResult.OK, frm.DialogResult);

            form_GetInteger frmCancel = new form_GetInteger("Count", 5);
            Ui.Key(Ui.Find<textBox_NumericInput_Integer>(frmCancel), Keys.Escape);
            Assert.Equal(DialogResult.Cancel, frmCancel.DialogResult);
        }

        [Fact]
        public void FormGetStringHandsTheTextToItsCallbackOnOkCancelAndReturn()
        {
            List<string> lstSeen = new List<string>();
            // The callback records each form as "Result:Text", so the final list shows both the
            // order and the outcome of all three forms.
            EventHandler completed = (s, e) => lstSeen.Add(((form_GetString)s).DialogResult + ":" + ((form_GetString)s).Text_Input);

            form_GetString frm = new form_GetString("Name", "abc", SystemFonts.DefaultFont, completed);
            frm.txt.Text = "typed";
            Ui.Click(frm, "Ok");
            form_GetString frmCancel = new form_GetString("Name", SystemFonts.DefaultFont, completed);
            frmCancel.txt.Text = "no";
            Ui.Click(frmCancel, "Cancel");
            form_GetString frmEnter = new form_GetString(completed);
            frmEnter.txt.Text = "enter";
            // This first Return comes before QuitAfterEnter is set and is expected to do nothing.
            // Only the second Return closes the form and reports "OK:enter".
            Ui.Key(frmEnter.txt, Keys.Return);
            frmEnter.QuitAfterEnter = true;
            Ui.Key(frmEnter.txt, Keys.Return);

            Assert.Equal(new List<string> { "OK:typed", "Cancel:no", "OK:enter" }, lstSeen);
            // Each form is expected to be disposed once it has closed.
            Assert.True(frm.IsDisposed && frmCancel.IsDisposed && frmEnter.IsDisposed);
        }

        [Fact]
        public void FormGetStringAlphaNumericTakesOnlyAllowedCharacters()
        {
            string strSeen = null;
            form_GetString_AlphaNumeric frm = new form_GetString_AlphaNumeric("Name", "", SystemFonts.DefaultFont, (s, e) => strSeen = ((form_GetString_AlphaNumeric)s).Text_Input);
            frm.CharAllowed = "ab";
            textBox_AlphaNumeric txt = Ui.Find<textBox_AlphaNumeric>(frm);
            // The key press event is raised directly, and Handled true means the box dropped the
            // key.
            Func<char, bool> dropped = c => { KeyPressEventArgs e = new KeyPressEventArgs(c); Ui.Raise(txt, "OnKeyPress", e); return e.Handled; };
            Assert.False(dropped('a'));
            Assert.True(dropped('c'));
            Assert.True(dropped('!'));
            // Only a and b are allowed, yet backspace is expected to pass.
            Assert.False(dropped('\b'));
            txt.Text = "ab";
            frm.QuitAfterEnter = true;
            Ui.Key(txt, Keys.Return);
            Assert.Equal("ab", strSeen);
            Assert.Equal(DialogResult.OK, frm.DialogResult);
        }

        [Fact]
        public void FormGetDoublePopUpOkKeepsTheLimitsAndEscapeCancels()
        {
            formGetDouble_PopUp frm = new formGetDouble_PopUp("Rc");
            frm.Factor_Max = 10;
            frm.Factor_Min = 1;
            frm.Factor = 4;
            textBox_NumericInput_Double txt = Ui.Find<textBox_NumericInput_Double>(frm);
            txt.Text = "50";
            // The typed 50 is above Factor_Max 10, so Return accepts the input as 10.
            Ui.Key(txt, Keys.Return);
            Assert.Equal(DialogResult.OK, frm.DialogResult);
            Assert.Equal(10, frm.Factor);

            formGetDouble_PopUp frmOk = new formGetDouble_PopUp("Rc");
            frmOk.Factor_Min = 1;
            // The typed 0.5 is below Factor_Min 1 and comes back as 1 after Ok.
            Ui.Find<textBox_NumericInput_Double>(frmOk).Text = "0.5";
            Ui.Click(frmOk, "Ok");
            Assert.Equal(1, frmOk.Factor);

            formGetDouble_PopUp frmCancel = new formGetDouble_PopUp("Rc");
            frmCancel.Factor = 3;
            Ui.Find<textBox_NumericInput_Double>(frmCancel).Text = "7";
            // Escape discards the typed 7, and the Factor set before stays 3.
            Ui.Key(Ui.Find<textBox_NumericInput_Double>(frmCancel), Keys.Escape);
            Assert.Equal(DialogResult.Cancel, frmCancel.DialogResult);
            Assert.Equal(3, frmCancel.Factor);
        }

        [Fact]
        public void NumericInputDoubleKeepsValueWithinLimitsAndRaisesOnEachChange()
        {
            textBox_NumericInput_Double txt = new textBox_NumericInput_Double();
            txt.Min = 0.1;
            txt.Max = 5;
            List<double> lstRaised = new List<double>();
            txt._eventValueChanged = (s, e) => lstRaised.Add(txt.Value);
            // Setting 10 clamps to 5 and raises; "2.5" raises; "abc" raises nothing; "0" clamps to
            // the Min 0.1 and raises; setting 0.1 again is no change. That gives three events.
            txt.Value = 10;
            txt.Text = "2.5";
            txt.Text = "abc";
            txt.Text = "0";
            txt.Value = 0.1;
            Assert.Equal(new List<double> { 5, 2.5, 0.1 }, lstRaised);
            Assert.Equal("0.1", txt.Text);
        }

        [Fact]
        public void PanelGetRectangleReadsLocationAndSizeBack()
        {
            panelGetRectangle pnl = new panelGetRectangle("Area");
            pnl.Width = 300;
            pnl.rec = new Rectangle(7, 8, 30, 40);
            Assert.Equal(new Rectangle(7, 8, 30, 40), pnl.rec);
            panelGetPoint pnlPoint = Ui.Find<panelGetPoint>(pnl);
            int intRaised = 0;
            pnlPoint.event_ValueChanged = (s, e) => intRaised++;
            // Setting the first box of the point panel to 12 is expected to move only the
            // rectangle's X, and to raise the panel's event exactly once.
            Ui.Find<MyNumericUpDown>(pnlPoint).Value = 12;
            Assert.Equal(new Rectangle(12, 8, 30, 40), pnl.rec);
            Assert.Equal(1, intRaised);
        }
    }
}
