/*
 * Models a button matrix wired as voltage dividers: the button at column c and row r joins Rx[c]
 * and Ry[r] in series with Rc across a 5 V supply, so the analog node reads 5·Rc/(Rx+Ry+Rc).
 * groupboxCalculator holds the resistor inputs and rebuilds the button grid and resistor list
 * whenever the matrix size changes. It recomputes the voltage table from the inputs and paints a
 * schematic, with voltage and gap tables, as the scroll container's background. Resistor values
 * come from the user, a loaded solution file or the search form's best solution, the last two
 * scaled by the Factor input, and can seed that search or become an Arduino sketch. lstResistors,
 * lstResistor_Reset and lstResistorLoadValues share one order, Rc then each Rx then each Ry, and
 * are paired by index; changes flow through BuildResistorObjects, buildVoltageArray, then
 * drawBackground, and the cached table bitmaps must be set to null for new values to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;

namespace Button_Matrix
{
    /// <summary>
    /// A collapsible group box whose 15-pixel header toggles its size; everything inside is drawn
    /// on one PictureBox through SPContainer, with which each button and numeric input below is
    /// registered on creation.
    /// </summary>
    public class groupboxCalculator : ObdeRen.groupBox
    {
        /// <summary>
        /// Serialises BuildResistorObjects; with a count of one, a second WaitOne blocks until
        /// Release even on the same thread, so nothing inside the guarded section may call
        /// BuildResistorObjects again.
        /// </summary>
        Semaphore semBuildResistorObjects = new Semaphore(1, 1);
        /// <summary>
        /// Guards the rebuild of dblVoltageArray and lstVoltages so the two are filled together
        /// from the same inputs.
        /// </summary>
        Semaphore semBuildVoltageArray = new Semaphore(1, 1);
        /// <summary>
        /// Eight decimals, used for the analog voltage label and every figure in the gap table.
        /// </summary>
        public static string strDoubleFormat = "0.00000000";
        Bitmap bmpBackground = null;
        /// <summary>
        /// The one WinForms control here; SPContainer draws and hit-tests all the other objects on
        /// it.
        /// </summary>
        PictureBox pic = new PictureBox();
        SPObjects.SPContainer SPContainer = null;
        SPObjects.getSize gsMatrix = null;
        public SPObjects.Button btnTrackBestSolution = null;
        SPObjects.Button btnLoad_Solution = null;
        SPObjects.Button btnSeed_Solution = null;
        SPObjects.Button btnCopyImage = null;
        SPObjects.Button btnArduinoCode = null;
        SPObjects.numericUpDown nudFactor = null;
        /// <summary>
        /// One input per matrix column (Rx) and one per row (Ry); BuildResistorObjects keeps the
        /// counts equal to the matrix width and height.
        /// </summary>
        List<SPObjects.numericUpDown> lstRx = new List<SPObjects.numericUpDown>();
        List<SPObjects.numericUpDown> lstRy = new List<SPObjects.numericUpDown>();
        SPObjects.numericUpDown Rc = null;
        /// <summary>
        /// Rc, then every Rx, then every Ry, rebuilt by BuildResistorObjects; indexes here match
        /// lstResistor_Reset and lstResistorLoadValues.
        /// </summary>
        List<SPObjects.numericUpDown> lstResistors = new List<SPObjects.numericUpDown>();
        List<SPObjects.Button> lstResistor_Reset = new List<SPObjects.Button>();
        /// <summary>
        /// Indexed [column, row]; each button's Tag holds that same index as a Point.
        /// </summary>
        SPObjects.Button[,] btnArray = null;
        /// <summary>
        /// Where the Vcc label is drawn; the rail, the row wires and the grid's left edge are all
        /// placed from it.
        /// </summary>
        Point ptVcc = new Point(130, 25);
        int intVccResistorGap = 15;
        int intMatrixButtonGap = 10;

        /// <summary>
        /// Smallest gap between two sorted voltages, refreshed when bmpVoltageVariance is built;
        /// ArduinoCode_Write turns it into the read window.
        /// </summary>
        double dblLeastVariance = 0;
        /// <summary>
        /// [column, row] voltages from the latest buildVoltageArray; 1 by 1 until the first build.
        /// </summary>
        double[,] dblVoltageArray = new double[1, 1];
        /// <summary>
        /// The same voltages as a flat list, added column by column and later sorted in place by
        /// bmpVoltageVariance.
        /// </summary>
        List<double> lstVoltages = new List<double>();

        /// <summary>
        /// Unscaled resistor values from a loaded file or the best solution, in lstResistors order;
        /// the Factor input scales them into the inputs and the reset buttons restore them.
        /// </summary>
        List<double> lstResistorLoadValues = new List<double>();

        /// <summary>
        /// Sum of gaps handed back by the search form's Calculate_VoltageVariance; used here only
        /// for the gap table's first line.
        /// </summary>
        double dblSumVariance = 0;

        Font fntVcc = new Font("ms sans-serif", 10);
        Font fntResistorNames = new Font("ms sans-serif", 8);

        /// <summary>
        /// Red marks the hovered button's path, black the rest; both 2 px wide.
        /// </summary>
        Pen pRedLine = new Pen(Color.Red, 2);
        Pen pBlackLine = new Pen(Color.Black, 2);

        Semaphore semPlaceObjects = new Semaphore(1, 1);
        /// <summary>
        /// Re-entry guard for placeObjects, set for the length of one layout pass.
        /// </summary>
        bool bolIgnoreChanges = false;

        /// <summary>
        /// Lazily built caches behind the bmp properties; setting one to null makes the next get
        /// draw it again, and each get hands out a new copy.
        /// </summary>
        Bitmap _bmpVoltageArray = null;
        Bitmap _bmpVoltageVariance = null;
        Bitmap _bmpResistanceColorCodes = null;
        Bitmap _bmpPushButton_Base = null;
        Bitmap _bmpPushButton_Dull = null;
        Bitmap _bmpPushButton_Highlight = null;
        Bitmap _bmpResistor_Horizontal_Dull = null;
        Bitmap _bmpResistor_Vertical_Dull = null;
        Bitmap _bmpResistor_Horizontal_Highlight = null;
        Bitmap _bmpResistor_Vertical_Highlight = null;

        /// <summary>
        /// Backing flags: setting Collapsed also resizes the box, while grbVSCollapsed only stores.
        /// </summary>
        bool bolCollapsed = false;
        bool bolgrbVSCollapsed = false;

        /// <summary>
        /// Last element seen under the mouse, compared on each move so the schematic is redrawn
        /// only when the hover target changes.
        /// </summary>
        private SPObjects.classSweepAndPrune_Element cEleUnderMouse = null;

        /// <summary>
        /// Order matters: the container must exist before any SP object is created on it, and
        /// Collapse and BuildResistorObjects come last because they lay out and draw every member
        /// set above. Collapse runs Size_Set, which reads
        /// formButtonMatrixResistanceCalculator_2.instance, so that form's instance has to be set
        /// before this box is made.
        /// </summary>
        public groupboxCalculator()
        {
            this.Text = "Calculator";
            this.DrawBorderStyle = enuDrawBorder.Top_Center;
            this.SendToBack();
            grbVSCollapse();

            // Every SP object below takes the container by ref and registers itself in it.
            this.SPContainer = new SPObjects.SPContainer(ref pic);
            this.SPContainer.ScrollingStyle = SPObjects.SPContainer.enuScrollingStyle.ScrollBars;
            Controls.Add(pic);
            this.pic.MouseMove += Pic_MouseMove;

            this.gsMatrix = new SPObjects.getSize(ref this.SPContainer);
            // The matrix ranges from 2 by 2 to 16 by 16 and starts at 3 by 3.
            this.gsMatrix.Width_Min = 2;
            this.gsMatrix.Width_Max = 16;
            this.gsMatrix.Height_Min = 2;
            this.gsMatrix.Height_Max = 16;
            this.gsMatrix.Value = new Size(3, 3);
            this.gsMatrix.ValueChanged += gsMatrix_ValueChanged;

            this.Rc = new SPObjects.numericUpDown(ref this.SPContainer);
            this.Rc.Min = 1;
            // Rc accepts 1 to 1,000,000; unlike Rx and Ry, whose minimum is 0, it cannot reach 0,
            // which keeps each divider's sum Rx + Ry + Rc at 1 or more.
            this.Rc.Max = 1000000;
            this.Rc.Value = 1;
            this.Rc.Heading = "Rc";

            // Rc shares nudR_valueChanged with every Rx and Ry input, so any resistor change
            // recomputes the voltages and redraws.
            this.Rc.ValueChanged = nudR_valueChanged;

            this.btnTrackBestSolution = new SPObjects.Button(ref this.SPContainer);
            this.btnTrackBestSolution.Text = "Track";
            this.btnTrackBestSolution.AutoSize = true;
            this.btnTrackBestSolution.CanBeToggled = true;
            // Track, Copy and Arduino Code are toggle buttons, but within this class only Track's
            // toggled state is read, by TrackBestSolution.
            this.btnTrackBestSolution.Toggle_Off();
            this.btnTrackBestSolution.MouseClick = btnTrackBestSolution_Click;
            this.btnLoad_Solution = new SPObjects.Button(ref this.SPContainer);
            this.btnLoad_Solution.Text = "Load";
            this.btnLoad_Solution.AutoSize = true;
            this.btnLoad_Solution.MouseClick = btnLoad_Solution_Click;
            this.btnSeed_Solution = new SPObjects.Button(ref this.SPContainer);
            this.btnSeed_Solution.Text = "Seed";
            this.btnSeed_Solution.AutoSize = true;
            this.btnSeed_Solution.MouseClick = btnSeed_Solution_Click;
            this.btnCopyImage = new SPObjects.Button(ref this.SPContainer);
            this.btnCopyImage.Text = "Copy";
            this.btnCopyImage.AutoSize = true;
            this.btnCopyImage.CanBeToggled = true;
            this.btnCopyImage.Toggle_Off();
            this.btnCopyImage.MouseClick = btnCopyImage_Click;
            this.btnArduinoCode = new SPObjects.Button(ref this.SPContainer);
            this.btnArduinoCode.Text = "Arduino Code";
            this.btnArduinoCode.AutoSize = true;
            this.btnArduinoCode.CanBeToggled = true;
            this.btnArduinoCode.Toggle_Off();
            this.btnArduinoCode.MouseClick = btnArduinoCode_Click;

            this.nudFactor = new SPObjects.numericUpDown(ref this.SPContainer);
            this.nudFactor.Heading = "Factor";
            this.nudFactor.Min = 1;
            this.nudFactor.Max = 10000;
            // 10 stands for a factor of 1.0: setResistorsToFactor multiplies by Value and divides
            // by 10.
            this.nudFactor.Value = 10;
            this.nudFactor.Size = new Size(100, 15);
            this.nudFactor.ValueChanged = nudFactor_ValueChanged;

            SPContainer.BackColor = Color.White;
            SPContainer.ForeColor = Color.Black;

            // Clicks in the top 15 pixels collapse or expand the box; any resize re-lays
            // everything out.
            this.eventMouseClick = GroupboxCalculator_MouseClick;
            this.SizeChanged += GroupboxCalculator_SizeChanged;

            Collapse();
            BuildResistorObjects();
        }

        private void grbVST_LocationChanged(object sender, EventArgs e)
        {
        }

        private void grbVST_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the 15-pixel header band toggles the flag.
            if (e.Y < 15) grbVSToggleCollapsed();
        }

        /// <summary>
        /// Pure form of the divider formula with the supply passed in: Vcc·Rc/(Rx+Ry+Rc) per cell.
        /// With Vcc 5, Rc 1000, Rx 1000 and Ry 2000 the cell gets 5·1000/4000 = 1.25 V. Reads lstRx
        /// by column and lstRy by row, so each list must be at least as long as the matching
        /// dimension.
        /// </summary>
        private double[,] VoltageMatrix(Size szMatrix, double Rc, List<double> lstRx, List<double> lstRy, double Vcc)
        {
            double[,] vMatrix = new double[szMatrix.Width, szMatrix.Height];
            for (int intColumn = 0; intColumn < szMatrix.Width; intColumn++)
            {
                for (int intRow = 0; intRow < szMatrix.Height; intRow++)
                {
                    vMatrix[intColumn, intRow] = Vcc * Rc / (lstRx[intColumn] + lstRy[intRow] + Rc);
                }
            }
            return vMatrix;
        }

        /// <summary>
        /// Returns at once while the container is building, leaving the last array in place.
        /// Otherwise rebuilds the [column, row] array and the flat list from the current Rc, Rx and
        /// Ry inputs with the supply fixed at 5 V; lstVoltages gets column 0's rows first, then
        /// column 1's, and so on.
        /// </summary>
        private void buildVoltageArray()
        {
            if (SPContainer.BuildingInProgress) return;
            semBuildVoltageArray.WaitOne();
            this.dblVoltageArray = new double[this.gsMatrix.Value.Width, this.gsMatrix.Value.Height];
            lstVoltages.Clear();
            for (int intColumn = 0; intColumn < this.gsMatrix.Value.Width; intColumn++)
            {
                for (int intRow = 0; intRow < this.gsMatrix.Value.Height; intRow++)
                {
                    // With every resistor at its default of 1, each cell is 5·1/(1+1+1) ≈ 1.6667
                    // V.
                    double dblVoltage = 5.0 * Rc.Value / (lstRx[intColumn].Value + lstRy[intRow].Value + Rc.Value);
                    dblVoltageArray[intColumn, intRow] = dblVoltage;
                    this.lstVoltages.Add(dblVoltage);
                }
            }
            semBuildVoltageArray.Release();
        }

        /// <summary>
        /// Brings every size-dependent object in line with gsMatrix: trims or adds Rx and Ry
        /// inputs, resets them all to 1, rebuilds lstResistors and its reset buttons, and resizes
        /// the button grid while reusing buttons that still fit. It then lays out, recomputes the
        /// voltages and redraws, in that order.
        /// </summary>
        private void BuildResistorObjects()
        {
            semBuildResistorObjects.WaitOne();
            this.SPContainer.Building_Start();

            int intButtonHeight = 13;
            this.Rc.Height = intButtonHeight;

            // Surplus inputs are taken from the front of the list and unregistered from the
            // container; the loop below then renames the remaining ones Rx0, Rx1 and so on by
            // position.
            while (this.lstRx.Count > this.gsMatrix.Value.Width)
            {
                SPObjects.numericUpDown numericValue = this.lstRx[0];
                this.lstRx.RemoveAt(0);
                SPContainer.Sub(ref numericValue.cEle);
            }
            for (int intIndex = 0; intIndex < this.gsMatrix.Value.Width; intIndex++)
            {
                SPObjects.numericUpDown number = null;
                if (intIndex >= lstRx.Count)
                {
                    number = new SPObjects.numericUpDown(ref this.SPContainer);
                    number.Height = intButtonHeight;
                    number.Min = 0;
                    number.Max = 10000000;
                    number.ValueChanged = new EventHandler(this.nudR_valueChanged);
                    this.lstRx.Add(number);
                }
                else number = lstRx[intIndex];
                number.Heading = "Rx" + intIndex.ToString();
                // Every kept or new input is reset to 1, so a size change discards the previous
                // values.
                number.Value = 1;
            }
            // Same trim-and-rename pass for the rows.
            while (this.lstRy.Count > this.gsMatrix.Value.Height)
            {
                SPObjects.numericUpDown numericValue = this.lstRy[0];
                this.lstRy.RemoveAt(0);
                SPContainer.Sub(ref numericValue.cEle);
            }
            for (int intIndex = 0; intIndex < this.gsMatrix.Value.Height; intIndex++)
            {
                SPObjects.numericUpDown number = null;
                if (intIndex >= lstRy.Count)
                {
                    number = new SPObjects.numericUpDown(ref this.SPContainer);
                    number.Height = intButtonHeight;
                    number.Min = 0;
                    number.Max = 10000000;
                    number.ValueChanged = new EventHandler(this.nudR_valueChanged);
                    this.lstRy.Add(number);
                }
                else number = this.lstRy[intIndex];
                number.Heading = "Ry" + intIndex.ToString();
                number.Value = 1;
            }

            // The order Rc, Rx..., Ry... is the one ParseValidSolution, setResistorsToFactor, the
            // reset buttons and SeedAlgorithm all index by.
            this.lstResistors.Clear();
            this.lstResistors.Add(Rc);
            this.lstResistors.AddRange(lstRx);
            this.lstResistors.AddRange(lstRy);

            // One reset button per resistor; surplus ones are dropped from the front, and the rest
            // are kept as they are.
            while (this.lstResistor_Reset.Count > this.lstResistors.Count)
            {
                SPObjects.Button btn = this.lstResistor_Reset[0];
                this.lstResistor_Reset.RemoveAt(0);
                SPContainer.Sub(ref btn.cEle);
            }
            for (int intIndex = 0; intIndex < this.lstResistors.Count; intIndex++)
            {
                SPObjects.Button btn = null;
                if (intIndex >= lstResistor_Reset.Count)
                {
                    btn = new SPObjects.Button(ref SPContainer);
                    btn.Text = "!";
                    btn.AutoSize = true;
                    btn.BackColor = Color.Black;
                    btn.ForeColor = Color.White;
                    btn.MouseClick = btnResistorReset_Click;
                    this.lstResistor_Reset.Add(btn);
                }
                else btn = lstResistor_Reset[intIndex];
            }

            // The grid starts right of the row resistors at 130 + 60 + 3·15 = 235 px; the row wire
            // drawn by drawBackground ends at 140 + 15 + 60 + 15 = 230, 5 px before column 0.
            Point ptButtonStart = new Point(ptVcc.X + bmpResistor_Horizontal_Dull.Width + 3 * intVccResistorGap, 44);
            Point ptButtonSpacer = new Point(10, 5);
            // A new local grid shadows the field until it is stored at the end, so the old one can
            // still be read for reuse and removal.
            SPObjects.Button[,] btnArray = new SPObjects.Button[this.gsMatrix.Value.Width, this.gsMatrix.Value.Height];
            // With no previous grid both bounds are 0, and the removal loops below, which start at
            // the new width and height, do not run for any matrix wider and taller than one cell.
            int intMaxColumnIndex_OLD = (this.btnArray != null) ? this.btnArray.GetUpperBound(0) : 0;
            int intMaxRowIndex_OLD = (this.btnArray != null) ? this.btnArray.GetUpperBound(1) : 0;
            for (int intColumn = 0; intColumn < this.gsMatrix.Value.Width; intColumn++)
            {
                for (int intRow = 0; intRow < this.gsMatrix.Value.Height; intRow++)
                {
                    // Buttons whose index lies within the old grid are carried over; cells beyond
                    // it get new buttons.
                    if (this.btnArray != null && intColumn <= intMaxColumnIndex_OLD && intRow <= intMaxRowIndex_OLD) btnArray[intColumn, intRow] = this.btnArray[intColumn, intRow];
                    if (btnArray[intColumn, intRow] == null) btnArray[intColumn, intRow] = new SPObjects.Button(ref this.SPContainer);
                    btnArray[intColumn, intRow].Size = bmpPushButton_Dull.Size;
                    btnArray[intColumn, intRow].bmpDull = this.bmpPushButton_Dull;
                    btnArray[intColumn, intRow].bmpHighlight = this.bmpPushButton_Highlight;
                    // Cells are 20 by 20 with 10 px between columns and 5 between rows; cell (2,
                    // 1) lands at (235 + 2·30, 44 + 1·25) = (295, 69).
                    btnArray[intColumn, intRow].Location = new Point(ptButtonStart.X + intColumn * (btnArray[intColumn, intRow].Width + ptButtonSpacer.X), ptButtonStart.Y + intRow * (btnArray[intColumn, intRow].Height + ptButtonSpacer.Y));
                    // The Point tag marks this as a matrix button; btnUnderMouse and
                    // AnalogPin_Voltage read it back as the grid index.
                    btnArray[intColumn, intRow].Tag = new Point(intColumn, intRow);
                }
            }
            // Old buttons in columns beyond the new width, then in rows beyond the new height, are
            // unregistered from the container.
            for (int intColumn = this.gsMatrix.Value.Width; intColumn <= intMaxColumnIndex_OLD; intColumn++)
            {
                for (int intRow = 0; intRow <= intMaxRowIndex_OLD; intRow++)
                    SPContainer.Sub(ref this.btnArray[intColumn, intRow].cEle);
            }
            for (int intRow = this.gsMatrix.Value.Height; intRow <= intMaxRowIndex_OLD; intRow++)
            {
                for (int intColumn = 0; intColumn <= intMaxColumnIndex_OLD; intColumn++)
                    SPContainer.Sub(ref this.btnArray[intColumn, intRow].cEle);
            }
            // The field is swapped before placeObjects so its redraw already sees the new grid.
            this.btnArray = btnArray;
            placeObjects();
            // Released before the voltage rebuild and redraw.
            semBuildResistorObjects.Release();
            buildVoltageArray();
            drawBackground(true);
        }

        /// <summary>
        /// Reads a solution text: a column count, a row count, then width + height + 1 resistor
        /// values in Rc, Rx, Ry order, all split by chrSplitDelimiter. For 3 columns and 2 rows it
        /// takes 6 values: Rc, Rx0 to Rx2, Ry0 and Ry1. Fields are taken from the front of a list,
        /// so too few fields throw ArgumentOutOfRangeException and a non-numeric one
        /// FormatException; btnLoad_Solution_Click catches both.
        /// </summary>
        private void ParseValidSolution(string strValidSolutionInfo)
        {
            List<string> lstValidSolutionInfo = strValidSolutionInfo.Split(formButtonMatrixResistanceCalculator_2.chrSplitDelimiter).ToList();
            int intValidSolutionColumns = Convert.ToInt32(lstValidSolutionInfo[0]);
            lstValidSolutionInfo.RemoveAt(0);
            int intValidSolutionRows = Convert.ToInt32(lstValidSolutionInfo[0]);
            lstValidSolutionInfo.RemoveAt(0);

            this.gsMatrix.Value = new Size(intValidSolutionColumns, intValidSolutionRows);            
            // Rebuilds at the new size, which resets every input to 1 before the loaded values are
            // applied.
            BuildResistorObjects();
            int intResistorCount = this.gsMatrix.Value.Width + this.gsMatrix.Value.Height + 1;
            for (int intIndex = 0; intIndex < intResistorCount; intIndex++)
            {
                // Each value is parsed as a double and truncated, so 1500.7 becomes 1500; existing
                // entries are overwritten and missing ones appended.
                if (intIndex >= this.lstResistorLoadValues.Count) lstResistorLoadValues.Add((int)Convert.ToDouble(lstValidSolutionInfo[0]));
                else lstResistorLoadValues[intIndex] = (int)Convert.ToDouble(lstValidSolutionInfo[0]);
                lstValidSolutionInfo.RemoveAt(0);
            }
            // Drops leftovers from a larger earlier solution so the list matches this one; when
            // the counts are equal it removes nothing.
            if (lstResistorLoadValues.Count >= intResistorCount) lstResistorLoadValues.RemoveRange(intResistorCount, lstResistorLoadValues.Count - intResistorCount);
            // Writes the values into the inputs, scaled by the Factor input.
            setResistorsToFactor();
        }

        /// <summary>
        /// Does nothing unless Track is toggled on. Otherwise it matches the matrix to the search
        /// form's szMatrix, copies its lstBestSolution as the load values, applies the factor,
        /// clears the cached tables, rebuilds the voltages and flags the container for a visible
        /// refresh.
        /// </summary>
        public void TrackBestSolution()
        {
            if (this.btnTrackBestSolution.Toggled)
            {
                if (this.gsMatrix.Value.Width != formButtonMatrixResistanceCalculator_2.szMatrix.Width || this.gsMatrix.Value.Height != formButtonMatrixResistanceCalculator_2.szMatrix.Height)
                {
                    this.gsMatrix.Value = formButtonMatrixResistanceCalculator_2.szMatrix;
                }
                lstResistorLoadValues.Clear();
                // setResistorsToFactor pairs these values with lstResistors by index.
                lstResistorLoadValues.AddRange(formButtonMatrixResistanceCalculator_2.lstBestSolution);
                setResistorsToFactor();

                // Cleared so the next drawBackground rebuilds both tables from the new voltages.
                _bmpVoltageArray = null;
                _bmpVoltageVariance = null;
                buildVoltageArray();
                this.SPContainer.Building_Start();
                this.SPContainer.RecVisible_Changed = true;
                this.SPContainer.Building_Complete();
            }
        }
        /// <summary>
        /// Each input gets its load value times Factor / 10, truncated: load 471 with Factor 25
        /// gives 471·25/10 = 1177.5, stored as 1177. lstResistors must have at least as many
        /// entries as lstResistorLoadValues.
        /// </summary>
        private void setResistorsToFactor()
        {
            for (int intIndex = 0; intIndex < lstResistorLoadValues.Count; intIndex++) lstResistors[intIndex].Value = (int)(lstResistorLoadValues[intIndex] * nudFactor.Value / 10);
        }
        /// <summary>
        /// Returns 0 when no matrix button is under the mouse, which drawBackground uses to print
        /// its label in black; otherwise the divider voltage at 5 V for that button's column and
        /// row.
        /// </summary>
        private double AnalogPin_Voltage()
        {
            if (this.btnUnderMouse == null) return 0;
            else
            {
                Point ptIndex = (Point)this.btnUnderMouse.Tag;
                double Rx = this.lstRx[ptIndex.X].Value;
                double Ry = this.lstRy[ptIndex.Y].Value;
                double Rc = this.Rc.Value;
                return 5.0 * Rc / (Rx + Ry + Rc);
            }
        }

        /// <summary>
        /// Shorthand used by the event handlers.
        /// </summary>
        private void drawBackground()
        {
            drawBackground(true);
        }
        /// <summary>
        /// Paints the whole schematic into a new bitmap and installs it as the container's
        /// background: the Vcc rail with one row wire and Ry each, a vertical Rx under each column,
        /// the bus to Rc and the bar symbol, the analog node with its voltage, the two tables and
        /// the colour-code strip. The hovered matrix button's row, column and Rc path are drawn in
        /// red. Skips while the container is building or the picture is under 10 px either way.
        /// </summary>
        private void drawBackground(bool bolForceBuild)
        {
            if (SPContainer.BuildingInProgress) return;
            if (pic.Width < 10 || pic.Height < 10) return;
            this.SPContainer.Building_Start();
            // Three corner buttons anchor the layout: bottom-left and bottom-right span the bus,
            // and top-right sets where the tables go.
            SPObjects.Button btn_RxStart = this.btnArray[0, this.gsMatrix.Value.Height - 1];
            SPObjects.Button btn_RxFinish = this.btnArray[this.gsMatrix.Value.Width - 1, this.gsMatrix.Value.Height - 1];
            SPObjects.Button btn_RyStart = this.btnArray[this.gsMatrix.Value.Width - 1, 0];
            // The bus runs 2·15 + 60 + 10 = 100 px below the last row, leaving room for the Rx
            // resistors; a last-row bottom of 114 puts it at y 214.
            Point ptStart_2 = new Point(btn_RxStart.Left + btn_RxStart.Width / 2, btn_RxStart.Bottom + 2 * this.intVccResistorGap + this.bmpResistor_Vertical_Dull.Height + 10);
            Point ptFinish_2 = new Point(btn_RxFinish.Left + btn_RxFinish.Width / 2, ptStart_2.Y);
            int intVoltageArrayGap = 25;
            // Each get of a table returns a copy; this one of each is disposed once drawn.
            Bitmap bmpArray = bmpVoltageArray, bmpVariance = bmpVoltageVariance;
            // The canvas width: the right edge of the grid plus the wider of the two voltage
            // tables.
            int intWidthCircuit = btn_RyStart.Right + intVoltageArrayGap + ((bmpArray.Width > bmpVariance.Width) ? bmpArray.Width : bmpVariance.Width) + 5;
            // Two candidate heights, the tables stacked from the top row or the bus plus 4·15 + 60
            // = 120 px for Rc and the bars; the taller wins.
            int intHeightCircuit = btn_RyStart.Top + bmpArray.Height + bmpVariance.Height + 5;
            int intHeightRcResistor = ptStart_2.Y + 4 * this.intVccResistorGap + this.bmpResistor_Vertical_Dull.Height;
            int intHeight = (intHeightRcResistor > intHeightCircuit) ? intHeightRcResistor : intHeightCircuit;
            this.bmpBackground = new Bitmap(intWidthCircuit, intHeight);
            SPObjects.Button btnMouseOver = btnUnderMouse;
            // (-1, -1) matches no row or column, so nothing is red when no matrix button is
            // hovered.
            Point ptIndexMouseOver = (btnMouseOver != null) ? (Point)btnMouseOver.Tag : new Point(-1, -1);
            using (Graphics g = Graphics.FromImage(this.bmpBackground))
            {
                g.FillRectangle(Brushes.White, new RectangleF(0, 0, this.bmpBackground.Width, this.bmpBackground.Height));
                g.DrawString("Vcc", fntVcc, (btnMouseOver != null) ? Brushes.Red : Brushes.Black, ptVcc);
                // The rail runs from just under the Vcc label down to the last row's wire height.
                Point pt1 = new Point(ptVcc.X + 10, ptVcc.Y + 15);
                Point pt2 = new Point(pt1.X, btnArray[0, this.gsMatrix.Value.Height - 1].Bottom - this.bmpResistor_Horizontal_Dull.Height / 2);
                g.DrawLine(pBlackLine, pt1, pt2);
                int intR = 3;
                for (int intRow = 0; intRow < this.gsMatrix.Value.Height; intRow++)
                {
                    Point ptRow = new Point(pt1.X, btnArray[0, intRow].Bottom - this.bmpResistor_Horizontal_Dull.Height / 2);
                    Point pt3 = new Point(ptRow.X + intVccResistorGap, ptRow.Y);
                    Pen pLine = (intRow == ptIndexMouseOver.Y) ? pRedLine : pBlackLine;
                    // Junction dots mark where a row wire leaves the rail; the last row has none
                    // because the rail ends there.
                    if (intRow < this.gsMatrix.Value.Height - 1) g.DrawEllipse(pLine, new RectangleF(ptRow.X - intR, ptRow.Y - intR, 2 * intR, 2 * intR));
                    g.DrawLine(pLine, ptRow, pt3);
                    // The hovered row also reddens the rail from Vcc down to it.
                    if (intRow == ptIndexMouseOver.Y) g.DrawLine(pRedLine, pt1, ptRow);
                    g.DrawImage((intRow == ptIndexMouseOver.Y) ? bmpResistor_Horizontal_Highlight : bmpResistor_Horizontal_Dull, new Point(pt3.X, pt3.Y - this.bmpResistor_Horizontal_Dull.Height / 2));
                    Point pt4 = new Point(pt3.X + this.bmpResistor_Horizontal_Dull.Width, pt3.Y);
                    Point pt5 = new Point(pt4.X + intVccResistorGap, pt4.Y);
                    g.DrawLine(pLine, pt4, pt5);
                    string strText = "Ry" + intRow.ToString() + "=" + this.lstRy[intRow].Value.ToString();
                    Size szText = TextRenderer.MeasureText(strText, fntResistorNames);
                    // The label is centred over the resistor, 5 px above it.
                    Point ptLocationText = new Point(pt3.X + (this.bmpResistor_Horizontal_Dull.Width - szText.Width) / 2, pt3.Y - szText.Height - 5);
                    g.DrawString(strText, fntResistorNames, (ptIndexMouseOver.Y == intRow) ? Brushes.Red : Brushes.Black, ptLocationText);
                }
                g.DrawLine(pBlackLine, ptStart_2, ptFinish_2);
                for (int intColumn = 0; intColumn < this.gsMatrix.Value.Width; intColumn++)
                {
                    SPObjects.Button btnx = this.btnArray[intColumn, this.gsMatrix.Value.Height - 1];
                    // Each column's Rx hangs intMatrixButtonGap below its bottom button.
                    Point ptColumn = new Point(btnx.Left + btnx.Width / 2, btnx.Bottom + this.intMatrixButtonGap);
                    Point pt3 = new Point(ptColumn.X, ptColumn.Y);
                    Pen pLine = (intColumn == ptIndexMouseOver.X) ? pRedLine : pBlackLine;
                    g.DrawLine(pLine, ptColumn, pt3);
                    Point pt4 = new Point(ptColumn.X - this.bmpResistor_Vertical_Dull.Width / 2, pt3.Y);
                    g.DrawImage((intColumn == ptIndexMouseOver.X) ? this.bmpResistor_Vertical_Highlight : this.bmpResistor_Vertical_Dull, pt4);
                    string strText = "Rx" + intColumn.ToString() + "=" + this.lstRx[intColumn].Value.ToString();
                    Size szText = TextRenderer.MeasureText(strText, fntResistorNames);
                    // The label is drawn flat on its own bitmap, turned 90° and placed right of
                    // the resistor, centred on its height; that bitmap is disposed once copied.
                    Bitmap bmpSpin = new Bitmap(szText.Width, szText.Height);
                    using (Graphics g1 = Graphics.FromImage(bmpSpin))
                    {
                        g1.FillRectangle(Brushes.White, new RectangleF(0, 0, bmpSpin.Width, bmpSpin.Height));
                        g1.DrawString(strText, fntResistorNames, (intColumn == ptIndexMouseOver.X) ? Brushes.Red : Brushes.Black, new Point(0, 0));
                    }
                    bmpSpin.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    Point pt5 = new Point(pt4.X + this.bmpResistor_Vertical_Dull.Width, pt4.Y + (this.bmpResistor_Vertical_Dull.Height - bmpSpin.Height) / 2);
                    g.DrawImage(bmpSpin, pt5);
                    bmpSpin.Dispose();
                    Point pt6 = new Point(ptColumn.X, pt4.Y + this.bmpResistor_Vertical_Dull.Height);
                    Point pt7 = new Point(pt6.X, ptStart_2.Y);
                    g.DrawLine(pLine, pt6, pt7);
                    // Dots on the bus at every column but the last, where the bus ends.
                    if (intColumn < this.gsMatrix.Value.Width - 1) g.DrawEllipse(pLine, new Rectangle(pt7.X - intR, pt7.Y - intR, 2 * intR, 2 * intR));
                    if (intColumn == ptIndexMouseOver.X)
                    {
                        // Red runs along the bus from the hovered column back to column 0, where
                        // Rc hangs.
                        g.DrawLine(pRedLine, pt7, ptStart_2);
                    }
                }

                //Rc and Vcc
                Pen pLine2 = (btnMouseOver != null) ? pRedLine : pBlackLine;
                // Rc hangs 15 px under the bus at column 0 and turns red whenever any matrix
                // button is hovered.
                Point pt8 = new Point(ptStart_2.X, ptStart_2.Y + this.intVccResistorGap);
                g.DrawLine(pLine2, ptStart_2, pt8);
                Point pt9 = new Point(pt8.X - this.bmpResistor_Vertical_Dull.Width / 2, pt8.Y);
                g.DrawImage((btnUnderMouse != null) ? this.bmpResistor_Vertical_Highlight : this.bmpResistor_Vertical_Dull, pt9);

                //Rc
                string strText2 = "Rc=" + Rc.Value.ToString();
                Size szText2 = TextRenderer.MeasureText(strText2, fntResistorNames);
                Bitmap bmpSpin2 = new Bitmap(szText2.Width, szText2.Height);
                using (Graphics g1 = Graphics.FromImage(bmpSpin2))
                {
                    g1.FillRectangle(Brushes.White, new RectangleF(0, 0, bmpSpin2.Width, bmpSpin2.Height));
                    g1.DrawString(strText2, fntResistorNames, (btnUnderMouse != null) ? Brushes.Red : Brushes.Black, new Point(0, 0));
                }
                bmpSpin2.RotateFlip(RotateFlipType.Rotate90FlipNone);
                Point pt10 = new Point(pt9.X + this.bmpResistor_Vertical_Dull.Width, pt9.Y + (this.bmpResistor_Vertical_Dull.Height - bmpSpin2.Height) / 2);
                g.DrawImage(bmpSpin2, pt10);
                bmpSpin2.Dispose();

                //Vcc drop
                Point pt11 = new Point(pt8.X, pt8.Y + this.bmpResistor_Vertical_Dull.Height);
                Point pt12 = new Point(pt11.X, pt11.Y + this.intVccResistorGap);
                g.DrawLine(pLine2, pt11, pt12);
                // Four bars, each 15/2 px lower and 0.7 times as wide as the one before after
                // truncation: half-widths 15, 10, 7 and 4 at offsets 0, 7, 15 and 22.
                int intBarHalfWidth = this.intVccResistorGap;
                for (int intIndex = 0; intIndex <= 3; intIndex++)
                {
                    int intBarY = pt12.Y + intIndex * this.intVccResistorGap / 2;
                    Point pt13 = new Point(pt12.X - intBarHalfWidth, intBarY);
                    Point pt14 = new Point(pt12.X + intBarHalfWidth, intBarY);
                    g.DrawLine(pLine2, pt13, pt14);
                    intBarHalfWidth = (int)(intBarHalfWidth * 0.7);
                }

                //Vcc to RC
                Point pt15 = new Point(ptStart_2.X - 3 * this.intVccResistorGap, ptStart_2.Y);
                // The analog node sits 45 px left of the bus start, joined to it by a black wire.
                g.DrawLine(pBlackLine, pt15, ptStart_2);

                //Analog to Rc
                g.DrawEllipse(pBlackLine, new RectangleF(pt15.X - intR, pt15.Y - intR, 2 * intR, 2 * intR));

                //Analog voltage
                double dblAnalogVoltage = AnalogPin_Voltage();
                // Eight decimals; printed black at 0, which comes from no hovered button, and red
                // otherwise.
                string strAnalogVoltage = dblAnalogVoltage.ToString(strDoubleFormat) + " Volts";
                Size szAnalogVoltage = TextRenderer.MeasureText(strAnalogVoltage, fntVcc);
                Point ptAnalogVoltage = new Point(pt15.X - szAnalogVoltage.Width / 2, pt15.Y - szAnalogVoltage.Height - 5);
                g.DrawString(strAnalogVoltage, fntVcc, (dblAnalogVoltage == 0) ? Brushes.Black : Brushes.Red, ptAnalogVoltage);

                //Voltage Array
                g.DrawImage(bmpArray, new Point(intVoltageArrayGap + btn_RyStart.Right, btn_RyStart.Top));

                // The gap table goes 5 px under the voltage table.
                g.DrawImage(bmpVariance, new Point(intVoltageArrayGap + btn_RyStart.Right, 5 + btn_RyStart.Top + bmpArray.Height));
                bmpArray.Dispose();
                bmpVariance.Dispose();

                // The colour-code strip sits in the top-left corner.
                g.DrawImage(bmpResistanceColorCodes, new Point(5, 0));

            }
            // The final bitmap is at least the size of the picture, so the area beyond the
            // schematic is white too.
            Bitmap bmpTemp = new Bitmap((this.bmpBackground.Width > this.pic.Width) ? this.bmpBackground.Width : this.pic.Width, (this.bmpBackground.Height > this.pic.Height) ? this.bmpBackground.Height : this.pic.Height);
            using (Graphics g1 = Graphics.FromImage(bmpTemp))
            {
                g1.FillRectangle(Brushes.White, new Rectangle(0, 0, bmpTemp.Width, bmpTemp.Height));
                g1.DrawImage(this.bmpBackground, new Point(0, 0));
            }
            this.bmpBackground.Dispose();
            this.bmpBackground = bmpTemp;
            // The last drawing's background is shown no more once this one replaces it.
            if (this.SPContainer.BackgroundImage != null) this.SPContainer.BackgroundImage.Dispose();
            this.SPContainer.BackgroundImage = this.bmpBackground;
            this.SPContainer.Building_Complete();
        }

        /// <summary>
        /// These go through Collapsed so each change also resizes the box.
        /// </summary>
        private void ToggleCollapsed()
        {
            Collapsed = !Collapsed;
        }
        private void Collapse()
        {
            Collapsed = true;
        }
        private void Expand()
        {
            Collapsed = false;
        }

        /// <summary>
        /// These only set the stored flag; no size or layout change follows.
        /// </summary>
        private void grbVSToggleCollapsed()
        {
            grbVSCollapsed = !grbVSCollapsed;
        }
        private void grbVSCollapse()
        {
            grbVSCollapsed = true;
        }
        private void grbVSExpand()
        {
            grbVSCollapsed = false;
        }

        /// <summary>
        /// Lays out the toolbar and inputs down the left, sizes the picture to the box, clears the
        /// cached tables, redraws and sets the scroll area to the background's size.
        /// bolIgnoreChanges stops nested calls while a pass runs; GroupboxCalculator_SizeChanged
        /// clears it first so a resize always gets a pass.
        /// </summary>
        public void placeObjects()
        {
            if (this.bolIgnoreChanges) return;
            this.bolIgnoreChanges = true;
            // Cleared so the redraw below rebuilds both tables.
            this._bmpVoltageArray = this._bmpVoltageVariance = null;
            this.SPContainer.Building_Start();
            this.Location = new Point(5, 5);
            this.pic.Location = new Point(10, 15);
            // The picture is inset 10 px left and right and starts 15 px down, leaving 10 px
            // below.
            this.pic.Size = new Size(this.Width - 2 * this.pic.Left, this.Height - this.pic.Left - 15);

            // Buttons sit in two rows from (5, 25), each placed at the right edge of the one
            // before.
            this.btnTrackBestSolution.Location = new Point(5, 25);
            this.btnLoad_Solution.Location = new Point(btnTrackBestSolution.Right, btnTrackBestSolution.Top);
            this.btnSeed_Solution.Location = new Point(btnLoad_Solution.Right, btnTrackBestSolution.Top);
            this.btnCopyImage.Location = new Point(btnTrackBestSolution.Left, btnTrackBestSolution.Bottom);
            this.btnArduinoCode.Location = new Point(btnCopyImage.Right, btnCopyImage.Top);

            gsMatrix.Text = "Matrix Size";
            this.gsMatrix.Size = new Size(80, 50);
            this.gsMatrix.Location = new Point(btnTrackBestSolution.Left, btnCopyImage.Bottom);

            this.nudFactor.Location = new Point(this.gsMatrix.Left,this.gsMatrix.Bottom+5);

            this.Rc.Location = new Point(this.nudFactor.Left,this.nudFactor.Bottom + 10);

            // Rx inputs are stacked directly, then a 5 px gap, then the Ry inputs, all in one
            // column under Rc.
            Point ptlocation = new Point(Rc.Left, Rc.Bottom + 5);
            for (int intIndex = 0; intIndex < this.lstRx.Count; intIndex++)
            {
                this.lstRx[intIndex].Left = ptlocation.X;
                this.lstRx[intIndex].Top = ptlocation.Y;
                ptlocation.Y = lstRx[intIndex].Bottom;
            }
            ptlocation.Y = ptlocation.Y + 5;
            for (int intIndex = 0; intIndex < lstRy.Count; intIndex++)
            {
                this.lstRy[intIndex].Left = ptlocation.X;
                this.lstRy[intIndex].Top = ptlocation.Y;
                ptlocation.Y = lstRy[intIndex].Bottom;
            }
            // Each reset button goes right of the resistor with the same index; the double bound
            // stops at the shorter of the two lists.
            for (int intIndex = 0; intIndex < lstResistor_Reset.Count && intIndex < lstResistors.Count; intIndex++)
            {
                lstResistor_Reset[intIndex].Location = new Point(lstResistors[intIndex].Right, lstResistors[intIndex].Top);
            }
            
            SPContainer.RecVisible_Changed = true;
            SPContainer.Building_Complete();

            drawBackground(true);
            // The scroll area follows the drawn background, or the picture when nothing has been
            // drawn yet.
            this.SPContainer.recSPArea = new Rectangle(new Point(0, 0), (bmpBackground != null) ? bmpBackground.Size : pic.Size);
            bolIgnoreChanges = false;
        }
        /// <summary>
        /// Collapsed: 15 px tall, just the header, and sent behind. Expanded: fills the main form
        /// below this box's top, less szForm, and brought to the front. Width follows the form
        /// either way.
        /// </summary>
        private void Size_Set()
        {
            if (bolCollapsed)
            {
                this.Height = 15;
                this.SendToBack();
            }
            else
            {
                this.Height = formButtonMatrixResistanceCalculator_2.instance.Height - this.Top - formButtonMatrixResistanceCalculator_2.szForm.Height;
                this.BringToFront();
            }            
            this.Width = formButtonMatrixResistanceCalculator_2.instance.Width - this.Left - formButtonMatrixResistanceCalculator_2.szForm.Width + 5;
        }

        /// <summary>
        /// Maps 0 to 5 V onto counts by dividing by 5 and multiplying by 1024, truncated: 2.5 V
        /// gives 512, 1.6667 V gives 341.
        /// </summary>
        private int ArduinoCode_AnalogVoltage(double dblVoltage)
        {
            return (int)((dblVoltage / 5.0) * 1024);
        }
        /// <summary>
        /// Puts an Arduino sketch on the clipboard that reads pin A0 and prints the grid index
        /// whenever it changes. Buttons_Handle is an if/else chain over the voltages in ascending
        /// order, each with an open window around its expected reading, falling back to (-1, -1).
        /// Reads dblVoltageArray and dblLeastVariance as they stand, so both should reflect the
        /// current inputs.
        /// </summary>
        private void ArduinoCode_Write()
        {
            // Lines are joined with CRLF.
            string strCode = "";
            strCode += "const int pinBtns = A0;";
            strCode += "\r\n";
            strCode += "\r\nclass Point";
            strCode += "\r\n{";
            strCode += "\r\n  public :";
            strCode += "\r\n\tint X = 0;";
            strCode += "\r\n\tint Y = 0;";
            strCode += "\r\n\tPoint(int intX, int intY);";
            strCode += "\r\n\tPoint();";
            strCode += "\r\n};";
            strCode += "\r\n";
            strCode += "\r\nPoint::Point(){}";
            strCode += "\r\nPoint::Point(int intX, int intY)";
            strCode += "\r\n{";
            strCode += "\r\n\tX= intX;";
            strCode += "\r\n\tY = intY;";
            strCode += "\r\n}";
            strCode += "\r\n";
            strCode += "\r\nPoint btnIndex_OLD = Point(0, 0);";
            strCode += "\r\n";
            strCode += "\r\nPoint Buttons_Handle()";
            strCode += "\r\n{";
            strCode += "\r\n  int intVoltageInput = analogRead(pinBtns);";

            // The tolerance window comes from the smallest gap between voltages. dblLeastVariance
            // is set only when bmpVoltageVariance is built, so it stays at 0 until the table has
            // been drawn once. The window is half the gap on each side, so neighbouring windows
            // meet. A gap of 0.1 V gives 20 counts, and the window is then +/-10.
            int intLeastVariance = (int)(1024 * (dblLeastVariance / 5.0));
            int intLeastHalfVariance = intLeastVariance / 2; //To catch all in between voltages the analog pin is getting
            List<classArduinoButton> lstArduinoButtons = new List<classArduinoButton>();
            for (int intColumn = 0; intColumn < gsMatrix.Value.Width; intColumn++)
            {
                // One entry per cell, holding its voltage and [column, row] index.
                for (int intRow = 0; intRow < gsMatrix.Value.Height; intRow++) lstArduinoButtons.Add(new classArduinoButton(dblVoltageArray[intColumn, intRow], new Point(intColumn, intRow)));
            }
            // Sorted so the chain tests windows from the lowest voltage upward.
            lstArduinoButtons = lstArduinoButtons.OrderBy(btn => btn.Voltage).ToList();
            for (int intIndex = 0; intIndex < lstArduinoButtons.Count; intIndex++)
            {
                if (intIndex > 0) strCode += "\r\n  else if ";
                else strCode += "\r\n  if ";

                int intAnalogInput = ArduinoCode_AnalogVoltage(lstArduinoButtons[intIndex].Voltage);
                int intAnalogInput_Left = intAnalogInput - intLeastHalfVariance;
                int intAnalogInput_Right = intAnalogInput + intLeastHalfVariance;
                // Bounds are exclusive: for 2.5 V (512) and a half window of 10 the test is
                // reading > 502 and < 522.
                strCode += "(intVoltageInput > " + intAnalogInput_Left.ToString() + " && intVoltageInput < " + intAnalogInput_Right.ToString() + ")";
                strCode += "\r\n    return Point(" + lstArduinoButtons[intIndex].ptIndex.X.ToString() + ", " + lstArduinoButtons[intIndex].ptIndex.Y.ToString() + ");";
            }

            // Any reading outside every window yields (-1, -1).
            strCode += "\r\n  else return Point(-1,-1);";
            strCode += "\r\n}";
            strCode += "\r\n\r\nvoid setup()";
            strCode += "\r\n{";
            strCode += "\r\n  Serial.begin(9600);";
            strCode += "\r\n  pinMode(pinBtns, INPUT);";
            strCode += "\r\n}";
            strCode += "\r\n\r\nvoid loop()";
            strCode += "\r\n{";
            strCode += "\r\n  delay(5);";
            strCode += "\r\n  Point btnIndex = Buttons_Handle();";
            // The sketch polls every 5 ms and prints only when the index differs from the last
            // one.
            strCode += "\r\n  if (btnIndex.X != btnIndex_OLD.X || btnIndex.Y != btnIndex_OLD.Y)";
            strCode += "\r\n   {";
            strCode += "\r\n    btnIndex_OLD = btnIndex;";
            strCode += "\r\n    String strPrint = \"(\" + String(btnIndex.X) + \", \" + String(btnIndex.Y) + \")\";";
            strCode += "\r\n    Serial.println(strPrint);";
            strCode += "\r\n   }";
            strCode += "\r\n}";
            // Replaces whatever text the clipboard held.
            Clipboard.SetText(strCode);
        }

        #region properties
        /// <summary>
        /// Cached table of cell voltages: a header row of column numbers, a 30 px gutter of row
        /// numbers, and five-decimal values in cells sized from the text " 0.000V ". A 3 by 3
        /// matrix with 60 by 16 cells gives a 210 by 64 bitmap. Each get returns a new copy of the
        /// cache.
        /// </summary>
        Bitmap bmpVoltageArray
        {
            get
            {
                if (this._bmpVoltageArray == null)
                {
                    int intRowGap = 30;
                    Size szItem = TextRenderer.MeasureText(" 0.000V ", fntVcc);
                    this._bmpVoltageArray = new Bitmap(szItem.Width * this.gsMatrix.Value.Width + intRowGap, szItem.Height * (1 + this.gsMatrix.Value.Height));
                    using (Graphics g = Graphics.FromImage(this._bmpVoltageArray))
                    {
                        g.FillRectangle(Brushes.White, new RectangleF(0, 0, this._bmpVoltageArray.Width, this._bmpVoltageArray.Height));
                        g.DrawRectangle(new Pen(Color.Black, 2), new Rectangle(0, 0, this._bmpVoltageArray.Width - 1, this._bmpVoltageArray.Height - 1));
                        for (int intColumn = 0; intColumn < this.gsMatrix.Value.Width; intColumn++)
                            g.DrawString(intColumn.ToString(), fntVcc, Brushes.DarkGray, new Point(szItem.Width * intColumn + intRowGap, 0));
                        for (int intRow = 0; intRow < this.gsMatrix.Value.Height; intRow++)
                            g.DrawString(intRow.ToString(), fntVcc, Brushes.DarkGray, new Point(0, szItem.Height * (1 + intRow)));
                        for (int intColumn = 0; intColumn < this.gsMatrix.Value.Width; intColumn++)
                        {
                            for (int intRow = 0; intRow < this.gsMatrix.Value.Height; intRow++)
                            {
                                Point ptLocation = new Point(intColumn * szItem.Width + intRowGap, (intRow + 1) * szItem.Height);
                                // A cell whose value cannot be read, as when dblVoltageArray is
                                // smaller than the current matrix, is left blank and logged.
                                try
                                {
                                    g.DrawString(dblVoltageArray[intColumn, intRow].ToString("0.00000"), fntVcc, Brushes.Black, ptLocation);
                                }
                                catch (Exception e)
                                {
                                    Debug.Print("bmpVoltageArray get() Error:" + e.Message);
                                }
                            }
                        }
                    }
                }
                return new Bitmap(_bmpVoltageArray);
            }
        }
        /// <summary>
        /// Cached list of voltages in ascending order, one line each with its index, voltage and
        /// gap to the one before, under a first line with the scaled sum and the smallest gap.
        /// Building it sorts lstVoltages in place and refreshes dblLeastVariance and
        /// dblSumVariance. Lines go into columns whose count depends on the voltage table's width,
        /// then are reflowed toward a square when the shape gets too tall or too wide.
        /// </summary>
        Bitmap bmpVoltageVariance
        {
            get
            {
                if (this._bmpVoltageVariance == null)
                {
                    // Sorting replaces the field, so later readers of lstVoltages see ascending
                    // order, not column by column.
                    this.lstVoltages = lstVoltages.OrderBy(num => num, new ObdeRen.Compare_Double()).ToList();
                    List<double> lstLeastToGreatestVariance = new List<double>();
                    lstLeastToGreatestVariance.Add(this.lstVoltages[0]);
                    // Reset before the ref call, so whatever Calculate_VoltageVariance leaves in
                    // them is what is shown and what ArduinoCode_Write uses.
                    dblLeastVariance = Double.MaxValue;
                    dblSumVariance = 0;
                    formButtonMatrixResistanceCalculator_2.Calculate_VoltageVariance(ref this.lstVoltages, ref dblLeastVariance, ref dblSumVariance);
                    for (int intIndex = 1; intIndex < lstVoltages.Count; intIndex++)
                    {
                        double dblVariance = Math.Abs(this.lstVoltages[intIndex] - this.lstVoltages[intIndex - 1]);
                        lstLeastToGreatestVariance.Add(dblVariance);
                    }
                    // The sum is rescaled from the search form's dblVcc to the 5 V used here: 5 /
                    // dblVcc · sum.
                    string strFirstLine = "Sum:" + (5.0 / formButtonMatrixResistanceCalculator_2.dblVcc * dblSumVariance).ToString(strDoubleFormat) + " Min:" + dblLeastVariance.ToString(strDoubleFormat);
                    Size szFirstLine = TextRenderer.MeasureText(strFirstLine, fntVcc);

                    // A line with the largest index, used only as the template for measuring.
                    string strLongestLine = (lstLeastToGreatestVariance.Count).ToString() + ") " + this.lstVoltages[0].ToString(strDoubleFormat) + "V     " + lstLeastToGreatestVariance[0].ToString(strDoubleFormat) + "V";
                    Size szLongestLine = TextRenderer.MeasureText(strLongestLine, fntVcc);
                    // The division is done in integers before the cast, so Ceiling has nothing to
                    // round: a 400 px table and a 180 px line plus 15 give 2 columns. It is 0 when
                    // one line is wider than the table.
                    int intNumOfColumns = (int)Math.Ceiling((double)(bmpVoltageArray.Width / (szLongestLine.Width + 15)));

                    int intNumOfRows = 0;
                    bool bolRatioOutOfRange = false;
                    Size szMargin = new Size(15, 3);
                    Size szImageSize = new Size();
                    // Zero columns: fall back to one column holding every line and force the
                    // reflow below.
                    if (intNumOfColumns == 0)
                    {
                        bolRatioOutOfRange = true;
                        szImageSize = new Size(szLongestLine.Width, (1 + lstVoltages.Count) * szLongestLine.Height);
                    }
                    else
                    {
                        // These are lines per text column.
                        intNumOfRows = (int)Math.Ceiling((double)lstVoltages.Count / intNumOfColumns);
                        if (intNumOfRows < 1)
                        {
                            intNumOfRows = 1;
                            intNumOfColumns = lstLeastToGreatestVariance.Count;
                        }

                        szImageSize = new Size(intNumOfColumns * (szLongestLine.Width + szMargin.Width), intNumOfRows * (szLongestLine.Height + szMargin.Height) + szFirstLine.Height);
                        double dblRatioSize = (double)szImageSize.Height / szImageSize.Width;

                        // The shape counts as out of range when height over width is above 2 or
                        // below 0.5.
                        bolRatioOutOfRange = (dblRatioSize > 2 || dblRatioSize < 1.0 / 2.0);
                    }
                    // Reflow toward a square of the same area: 16 lines of 100 by 15 in one column
                    // make a 100 by 255 box, area 25500, side about 159.7, so ceil(159.7 / 100) =
                    // 2 columns of 8 rows.
                    if (bolRatioOutOfRange)
                    {
                        double dblArea = (double)szImageSize.Width * szImageSize.Height;
                        double dblLocalSide = Math.Sqrt(dblArea);
                        intNumOfColumns = (int)Math.Ceiling(dblLocalSide / szLongestLine.Width);
                        intNumOfRows = (int)Math.Ceiling((double)lstVoltages.Count / intNumOfColumns);
                        if (intNumOfRows < 1)
                        {
                            intNumOfRows = 1;
                            intNumOfColumns = lstLeastToGreatestVariance.Count;
                        }

                        szImageSize = new Size(intNumOfColumns * (szLongestLine.Width + szMargin.Width), intNumOfRows * (szLongestLine.Height + szMargin.Height) + szFirstLine.Height);
                    }

                    this._bmpVoltageVariance = new Bitmap(szImageSize.Width, szImageSize.Height);
                    using (Graphics g = Graphics.FromImage(this._bmpVoltageVariance))
                    {
                        g.FillRectangle(Brushes.White, new RectangleF(0, 0, this._bmpVoltageVariance.Width, this._bmpVoltageVariance.Height));
                        g.DrawRectangle(new Pen(Color.Black, 2), new Rectangle(0, 0, this._bmpVoltageVariance.Width - 1, this._bmpVoltageVariance.Height - 1));
                        g.DrawString(strFirstLine, fntVcc, Brushes.Black, new Point(2, 2));
                        for (int intIndex = 0; intIndex < lstVoltages.Count; intIndex++)
                        {
                            string strLine = intIndex.ToString() + ") " + lstVoltages[intIndex].ToString(strDoubleFormat) + "V     " + lstLeastToGreatestVariance[intIndex].ToString(strDoubleFormat) + "V";
                            // Lines fill each column top to bottom before moving right.
                            int intColumnIndex = intIndex / intNumOfRows;
                            int intRowIndex = intIndex % intNumOfRows;
                            Point ptLocation = new Point(intColumnIndex * (szLongestLine.Width + 15), szFirstLine.Height + szMargin.Height + intRowIndex * (szLongestLine.Height + 2));
                            g.DrawString(strLine, fntVcc, Brushes.Black, ptLocation);
                        }
                    }
                }
                return new Bitmap(_bmpVoltageVariance);
            }
        }
        /// <summary>
        /// Cached strip of ten swatches for digits 0 to 9 in the standard resistor colour code,
        /// each three digit-widths wide. Digit 9, white, is only outlined so it shows on the white
        /// page; 0 and 1 get white numerals for contrast on black and brown.
        /// </summary>
        Bitmap bmpResistanceColorCodes
        {
            get
            {
                if (this._bmpResistanceColorCodes == null)
                {
                    Color[] colors = { Color.Black, Color.Brown, Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.Blue, Color.Violet, Color.Gray, Color.White };
                    Size szSpinValue = TextRenderer.MeasureText("0", fntVcc);
                    szSpinValue.Width = szSpinValue.Width * 3;
                    this._bmpResistanceColorCodes = new Bitmap(szSpinValue.Width * colors.Length, szSpinValue.Height);
                    using (Graphics g = Graphics.FromImage(this._bmpResistanceColorCodes))
                    {
                        for (int intIndex = 0; intIndex < colors.Length; intIndex++)
                        {
                            Rectangle rec = new Rectangle(szSpinValue.Width * intIndex, 0, szSpinValue.Width, szSpinValue.Height);
                            if (intIndex == 9) g.DrawRectangle(Pens.Black, new Rectangle(rec.Left, rec.Top, rec.Width - 1, rec.Height - 1));
                            else g.FillRectangle(new SolidBrush(colors[intIndex]), rec);
                            string strText = intIndex.ToString();
                            Size sz = TextRenderer.MeasureText(strText, fntVcc);
                            g.DrawString(strText, fntVcc, (intIndex < 2) ? Brushes.White : Brushes.Black, new Point(rec.Left + (rec.Width - sz.Width) / 2, rec.Top + (rec.Height - sz.Height) / 2));
                        }
                    }
                }
                return new Bitmap(_bmpResistanceColorCodes);
            }
        }

        /// <summary>
        /// 20 by 15 base of the button symbol: a 3 px vertical stem and a solid black block from y
        /// 10 down to the bottom.
        /// </summary>
        Bitmap bmpPushButton_Base
        {
            get
            {
                if (this._bmpPushButton_Base == null)
                {
                    this._bmpPushButton_Base = new Bitmap(20, 15);
                    using (Graphics g = Graphics.FromImage(this._bmpPushButton_Base))
                    {
                        //fill
                        g.FillRectangle(Brushes.White, new RectangleF(0, 0, this._bmpPushButton_Base.Width, this._bmpPushButton_Base.Height));
                        //lines
                        int intWidth = 3;
                        int intHeight = 10;
                        g.DrawLine(new Pen(Color.Black, intWidth), new Point(_bmpPushButton_Base.Width / 2 - intWidth / 2, 0), new Point(_bmpPushButton_Base.Width / 2 - intWidth / 2, _bmpPushButton_Base.Height));
                        g.FillRectangle(Brushes.Black, new RectangleF(0, intHeight, this._bmpPushButton_Base.Width, this._bmpPushButton_Base.Height - intHeight));
                    }
                }
                return new Bitmap(_bmpPushButton_Base);
            }
        }
        /// <summary>
        /// Resting symbol: the base at the top of a 20 by 20 bitmap, with a line along the bottom
        /// edge.
        /// </summary>
        Bitmap bmpPushButton_Dull
        {
            get
            {
                if (this._bmpPushButton_Dull == null)
                {
                    this._bmpPushButton_Dull = new Bitmap(20, 20);
                    using (Graphics g = Graphics.FromImage(this._bmpPushButton_Dull))
                    {
                        g.FillRectangle(Brushes.White, new RectangleF(0, 0, this._bmpPushButton_Dull.Width, this._bmpPushButton_Dull.Height));
                        g.DrawImage(bmpPushButton_Base, new Point(0, 0));
                        g.DrawLine(new Pen(Color.Black, 2), new Point(0, _bmpPushButton_Dull.Height), new Point(_bmpPushButton_Dull.Width, _bmpPushButton_Dull.Height));
                    }
                }
                return new Bitmap(_bmpPushButton_Dull);
            }
        }

        /// <summary>
        /// Highlight symbol: the same base drawn 5 px lower, with no bottom line.
        /// </summary>
        Bitmap bmpPushButton_Highlight
        {
            get
            {
                if (this._bmpPushButton_Highlight == null)
                {
                    this._bmpPushButton_Highlight = new Bitmap(20, 20);
                    using (Graphics g = Graphics.FromImage(this._bmpPushButton_Highlight))
                    {
                        g.FillRectangle(Brushes.White, new RectangleF(0, 0, this._bmpPushButton_Highlight.Width, this._bmpPushButton_Highlight.Height));
                        g.DrawImage(bmpPushButton_Base, new Point(0, 5));
                    }
                }
                return new Bitmap(_bmpPushButton_Highlight);
            }
        }

        /// <summary>
        /// 60 by 10 zigzag with a step of 60 / 11 = 5 px: a lead from (0, 5) to (2, 10), five peaks
        /// with tops at x 7, 17, 27, 37 and 47 and bottoms at 12, 22, 32, 42 and 52, then a lead
        /// from (52, 10) to (60, 5).
        /// </summary>
        Bitmap bmpResistor_Horizontal_Dull
        {
            get
            {
                if (this._bmpResistor_Horizontal_Dull == null)
                {
                    //resistor
                    this._bmpResistor_Horizontal_Dull = new Bitmap(60, 10);
                    int intGap = _bmpResistor_Horizontal_Dull.Width / 11;
                    using (Graphics g = Graphics.FromImage(this._bmpResistor_Horizontal_Dull))
                    {
                        g.FillRectangle(Brushes.White, new RectangleF(0, 0, this._bmpResistor_Horizontal_Dull.Width, this._bmpResistor_Horizontal_Dull.Height));
                        Pen p = new Pen(Color.Black, 3);
                        Point[] pts = new Point[2];
                        pts[0] = new Point(0, _bmpResistor_Horizontal_Dull.Height / 2);
                        pts[1] = new Point(intGap / 2, _bmpResistor_Horizontal_Dull.Height);
                        g.DrawLine(p, pts[0], pts[1]);
                        pts[0].Y = 0;
                        for (int intIndex = 0; intIndex < 5; intIndex++)
                        {
                            pts[0].X = pts[1].X + intGap;
                            g.DrawLine(p, pts[0], pts[1]);
                            pts[1].X = pts[0].X + intGap;
                            g.DrawLine(p, pts[0], pts[1]);
                        }
                        pts[0].X = _bmpResistor_Horizontal_Dull.Width;
                        pts[0].Y = _bmpResistor_Horizontal_Dull.Height / 2;
                        g.DrawLine(p, pts[0], pts[1]);
                    }
                }
                return new Bitmap(_bmpResistor_Horizontal_Dull);
            }
        }
        /// <summary>
        /// A 10 by 60 copy of the horizontal resistor turned 90°, made once and cached.
        /// </summary>
        Bitmap bmpResistor_Vertical_Dull
        {
            get
            {
                if (this._bmpResistor_Vertical_Dull == null)
                {
                    this._bmpResistor_Vertical_Dull = new Bitmap(bmpResistor_Horizontal_Dull);
                    this._bmpResistor_Vertical_Dull.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }
                return new Bitmap(_bmpResistor_Vertical_Dull);
            }
        }

        /// <summary>
        /// Same zigzag as bmpResistor_Horizontal_Dull, drawn in red.
        /// </summary>
        Bitmap bmpResistor_Horizontal_Highlight
        {
            get
            {
                if (this._bmpResistor_Horizontal_Highlight == null)
                {
                    //resistor
                    this._bmpResistor_Horizontal_Highlight = new Bitmap(60, 10);
                    int intGap = _bmpResistor_Horizontal_Highlight.Width / 11;
                    using (Graphics g = Graphics.FromImage(this._bmpResistor_Horizontal_Highlight))
                    {
                        g.FillRectangle(Brushes.White, new RectangleF(0, 0, this._bmpResistor_Horizontal_Highlight.Width, this._bmpResistor_Horizontal_Highlight.Height));
                        Pen p = new Pen(Color.Red, 3);
                        Point[] pts = new Point[2];
                        pts[0] = new Point(0, _bmpResistor_Horizontal_Highlight.Height / 2);
                        pts[1] = new Point(intGap / 2, _bmpResistor_Horizontal_Highlight.Height);
                        g.DrawLine(p, pts[0], pts[1]);
                        pts[0].Y = 0;
                        for (int intIndex = 0; intIndex < 5; intIndex++)
                        {
                            pts[0].X = pts[1].X + intGap;
                            g.DrawLine(p, pts[0], pts[1]);
                            pts[1].X = pts[0].X + intGap;
                            g.DrawLine(p, pts[0], pts[1]);
                        }
                        pts[0].X = _bmpResistor_Horizontal_Highlight.Width;
                        pts[0].Y = _bmpResistor_Horizontal_Highlight.Height / 2;
                        g.DrawLine(p, pts[0], pts[1]);
                    }
                }
                return new Bitmap(_bmpResistor_Horizontal_Highlight);
            }
        }
        /// <summary>
        /// Red counterpart of bmpResistor_Vertical_Dull, built the same way.
        /// </summary>
        Bitmap bmpResistor_Vertical_Highlight
        {
            get
            {
                if (this._bmpResistor_Vertical_Highlight == null)
                {
                    this._bmpResistor_Vertical_Highlight = new Bitmap(bmpResistor_Horizontal_Highlight);
                    this._bmpResistor_Vertical_Highlight.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }
                return new Bitmap(_bmpResistor_Vertical_Highlight);
            }
        }
        /// <summary>
        /// Setting this runs Size_Set every time, even when the value does not change.
        /// </summary>
        bool Collapsed
        {
            get
            {
                return this.bolCollapsed;
            }
            set
            {
                this.bolCollapsed = value;
                Size_Set();
            }
        }
        bool grbVSCollapsed
        {
            get
            {
                return this.bolgrbVSCollapsed;
            }
            set
            {
                this.bolgrbVSCollapsed = value;
            }
        }

        /// <summary>
        /// The element under the mouse, but only if it is a button with a Tag; BuildResistorObjects
        /// gives matrix buttons a Point tag, and AnalogPin_Voltage and drawBackground cast the
        /// result's Tag to Point.
        /// </summary>
        SPObjects.Button btnUnderMouse
        {
            get
            {
                SPObjects.classSweepAndPrune_Element cEle = this.SPContainer.cEleUnderMouse;
                if (cEle != null)
                {
                    if (cEle.eSP_ObjectType == SPObjects.enuSweepPrune_ObjectType.Button)
                    {
                        SPObjects.Button btnTemp = (SPObjects.Button)cEle.obj;
                        if (btnTemp.Tag != null) return btnTemp;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Setting a new element redraws the schematic only when the old or new one is a button, so
        /// moving over empty space or numeric inputs does not repaint; any button counts here, not
        /// just matrix ones.
        /// </summary>
        SPObjects.classSweepAndPrune_Element EleUnderMouse
        {
            get
            {
                return cEleUnderMouse;
            }
            set
            {
                if (value != cEleUnderMouse)
                {
                    bool bolPicInvalidate = false;
                    if (cEleUnderMouse != null && cEleUnderMouse.eSP_ObjectType == SPObjects.enuSweepPrune_ObjectType.Button) bolPicInvalidate = true;
                    cEleUnderMouse = value;
                    if (cEleUnderMouse != null && cEleUnderMouse.eSP_ObjectType == SPObjects.enuSweepPrune_ObjectType.Button) bolPicInvalidate = true;
                    if (bolPicInvalidate) drawBackground();
                }
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Runs on every move; EleUnderMouse filters out moves that leave the target unchanged.
        /// </summary>
        private void Pic_MouseMove(object sender, MouseEventArgs e)
        {
            EleUnderMouse = SPContainer.cEleUnderMouse;
        }
        private void GroupboxCalculator_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Y < 15) ToggleCollapsed();
        }
        /// <summary>
        /// Clears the guard so placeObjects runs its pass even if the flag was still set.
        /// </summary>
        private void GroupboxCalculator_SizeChanged(object sender, EventArgs e)
        {
            this.bolIgnoreChanges = false;
            placeObjects();
        }
        /// <summary>
        /// Rebuilds at the new size inside one container build; the caches are cleared before the
        /// final drawBackground so both tables match the new grid.
        /// </summary>
        private void gsMatrix_ValueChanged(object sender, EventArgs e)
        {
            this.SPContainer.Building_Start();
            BuildResistorObjects();
            buildVoltageArray();
            this._bmpVoltageArray = null;
            this._bmpVoltageVariance = null;
            drawBackground();
            this.SPContainer.Building_Complete();
        }

        /// <summary>
        /// Shared by Rc and every Rx and Ry input: drop both cached tables, recompute the voltages,
        /// redraw.
        /// </summary>
        private void nudR_valueChanged(object sender, EventArgs e)
        {
            this._bmpVoltageArray = null;
            this._bmpVoltageVariance = null;
            buildVoltageArray();
            drawBackground();
        }
        /// <summary>
        /// Turning Track on copies the best solution at once; turning it off leaves the current
        /// values.
        /// </summary>
        private void btnTrackBestSolution_Click(object sender, EventArgs e)
        {
            btnTrackBestSolution.Toggle();
            if (btnTrackBestSolution.Toggled)
            {
                TrackBestSolution();
            }
        }
        /// <summary>
        /// After a Yes: if a search is running, eventSeedSearchAlgorithm is handed to
        /// event_StopAlgorithmRequested instead of seeding now; otherwise seeding starts at once.
        /// </summary>
        private void btnSeed_Solution_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Seed Search Algorithm with these value?", "Seed algorithm", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (formButtonMatrixResistanceCalculator_2.instance.Searching) formButtonMatrixResistanceCalculator_2.instance.event_StopAlgorithmRequested = eventSeedSearchAlgorithm;                    
                else SeedAlgorithm();
            }
        }
        /// <summary>
        /// Finds the clicked button's position in lstResistor_Reset and restores the resistor at
        /// that index to its load value scaled by Factor. Clicks are ignored until a load value
        /// exists for that index, as before any Load or Track.
        /// </summary>
        private void btnResistorReset_Click(object sender, EventArgs e)
        {
            SPObjects.Button btn = (SPObjects.Button)sender;
            int intResistorIndex = this.lstResistor_Reset.IndexOf(btn);
            if (intResistorIndex >= 0 && intResistorIndex < this.lstResistors.Count && intResistorIndex < this.lstResistorLoadValues.Count) lstResistors[intResistorIndex].Value = (int)(lstResistorLoadValues[intResistorIndex] * nudFactor.Value / 10);
        }

        private void eventSeedSearchAlgorithm(object sender, EventArgs e)
        {
            SeedAlgorithm();
        }
        /// <summary>
        /// Reinitialises the search form for the current matrix size, resets its best-so-far
        /// scores, iteration and file counters, seeds each of its resistors with the matching input
        /// value in Rc, Rx, Ry order, and starts the search.
        /// </summary>
        private void SeedAlgorithm()
        {
            formButtonMatrixResistanceCalculator_2.instance.Init(gsMatrix.Value);
            formButtonMatrixResistanceCalculator_2.dblLeast_SumVariance = formButtonMatrixResistanceCalculator_2.dblLeast_SumVariance_Init;
            formButtonMatrixResistanceCalculator_2.dblHighest_LeastVariance = 0;
            formButtonMatrixResistanceCalculator_2.intIteration = 0;
            formButtonMatrixResistanceCalculator_2.intBestSolutionFileCounter = 0;
            formButtonMatrixResistanceCalculator_2.intValidSolutionFileCounter = 0;
            for (int intIndex = 0; intIndex < this.lstResistors.Count; intIndex++) formButtonMatrixResistanceCalculator_2.lstResistors[intIndex].Seed(lstResistors[intIndex].Value);
            formButtonMatrixResistanceCalculator_2.instance.Search_Start();
        }

        /// <summary>
        /// Lets the user pick a file with the search form's ValidSolutionExtension and passes its
        /// whole text to ParseValidSolution.
        /// </summary>
        private void btnLoad_Solution_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.DefaultExt = formButtonMatrixResistanceCalculator_2.ValidSolutionExtension;
            ofd.Filter = "Valid Slutions| *" + formButtonMatrixResistanceCalculator_2.ValidSolutionExtension;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                string strValidSolutionInfo = System.IO.File.ReadAllText(ofd.FileName);
                // A file with too few or non-numeric fields is reported rather than left to end the
                // program.
                try { ParseValidSolution(strValidSolutionInfo); }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentOutOfRangeException) { MessageBox.Show(ex.Message, "Load"); }
            }
        }

        private void btnCopyImage_Click(object sender, EventArgs e)
        {
            // Copies the container's MyImage to the clipboard.
            Clipboard.SetImage(this.SPContainer.MyImage);
        }

        private void btnArduinoCode_Click(object sender, EventArgs e)
        {
            ArduinoCode_Write();
        }

        /// <summary>
        /// The heading shows Value / 10 with one decimal, so 25 reads "Factor 02.5"; the new factor
        /// is applied to every loaded value at once.
        /// </summary>
        private void nudFactor_ValueChanged(object sender, EventArgs e)
        {
            this.nudFactor.Text = "Factor " + (this.nudFactor.Value / 10.0).ToString("00.0");
            setResistorsToFactor();
        }
        #endregion
    }
}
