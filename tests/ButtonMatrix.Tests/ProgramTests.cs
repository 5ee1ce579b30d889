/*
 * Runs the button matrix resistance calculator from end to end. Every test builds the main form in
 * a new temporary folder, which is both the current directory and the form's static working
 * directory, and removes the folder in Dispose. The search is stepped by running its tick handler
 * or its Calculate method directly. The form's static fields (matrix size, resistors, best
 * solution, iteration) are then read back to check the search, its saved files, pausing and
 * resuming, and the calculator group box that shows, scales, tracks, seeds and exports a solution.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Button_Matrix;
using ObdeRen;
using Xunit;
using Main = Button_Matrix.formButtonMatrixResistanceCalculator_2;

namespace ButtonMatrix.Tests
{
    /// <summary>
    /// The program as Program starts it: the main form, which creates its calculator, working in a
    /// folder of its own.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own uniquely named
        /// folder. Files from one test never show up in another's file searches.
        /// </summary>
        string strDir = Path.Combine(Path.GetTempPath(), "ButtonMatrix" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is saved so Dispose can step out of the temporary folder before deleting it.
        /// </summary>
        string strStartDir = Directory.GetCurrentDirectory();
        Main frm;
        groupboxCalculator grb;

        public ProgramTests()
        {
            Directory.CreateDirectory(strDir);
            Directory.SetCurrentDirectory(strDir);
            Start();
        }

        void Start()
        {
            // The directory is static and is set before the form is built, so the new form reads
            // and writes in this test's folder.
            Main.strWorkingDirectory = strDir;
            frm = new Main();
            grb = Ui.Find<groupboxCalculator>(frm);
        }

        public void Dispose()
        {
            frm.Dispose();
            Directory.SetCurrentDirectory(strStartDir);
            Directory.Delete(strDir, true);
        }

        void Tick(int intTicks)
        {
            for (int i = 0; i < intTicks; i++) Ui.Call(frm, "tmr_Tick", frm, EventArgs.Empty);
        }

        /// <summary>
        /// The search's resistors, in its Rc, Rx, Ry order, set to these values and calculated.
        /// </summary>
        void Calculate(params double[] values)
        {
            // Resistors past the number of given values keep their current values.
            for (int i = 0; i < values.Length; i++) Main.lstResistors[i].Value = values[i];
            Ui.Call(frm, "Calculate");
        }

        List<SPObjects.numericUpDown> CalculatorResistors { get { return Ui.Get<List<SPObjects.numericUpDown>>(grb, "lstResistors"); } }

        double[] CalculatorValues { get { return CalculatorResistors.Select(n => n.Value).ToArray(); } }

        void HeadingClick()
        {
            // A left click at (100, 5) lands inside the group box's heading, which is 15 pixels
            // high while collapsed.
            Ui.Raise(grb, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 100, 5, 0));
        }

        static void Click(SPObjects.Button btn)
        {
            // Runs the button's MouseClick delegate directly, with the button as the sender.
            btn.MouseClick(btn, EventArgs.Empty);
        }

        [Fact]
        public void StartShowsTheControlsAndTheCalculatorHeadingExpandsAndCollapsesIt()
        {
            panelGetSize pnl = Ui.Find<panelGetSize>(frm);
            // The size panel limits both axes to 1..16, and the growth rate box allows 0.1..5.
            Assert.Equal(new[] { 1, 16, 1, 16 }, new[] { pnl.Min_Width, pnl.Max_Width, pnl.Min_Height, pnl.Max_Height });
            textBox_NumericInput_Double txtGrowthRate = Ui.Find<textBox_NumericInput_Double>(frm);
            Assert.Equal(new[] { 0.1, 5 }, new[] { txtGrowthRate.Min, txtGrowthRate.Max });
            foreach (string str in new[] { "Dir", "Reset", "Pause" }) Assert.NotNull(Ui.Find<classLabelButton>(frm, l => l.Text == str));
            Assert.NotNull(Ui.Find<CheckBox>(frm, c => c.Text == "Record All Solutions"));

            // Collapsed, the group box is 15 pixels high. One heading click opens it past 100
            // pixels, and a second click closes it again.
            Assert.Equal(15, grb.Height);
            HeadingClick();
            Assert.True(grb.Height > 100);
            HeadingClick();
            Assert.Equal(15, grb.Height);
        }

        [Fact]
        public void ResetSearchesTheChosenSizeAndSeedsEachIterationFromTheBestTimesTheGrowthRate()
        {
            Ui.Find<panelGetSize>(frm).Value = new Size(2, 2);
            Ui.Find<textBox_NumericInput_Double>(frm).Value = 1.5;
            Ui.Call(frm, "Reset");
            Assert.True(frm.Searching);
            Assert.Equal(new Size(2, 2), Main.szMatrix);

            // Rc and four resistors of three values each: 243 steps make one iteration.
            Tick(242);
            // The 243rd tick completes iteration 1. That writes one Matrix_StartIteration_001 file
            // and seeds every resistor anew.
            Assert.Equal(0, Main.intIteration);
            Tick(1);
            Assert.Equal(1, Main.intIteration);
            Assert.Single(Directory.GetFiles(strDir, "Matrix_StartIteration_001_*.txt"));
            for (int i = 0; i < Main.lstResistors.Count; i++)
                Assert.Equal(Math.Max(1, Math.Floor(1.5 * Main.lstBestSolution[i] + .5)), Main.lstResistors[i].Middle);
            Assert.StartsWith("Rc & Rx", Ui.Get<TextBox>(frm, "txtResistors_X").Text);
            Assert.StartsWith("Ry", Ui.Get<TextBox>(frm, "txtResistors_Y").Text);
            Assert.StartsWith("Start of Iteration", Ui.Get<TextBox>(frm, "txtBestSolution").Text);
        }

        [Fact]
        public void PauseStopsAndUnpauseResumesTheSearch()
        {
            Ui.Call(frm, "Reset");
            Timer tmr = Ui.Get<Timer>(frm, "tmr");
            Ui.Click(frm, "Pause");
            // Pause disables the timer, and the button is expected to read Unpause. Clicking it
            // enables the timer again and brings back Pause.
            Assert.False(tmr.Enabled);
            Ui.Click(frm, "Unpause");
            Assert.True(tmr.Enabled);
            Assert.NotNull(Ui.Find<classLabelButton>(frm, l => l.Text == "Pause"));
        }

        [Fact]
        public void RecordAllSolutionsWritesEachBetterSolutionAndValidOnesAsValidSolutionFiles()
        {
            Ui.Find<CheckBox>(frm, c => c.Text == "Record All Solutions").Checked = true;
            frm.Init(new Size(2, 1));
            // Rx 0 and 0 put both keys at the same voltage. The first better solution still writes
            // file 001, but no .ValidSolution file.
            Calculate(1, 0, 0, 0);
            Assert.Single(Directory.GetFiles(strDir, "Matrix(2, 1)001_Sum(*)_Min(*).txt"));
            Assert.Empty(Directory.GetFiles(strDir, "*" + Main.ValidSolutionExtension));
            // Rx 0 and 1 give two distinct key voltages, so file 002 is written and a valid
            // solution is saved. That file starts with the matrix size and then the values.
            Calculate(1, 0, 1, 0);
            Assert.Single(Directory.GetFiles(strDir, "Matrix(2, 1)002_*.txt"));
            string strValid = Directory.GetFiles(strDir, "*" + Main.ValidSolutionExtension).Single();
            Assert.StartsWith("2|1|1|0|1|0|", File.ReadAllText(strValid));
        }

        [Fact]
        public void TheResistorChainVisitsEveryCombinationThenReportsFalse()
        {
            classResistor a = new classResistor("a", 1);
            classResistor b = new classResistor("b", 5);
            a.next = b;
            List<string> lstSeen = new List<string>();
            // Each inc steps the chain through one below, at and one above each starting value,
            // giving 3 x 3 = 9 distinct pairs before it returns false.
            do lstSeen.Add(a.Value + "," + b.Value); while (a.inc());
            Assert.Equal(9, lstSeen.Distinct().Count());
            Assert.Equal(9, lstSeen.Count);
            Assert.Contains("0,4", lstSeen);
            Assert.Contains("2,6", lstSeen);
        }

        [Fact]
        public void CalculateKeepsTheSolutionWithTheLargerLeastGap()
        {
            frm.Init(new Size(2, 1));
            Calculate(1, 0, 1, 0);
            // A key's voltage is dblVcc·Rc/(Rx+Ry+Rc), so Rx 0 and 1 give dblVcc and dblVcc/2. The
            // least gap of 1.5, and the 3.0 and 1.0 asserted below, fit a dblVcc of 3.
            Assert.Equal(1.5, Main.dblHighest_LeastVariance);
            Calculate(1, 0, 2, 0);
            Calculate(1, 0, 0, 0);
            Calculate(1, 1, 3, 0);
            // The least gaps are 1.5, 2, 0 and 0.75 in turn, so the second set stays the best.
            Assert.Equal(new List<double> { 1, 0, 2, 0 }, Main.lstBestSolution);
            Assert.Equal(2, Main.dblHighest_LeastVariance);
            Assert.Equal(3.0, Main.BestVoltagesMatrix[0, 0]);
            Assert.Equal(1.0, Main.BestVoltagesMatrix[1, 0]);
        }

        [Fact]
        public void TheSumMeasuresEachGapAgainstOneVolt()
        {
            List<double> lstVoltages = new List<double> { 1, 2, 3, 4 };
            double dblLeast = double.MaxValue, dblSum = 0;
            Main.Calculate_VoltageVariance(ref lstVoltages, ref dblLeast, ref dblSum);
            // Every gap is 1 V, so none differs from one volt, the sum is 0 and the least gap is
            // 1.
            Assert.Equal(0, dblSum);
            Assert.Equal(1, dblLeast);

            lstVoltages = new List<double> { 1, 1.5, 3 };
            dblLeast = double.MaxValue;
            dblSum = 0;
            // The list starts with 0 for the first voltage. The gaps 0.5 and 1.5 each lie 0.5 from
            // one volt, which sums to 1.
            Assert.Equal(new List<double> { 0, 0.5, 1.5 }, Main.Calculate_VoltageVariance(ref lstVoltages, ref dblLeast, ref dblSum));
            Assert.Equal(1, dblSum);
            Assert.Equal(0.5, dblLeast);
        }

        [Fact]
        public void ClosingWhilePausedWritesStartInfoAndTheNextStartResumesTheSearch()
        {
            Ui.Find<panelGetSize>(frm).Value = new Size(2, 2);
            Ui.Find<textBox_NumericInput_Double>(frm).Value = 2;
            Ui.Call(frm, "Reset");
            // 300 ticks pass the 243 needed for the first iteration, so intIteration is 1 when the
            // search is paused.
            Tick(300);
            Ui.Call(frm, "Calculate");
            frm.Search_Pause();
            List<double> lstBest = new List<double>(Main.lstBestSolution);
            List<string> lstResistors = Main.lstResistors.Select(r => r.Value + "/" + r.Middle).ToList();
            frm.Dispose();
            Assert.True(File.Exists(Path.Combine(strDir, "startInfo.txt")));

            // GrowthRate is cleared to 1, so the later assert proves the restart read 2 back from
            // startInfo.txt.
            Main.GrowthRate = 1;
            Start();
            Assert.True(frm.Searching);
            Assert.Equal(new Size(2, 2), Main.szMatrix);
            Assert.Equal(1, Main.intIteration);
            Assert.Equal(2, Main.GrowthRate);
            Assert.Equal(lstBest, Main.lstBestSolution);
            Assert.Equal(lstResistors, Main.lstResistors.Select(r => r.Value + "/" + r.Middle));
            // Each restored key uses Rx at positions 1 and 2 and Ry at positions 3 and 4 of the
            // best solution, compared to nine decimals.
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < 2; j++)
                    Assert.Equal(Main.dblVcc * lstBest[0] / (lstBest[1 + i] + lstBest[3 + j] + lstBest[0]), Main.BestVoltagesMatrix[i, j], 9);
            // The report made on load is the best solution's: its values and its key voltages at 5 V.
            string strValid = Directory.GetFiles(strDir, "Matrix_ValidSolution_(2, 2)" + Main.intValidSolutionFileCounter.ToString("000") + "_*").Single();
            Assert.StartsWith("2|2|" + string.Join("|", lstBest) + "|\r\n", File.ReadAllText(strValid));
            Assert.Contains("Rc:\t" + lstBest[0] + "\t\t0:\t" + (5 * lstBest[0] / (lstBest[1] + lstBest[3] + lstBest[0])).ToString("0.000") + "\t", Ui.Get<TextBox>(frm, "txtBestSolution").Text);
        }

        [Fact]
        public void MatrixSizeRebuildsTheCircuitAndTheValuesChangeTheVoltages()
        {
            SPObjects.getSize gsMatrix = Ui.Get<SPObjects.getSize>(grb, "gsMatrix");
            // A 4 x 2 matrix needs Rc, four Rx and two Ry: seven resistors, each with its reset
            // button, and a 4 x 2 button array. A 2 x 2 matrix then needs five resistors.
            gsMatrix.Value = new Size(4, 2);
            Assert.Equal(7, CalculatorResistors.Count);
            Assert.Equal(7, Ui.Get<List<SPObjects.Button>>(grb, "lstResistor_Reset").Count);
            Assert.Equal(new[] { 4, 2 }, new[] { Ui.Get<SPObjects.Button[,]>(grb, "btnArray").GetLength(0), Ui.Get<SPObjects.Button[,]>(grb, "btnArray").GetLength(1) });
            gsMatrix.Value = new Size(2, 2);
            Assert.Equal(5, CalculatorResistors.Count);

            CalculatorResistors[0].Value = 4;
            CalculatorResistors[2].Value = 3;
            double[,] dblVoltages = Ui.Get<double[,]>(grb, "dblVoltageArray");
            // Rc is set to 4 and the second Rx to 3, and the other resistors stay at 1. Key (1,0)
            // then sees 5·4/(3+1+4) = 2.5 V and key (0,1) sees 20/6 V, so the calculator works at
            // 5 V.
            Assert.Equal(5.0 * 4 / (3 + 1 + 4), dblVoltages[1, 0]);
            Assert.Equal(5.0 * 4 / (1 + 1 + 4), dblVoltages[0, 1]);
        }

        [Fact]
        public void HoveringAKeyGivesThePinVoltageOfItsRowAndColumn()
        {
            HeadingClick();
            CalculatorResistors[0].Value = 4;
            CalculatorResistors[2].Value = 3;
            SPObjects.Button btn = Ui.Get<SPObjects.Button[,]>(grb, "btnArray")[1, 2];
            PictureBox pic = Ui.Get<PictureBox>(grb, "pic");
            // Two pixels inside the button's corner is over it. The point (1, 1) lies over no
            // button, and there the pin voltage reads 0.
            Ui.Raise(pic, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, btn.Left + 2, btn.Top + 2, 0));
            Assert.Equal(5.0 * 4 / (3 + 1 + 4), (double)Ui.Call(grb, "AnalogPin_Voltage"));
            Ui.Raise(pic, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0));
            Assert.Equal(0.0, (double)Ui.Call(grb, "AnalogPin_Voltage"));
        }

        /// <summary>
        /// Loads a .ValidSolution file that the search wrote for Rc 3, Rx 0 and 2, Ry 1 and 4.
        /// </summary>
        void LoadSolutionWrittenBySearch()
        {
            frm.Init(new Size(2, 2));
            // Calculate writes the .ValidSolution file for this set, and its text is then parsed
            // back into the calculator.
            Calculate(3, 0, 2, 1, 4);
            Ui.Call(grb, "ParseValidSolution", File.ReadAllText(Directory.GetFiles(strDir, "*" + Main.ValidSolutionExtension).Single()));
        }

        [Fact]
        public void AValidSolutionLoadsAndTheFactorAndEachResetButtonScaleIt()
        {
            LoadSolutionWrittenBySearch();
            Assert.Equal(new Size(2, 2), Ui.Get<SPObjects.getSize>(grb, "gsMatrix").Value);
            Assert.Equal(new double[] { 3, 0, 2, 1, 4 }, CalculatorValues);

            Ui.Get<SPObjects.numericUpDown>(grb, "nudFactor").Value = 25;
            // The expected values are each loaded value times 2.5 with the fraction dropped: 3→7,
            // 2→5, 1→2 and 4→10.
            Assert.Equal(new double[] { 7, 0, 5, 2, 10 }, CalculatorValues);
            CalculatorResistors[2].Value = 9;
            Click(Ui.Get<List<SPObjects.Button>>(grb, "lstResistor_Reset")[2]);
            // The reset button for resistor 2 brings back the factor-scaled 5, not the 9 typed
            // over it.
            Assert.Equal(5, CalculatorResistors[2].Value);
        }

        [Fact]
        public void TrackFollowsTheSearchsBestSolutionWhileToggledOn()
        {
            frm.Init(new Size(2, 2));
            Calculate(3, 0, 2, 1, 4);
            // Turning tracking on copies the current best solution into the calculator.
            Click(grb.btnTrackBestSolution);
            Assert.True(grb.btnTrackBestSolution.Toggled);
            Assert.Equal(new double[] { 3, 0, 2, 1, 4 }, CalculatorValues);
            // Least gaps 0.357, 0.417 and 0.5 volts: each is a better solution.
            Calculate(3, 0, 5, 1, 4);
            Assert.Equal(new double[] { 3, 0, 5, 1, 4 }, CalculatorValues);
            // Once tracking is off, a new best solution in the search no longer reaches the
            // calculator.
            Click(grb.btnTrackBestSolution);
            Calculate(3, 0, 2, 1, 0);
            Assert.Equal(new List<double> { 3, 0, 2, 1, 0 }, Main.lstBestSolution);
            Assert.Equal(new double[] { 3, 0, 5, 1, 4 }, CalculatorValues);
        }

        [Fact]
        public void SeedStartsTheSearchFromTheCalculatorsValuesTimesTheGrowthRate()
        {
            LoadSolutionWrittenBySearch();
            Main.GrowthRate = 2;
            Ui.Call(grb, "SeedAlgorithm");
            Assert.True(frm.Searching);
            Assert.Equal(new Size(2, 2), Main.szMatrix);
            // Each seed is the loaded value times 2, and never below 1, so Rx 0 becomes 1. The
            // iteration count starts again at 0.
            Assert.Equal(new double[] { 6, 1, 4, 2, 8 }, Main.lstResistors.Select(r => r.Middle));
            Assert.Equal(0, Main.intIteration);
        }

        [Fact]
        public void CopyAndArduinoCodePutTheDrawingAndASketchOnTheClipboard()
        {
            HeadingClick();
            LoadSolutionWrittenBySearch();
            SPObjects.SPContainer container = Ui.Get<SPObjects.SPContainer>(grb, "SPContainer");
            // Text is put on the clipboard first, so the later ContainsImage true can only come
            // from the copy button.
            Clipboard.SetText("text");
            Assert.False(Clipboard.ContainsImage());
            Click(Ui.Get<SPObjects.Button>(grb, "btnCopyImage"));
            Assert.True(Clipboard.ContainsImage());
            Assert.Equal(Ui.Get<Bitmap>(grb, "bmpBackground").Size, container.MyImage.Size);

            Click(Ui.Get<SPObjects.Button>(grb, "btnArduinoCode"));
            MatchCollection windows = Regex.Matches(Clipboard.GetText(), @"intVoltageInput > (\d+) && intVoltageInput < (\d+)\)\s+return Point\((\d+), (\d+)\);");
            // Keys at 5*3/(Rx+Ry+3) volts, 1024 counts to 5 volts: (1,1) 1.667 is 341, (0,1) 2.143
            // is 438, (1,0) 2.5 is 512, (0,0) 3.75 is 768. The least gap, 0.357 V, is 73 counts, so
            // each window reaches 36 counts either side.
            string[] strExpected = { "305 377 1 1", "402 474 0 1", "476 548 1 0", "732 804 0 0" };
            // One window per key is expected, in rising voltage order.
            Assert.Equal(strExpected, windows.Cast<Match>().Select(m => string.Join(" ", m.Groups.Cast<Group>().Skip(1).Select(g => g.Value))));
        }
    }
}
