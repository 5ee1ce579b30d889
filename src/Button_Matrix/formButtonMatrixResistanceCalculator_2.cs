/*
 * Searches for resistor values for a button matrix where the key at column x and row y gives the
 * voltage Vcc·Rc/(Rx+Ry+Rc), aiming to spread the key voltages as evenly as possible. A Windows
 * Forms timer drives the search. Each tick scores the current values with Calculate and steps the
 * chained resistors through lstResistors[0].inc(). When that stepping runs out, the resistors are
 * reseeded from the best solution and a new iteration starts. Calculate keeps the best score,
 * values and voltages in static fields and calls ReportProgress, which refreshes the text boxes
 * and writes report files. The search state is written to startInfo.txt on dispose and read back
 * by the constructor, so a run resumes where it stopped.
 */
using System;
using System.Windows.Forms;
using ObdeRen;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Linq;
namespace Button_Matrix {
	public class formButtonMatrixResistanceCalculator_2 : Form {
		/// <summary>
		/// Set by the constructor, so it refers to the most recently created form.
		/// </summary>
		public static formButtonMatrixResistanceCalculator_2 instance=null;
		public const string ValidSolutionExtension=".ValidSolution";
		public enum enuProgressReport {incCounter,BestSolution,StartOfIteration,_num}
		/// <summary>
		/// Allowance taken off the form's width and height in placeObjects to get the space the
		/// text boxes may fill.
		/// </summary>
		public static Size szForm=new Size(25,45); // borderwidth of form
		public static List<classResistor> lstRx=new List<classResistor>();
		public static List<classResistor> lstRy=new List<classResistor>();
		public static classResistor Rc=null;
		public static List<classResistor> lstResistors=new List<classResistor>();
		public static Size szMatrix=new Size();
		public static int intIteration=0;
		/// <summary>
		/// Supply voltage used by Calculate; Init sets it to the key count plus one, so a 4x4
		/// matrix gives 17.
		/// </summary>
		public static double dblVcc=17;
		/// <summary>
		/// Best resistor values so far, one per entry of lstResistors and in the same order (Rc,
		/// then each Rx, then each Ry). It seeds each new iteration and is saved in the state file.
		/// </summary>
		public static List<double> lstBestSolution=new List<double>();
		/// <summary>
		/// Gaps between neighbouring sorted key voltages from the latest Calculate call, with a
		/// leading 0 so that index i lines up with the i-th sorted voltage.
		/// </summary>
		public static List<double> lstVariances=new List<double>();
		/// <summary>
		/// Sum of the gaps' distances from 1 volt for the accepted best solution; smaller is
		/// better.
		/// </summary>
		public static double dblLeast_SumVariance=double.MaxValue;
		/// <summary>
		/// Smallest gap of the accepted best solution; larger is better. While it is 0, Calculate
		/// compares by sum instead.
		/// </summary>
		public static double dblHighest_LeastVariance=double.MaxValue;
		/// <summary>
		/// Counts Calculate calls modulo 32 to throttle the resistor text-box refresh.
		/// </summary>
		public static int intCalculationCounter=0;
		/// <summary>
		/// Key voltages of the best solution at dblVcc, indexed [column,row].
		/// </summary>
		public static double[,] BestVoltagesMatrix;
		public const double dblLeast_SumVariance_Init=double.MaxValue;
		public const char chrSplitDelimiter='|';
		private groupboxCalculator grbCalculator;
		public static string strWorkingDirectory { get { return _strWorkingDirectory; } set { _strWorkingDirectory=value; } }
		public static string _strWorkingDirectory=Directory.GetCurrentDirectory();
		TextBox txtResistors_X=new TextBox();
		TextBox txtResistors_Y=new TextBox();
		TextBox txtBestSolution=new TextBox();
		GroupBox grbControls=new GroupBox();
		panelGetSize pnlGetSize=new panelGetSize("Matrix Size",new Size(3,3));
		static Label lblGrowthRate=new Label();
		textBox_NumericInput_Double txtGrowthRate=new textBox_NumericInput_Double();
		classLabelButton lbtnWorkingDirectory=new classLabelButton();
		classLabelButton lbtnReset=new classLabelButton();
		classLabelButton lbtnPause=new classLabelButton();
		CheckBox cbxRecordAllSolutions=new CheckBox();
		static double dblGrowthRate=1;
		public static double GrowthRate { set{ dblGrowthRate=value;} get {return dblGrowthRate;} }
		public static int intBestSolutionFileCounter=0;
		public static int intValidSolutionFileCounter=0;
		/// <summary>
		/// Runs one search step per tick on the UI thread.
		/// </summary>
		Timer tmr=new Timer();
		/// <summary>
		/// Set to ask a running search to stop: the next tick pauses the search, invokes this
		/// handler once and clears it.
		/// </summary>
		public EventHandler event_StopAlgorithmRequested=null;

		public formButtonMatrixResistanceCalculator_2() {
			instance=this;
			grbCalculator=new groupboxCalculator();
			Controls.Add(grbCalculator);
			Controls.Add(grbControls);
			grbControls.Text="Controls";
			grbControls.Controls.Add(pnlGetSize);
			// Matrix size is limited to 1 to 16 on each side and starts at 4x4.
			pnlGetSize.Size=new Size(120,85);int min=1,max=16;
			pnlGetSize.Min_Width=pnlGetSize.Min_Height=min;
			pnlGetSize.Max_Width=pnlGetSize.Max_Height=max;
			pnlGetSize.Value=new Size(4,4);
			grbControls.Controls.Add(lblGrowthRate);
			lblGrowthRate.AutoSize=true;
			lblGrowthRate.Text="Growth Rate";
			grbControls.Controls.Add(txtGrowthRate);
			// Growth rate entry accepts 0.1 to 5, and each change is copied straight into
			// GrowthRate.
			txtGrowthRate.Min=0.1;
			txtGrowthRate.Max=5;
			txtGrowthRate.Value=2;
			txtGrowthRate.Size=new Size(40,14);
			txtGrowthRate._eventValueChanged=new EventHandler(txtGrowthRate_ValueChanged);

			grbControls.Controls.Add(cbxRecordAllSolutions);
			cbxRecordAllSolutions.Text="Record All Solutions";
			cbxRecordAllSolutions.AutoSize=true;
			grbControls.Controls.Add(lbtnReset);
			lbtnReset.Text="Reset";
			lbtnReset.AutoSize=true;
			lbtnReset.Click+=new EventHandler(LbtnReset_Click);

			grbControls.Controls.Add(lbtnPause);
			lbtnPause.Text="Pause";
			lbtnPause.AutoSize=true;
			lbtnPause.Click+=new EventHandler(LbtnPause_Click);

			grbControls.Controls.Add(lbtnWorkingDirectory);
			lbtnWorkingDirectory.Text="Dir";
			lbtnWorkingDirectory.AutoSize=true;
			lbtnWorkingDirectory.Click+=new EventHandler(LbtnWorkingDirectory_Click);
			Controls.Add(txtResistors_X);
			txtResistors_X.Multiline=true;txtResistors_X.Size=new Size(150,150);
			Controls.Add(txtResistors_Y);
			txtResistors_Y.Multiline=true;txtResistors_Y.Size=new Size(150,150);
			Controls.Add(txtBestSolution);
			txtBestSolution.Multiline=true;txtBestSolution.Size=new Size(450,450);
			txtResistors_X.Enabled=txtResistors_Y.Enabled=txtBestSolution.Enabled=false;
			Size=new Size(txtBestSolution.Right+20,txtBestSolution.Bottom+45);
			Text="Button Matrix";
			Disposed+=new EventHandler(formButtonMatrixResistanceCalculator_2_Disposed);
			tmr.Interval=5;
			tmr.Tick+=new EventHandler(tmr_Tick);

			Activated+=new EventHandler(FormButtonMatrixResistanceCalculator_2_Activated);
			this.SizeChanged+=new EventHandler(FormButtonMatrixResistanceCalculator_2_SizeChanged);
			// Loading the saved state last means every control already exists when the load sets
			// its value. If a save is found, the load also restarts the search.
			startInfo_Load();
		}
		/// <summary>
		/// Lets the user pick the folder for report files; cancelling keeps the current one.
		/// </summary>
		private void LbtnWorkingDirectory_Click(object sender, EventArgs e) {
			FolderBrowserDialog fbd=new FolderBrowserDialog();
			fbd.SelectedPath=strWorkingDirectory;
			if (fbd.ShowDialog()==DialogResult.OK)
				strWorkingDirectory=fbd.SelectedPath;
		}
		void FormButtonMatrixResistanceCalculator_2_SizeChanged(object sender,EventArgs e) {
			placeObjects();
		}
		bool bolActivated=false;
		void FormButtonMatrixResistanceCalculator_2_Activated(object sender,EventArgs e) {
			if (bolActivated) return;
			placeObjects();
		}
		/// <summary>
		/// Lays out the controls group at the top left, then the Rx box, the Ry box and the
		/// best-solution box to its right, which fills the remaining width. All three boxes share
		/// the height left below their top edge.
		/// </summary>
		void placeObjects() {
			pnlGetSize.Location=new Point(5,20);
			lblGrowthRate.Location=new Point(pnlGetSize.Left,pnlGetSize.Bottom);
			txtGrowthRate.Location=new Point(lblGrowthRate.Right,lblGrowthRate.Top);
			cbxRecordAllSolutions.Location=new Point(pnlGetSize.Left,txtGrowthRate.Bottom);
			lbtnPause.Location=new Point(pnlGetSize.Right-lbtnPause.Width,cbxRecordAllSolutions.Bottom);
			lbtnReset.Location=new Point(lbtnPause.Left-lbtnReset.Width,lbtnPause.Top);
			lbtnWorkingDirectory.Location=new Point(pnlGetSize.Left,lbtnReset.Top);
			grbControls.Size=new Size(pnlGetSize.Right,lbtnPause.Bottom+5);
			// The group is as wide as the wider of the size panel and the checkbox, plus the same
			// left margin again on the right.
			grbControls.Width=(pnlGetSize.Right>cbxRecordAllSolutions.Right?pnlGetSize.Right:cbxRecordAllSolutions.Right)+pnlGetSize.Left;
			// Each resistor box takes a sixth of the width beside the group. For example, a width
			// of 800, less 25 of border and a 150-pixel group, gives 625/6 = 104 pixels each, and
			// the best-solution box gets the rest.
			txtResistors_X.Width=txtResistors_Y.Width=(Width-szForm.Width-grbControls.Width)/6;

			grbControls.Location=new Point(5,25);
			txtResistors_X.Location=new Point(grbControls.Right,grbControls.Top);
			txtResistors_Y.Location=new Point(txtResistors_X.Right,txtResistors_X.Top);
			txtBestSolution.Location=new Point(txtResistors_Y.Right,txtResistors_Y.Top);
			txtBestSolution.Width=Width-txtBestSolution.Left-szForm.Width;
			txtResistors_X.Height=txtResistors_Y.Height=txtBestSolution.Height=Height-szForm.Height-txtResistors_X.Top;
			grbCalculator.Left=5;
			grbCalculator.Width=Width-2*grbCalculator.Left;
			// The calculator group shares the top area with the controls group; the controls come
			// to the front only while the calculator group is under 20 pixels high.
			if (grbCalculator.Height<20)
				grbControls.BringToFront();
			else
				grbControls.SendToBack();
		}
		/// <summary>
		/// Rebuilds the search for a matrix of sz columns by rows: Rc, one Rx per column and one Ry
		/// per row, chained in lstResistors order. A 4x4 matrix gives 9 resistors and Vcc 17.
		/// </summary>
		public void Init(Size sz) {
			szMatrix=sz;
			dblVcc=sz.Width*sz.Height+1;
			BestVoltagesMatrix=new double[szMatrix.Width,szMatrix.Height];
			Rc=new classResistor("Rc",2);
			lstRx.Clear();
			for (int i=0;i<sz.Width;i++) {
				classResistor r=new classResistor("Rx"+i.ToString(),1);
				r.eTypeResistor=classResistor.enuTypeResistor.X;
				lstRx.Add(r);
			}
			lstRy.Clear();
			for (int i=0;i<sz.Height;i++) {
				classResistor r=new classResistor("Ry"+i.ToString(),1);
				r.eTypeResistor=classResistor.enuTypeResistor.Y;
				lstRy.Add(r);
			}
			lstResistors.Clear();
			lstResistors.Add(Rc);
			for (int i=0;i<szMatrix.Width;i++)
				lstResistors.Add(lstRx[i]);
			for (int i=0;i<szMatrix.Height;i++)
				lstResistors.Add(lstRy[i]);
			// Each resistor points to the one after it (Rc, Rx0 … Ry last). The stepping in
			// tmr_Tick starts from the first of them; the last one's next is not set here.
			for (int i=0;i<lstResistors.Count-1;i++)
				lstResistors[i].next=lstResistors[i+1];
			lstBestSolution.Clear();
			for (int i=0;i<lstResistors.Count;i++)
				lstBestSolution.Add(Math.Pow(2,30));		// invalid value
			intIteration=0;
			intBestSolutionFileCounter=0;
			// With the sum at its maximum and the smallest gap at 0, Calculate accepts the next
			// solution it scores, because any finite sum is lower.
			dblLeast_SumVariance=dblLeast_SumVariance_Init;
			dblHighest_LeastVariance=0;
			txtBestSolution.Text="";
		}
		bool bolExit=false;
		void formButtonMatrixResistanceCalculator_2_Disposed(object sender,EventArgs e) {
			bolExit=true;
			// A search that was never started has nothing to reboot from.
			if (lstResistors.Count>0) startInfo_Save();				// save all information to reboot
		}
		/// <summary>
		/// Toggles only the timer; Searching keeps its value.
		/// </summary>
		void LbtnPause_Click(object sender,EventArgs e) {
			tmr.Enabled=!tmr.Enabled;
			lbtnPause.Text=(tmr.Enabled?"Pause":"Unpause");
		}
		void LbtnReset_Click(object sender,EventArgs e) {
			if (MessageBox.Show("are you sure you want to reset?","Reset",MessageBoxButtons.YesNo)==DialogResult.Yes) {
				form_GetString frm=new form_GetString("Password",new Font("weirdo",12));
				frm.ShowDialog();
				// While a search runs, the reset is deferred: the handler waits in
				// event_StopAlgorithmRequested and runs from the next timer tick, after the search
				// is paused.
				if (!Searching) Reset();
				else			event_StopAlgorithmRequested=new EventHandler(Event_Reset);
			}
		}
		void Event_Reset(object sender,EventArgs e) { Reset(); }
		void txtGrowthRate_ValueChanged(object sender,EventArgs e) {
			GrowthRate=txtGrowthRate.Value;
		}
		/// <summary>
		/// The stop request is cleared and the timer stopped before Init rebuilds the lists that
		/// tmr_Tick works on. The search then restarts at the size chosen in the panel.
		/// </summary>
		void Reset() {
			event_StopAlgorithmRequested=null;
			tmr.Enabled=false;
			GrowthRate=txtGrowthRate.Value;
			Init(pnlGetSize.Value);
			Search_Start();
		}
		/// <summary>
		/// The state file lives in the directory that was current when the form was created, not in
		/// strWorkingDirectory.
		/// </summary>
		string _strFilename_StartInfo=Directory.GetCurrentDirectory()+@"\startInfo.txt";
		string Filename_StartInfo { get { return _strFilename_StartInfo; } }
		/// <summary>
		/// Reads the '|'-separated state written by startInfo_DataString, consuming fields from the
		/// front of the list in the same order. The leading working-directory field is passed over.
		/// Init runs before the best values and resistor values are filled in, since it rebuilds
		/// the lists they go into.
		/// </summary>
		void startInfo_Load() {
			if(File.Exists(Filename_StartInfo)) {
				string str=File.ReadAllText(Filename_StartInfo);
				List<string> lstString=str.Split(chrSplitDelimiter).ToList();
				lstString.RemoveAt(0);
				cbxRecordAllSolutions.Checked=string.Compare(true.ToString(),lstString[0])==0;
				lstString.RemoveAt(0);
				szMatrix.Width=Convert.ToInt32(lstString[0]);
				lstString.RemoveAt(0);
				szMatrix.Height=Convert.ToInt32(lstString[0]);
				lstString.RemoveAt(0);
				txtGrowthRate.Value=Convert.ToDouble(lstString[0]);
				GrowthRate=txtGrowthRate.Value;
				lstString.RemoveAt(0);
				pnlGetSize.Value=szMatrix;
				Init(szMatrix);
				// One best value per resistor, Rc plus each Rx and each Ry: 9 for a 4x4 matrix.
				int counter=(szMatrix.Width+szMatrix.Height+1);
				lstBestSolution.Clear();
				for (int i=0;i<counter;i++) {
					double v=Convert.ToDouble(lstString[0]);
					lstBestSolution.Add(v);
					lstString.RemoveAt(0);
				}
				// Each resistor is stored as a Value followed by a Middle.
				for(int i=0;i<lstResistors.Count;i++) {
					string resValue=lstString[0];
					lstString.RemoveAt(0);
					lstResistors[i].Value=Convert.ToDouble(resValue);
					string resMiddle=lstString[0];
					lstString.RemoveAt(0);
					lstResistors[i].Middle=Convert.ToDouble(resMiddle);
				}

				// These five trailing fields follow each resistor's Value and Middle pair, in the
				// same order the save getter writes them; the counters are read first, for the
				// report below.
				intIteration=Convert.ToInt32(lstString[2]);
				intBestSolutionFileCounter=Convert.ToInt32(lstString[3]);
				intValidSolutionFileCounter=Convert.ToInt32(lstString[4]);
				// The report on load is made while the resistors hold the best solution: from the
				// values Init set, Calculate takes it as a better solution, keeps its key voltages
				// in BestVoltagesMatrix and reports it, as it does every other. The saved position
				// is then put back for the search.
				double[] dblPosition=lstResistors.Select(r => r.Value).ToArray();
				for (int i=0;i<lstResistors.Count;i++)
					lstResistors[i].Value=lstBestSolution[i];
				Calculate();
				for (int i=0;i<lstResistors.Count;i++)
					lstResistors[i].Value=dblPosition[i];
				dblLeast_SumVariance=Convert.ToDouble(lstString[0]);
				dblHighest_LeastVariance=Convert.ToDouble(lstString[1]);
				// The sum is worked out again from the saved position's resistors rather than kept
				// from the file.
				dblLeast_SumVariance=Calculate();
				// The search starts only when a state file was found; otherwise the form waits for
				// Reset.
				Search_Start();
			}
		}
		/// <summary>
		/// Builds the state string in this order: working directory, record flag, width, height,
		/// growth rate, the best values, a Value and Middle pair per resistor, the two scores and
		/// the three counters. Each field is followed by '|'. For a 1x1 matrix with three
		/// resistors, that is 5 + 3 + 6 + 2 + 3 = 19 fields.
		/// </summary>
		string startInfo_DataString {
			get {
				string str="";
				str+=strWorkingDirectory+chrSplitDelimiter;
				str+=cbxRecordAllSolutions.Checked.ToString()+chrSplitDelimiter;
				str+=szMatrix.Width.ToString()+chrSplitDelimiter;
				str+=szMatrix.Height.ToString()+chrSplitDelimiter;
				str+=GrowthRate.ToString()+chrSplitDelimiter;
				for (int i=0;i<lstBestSolution.Count;i++)
					str+=lstBestSolution[i].ToString()+chrSplitDelimiter;
				for (int i=0;i<lstResistors.Count;i++) {
					str+=lstResistors[i].Value.ToString()+chrSplitDelimiter;
					str+=lstResistors[i].Middle.ToString()+chrSplitDelimiter;
				}
				str+=dblLeast_SumVariance.ToString()+chrSplitDelimiter;
				str+=dblHighest_LeastVariance.ToString()+chrSplitDelimiter;
				str+=intIteration.ToString()+chrSplitDelimiter;
				str+=intBestSolutionFileCounter.ToString()+chrSplitDelimiter;
				str+=intValidSolutionFileCounter.ToString()+chrSplitDelimiter;
				return str;
			}
		}
		void startInfo_Save() {
			File.WriteAllText(Filename_StartInfo,startInfo_DataString);
		}
		bool _bolSearching=false;
		/// <summary>
		/// True from Search_Start until Search_Pause; the Pause button does not change it.
		/// </summary>
		public bool Searching { get { return _bolSearching; } }
		public void Search_Start() {
			_bolSearching=true;
			tmr.Enabled=true;
		}
		public void Search_Pause() {
			tmr.Enabled=false;
			_bolSearching=false;
		}
		/// <summary>
		/// The timer is switched off on entry so no tick arrives during the step. It is switched
		/// back on at the end only when no stop has been requested.
		/// </summary>
		void tmr_Tick(object sender,EventArgs e) {
			tmr.Enabled=false;
			if (bolExit) return;
			Calculate();
			// A false result from inc means the stepping over the chained resistors is exhausted.
			// Each resistor is then seeded from the best solution, and the sum becomes the seed's
			// own sum with the smallest gap zeroed, so the next accepted solution must beat the
			// seed's sum.
			if (!lstResistors[0].inc()) {
				for (int i=0;i<lstBestSolution.Count;i++)
					lstResistors[i].Seed(lstBestSolution[i]);
				intIteration++;
				dblLeast_SumVariance=Calculate();
				dblHighest_LeastVariance=0;
				ReportProgress(enuProgressReport.StartOfIteration);
			}
			if (event_StopAlgorithmRequested==null)
				tmr.Enabled=true;
			else {
				// Pausing before the handler runs lets a handler such as Reset start the search
				// again afterwards.
				Search_Pause();
				event_StopAlgorithmRequested(this,new EventArgs());
				event_StopAlgorithmRequested=null;
			}
		}
		void ReportProgress(enuProgressReport eProgressReport) {
			switch (eProgressReport) {
			// Reports the solution Calculate has just accepted; lstVariances still holds that
			// solution's gaps. Voltages and scores are shown at dblVcc and also scaled by 5/dblVcc
			// to a 5-volt supply.
			case enuProgressReport.BestSolution: {
					double[,] vMatrix5V=VoltageMatrix(5);
					intBestSolutionFileCounter++;
					string str=DateTime.Now.Date.ToShortDateString()+" "+DateTime.Now.Hour.ToString("")+":"+DateTime.Now.Minute.ToString("00")+":"+DateTime.Now.Second.ToString("00")+" FileNum:"+intBestSolutionFileCounter+"\r\n";
					str+="("+szMatrix.Width+", "+szMatrix.Height+") Iteration = "+intIteration+"\r\n";
					List<double> lstReal=new List<double>();
					List<double> lstRealResult=new List<double>();
					List<string> lstStrPrefix=new List<string>();
					// Builds one tab-separated row of 5-volt key voltages per matrix row. Row i is
					// appended to the i-th resistor line below, only while there are rows left.
					for (int i=0;i<szMatrix.Height;i++) {
						string s="\t"+i.ToString()+":\t";
						for (int j=0;j<szMatrix.Width;j++) {
							s+=vMatrix5V[j,i].ToString("0.000")+"\t";
							lstReal.Add(BestVoltagesMatrix[j,i]);
							lstRealResult.Add(vMatrix5V[j,i]);
						}
						lstStrPrefix.Add(s);
					}
					for (int i=0;i<lstBestSolution.Count;i++) {
						str+=lstResistors[i].Name+":\t"+(lstBestSolution[i].ToString(""))+((i<lstStrPrefix.Count)?"\t"+lstStrPrefix[i]:"")+"\r\n";
					}
					// Both lists are sorted with the comparer Calculate uses, so entry i lines up
					// with lstVariances[i].
					lstReal=lstReal.OrderBy(num => num,new Compare_Double()).ToList();
					lstRealResult=lstRealResult.OrderBy(num => num,new Compare_Double()).ToList();
					str+="\r\nVoltages:\r\nVcc="+dblVcc+" volts\t\tVcc=5 volts";
					str+="\r\nSum:"+dblLeast_SumVariance.ToString(groupboxCalculator.strDoubleFormat)+" Min:"+dblHighest_LeastVariance.ToString(groupboxCalculator.strDoubleFormat)+"\tSum:"+(dblLeast_SumVariance*5/dblVcc).ToString(groupboxCalculator.strDoubleFormat)+" Min:"+(dblHighest_LeastVariance*5/dblVcc).ToString(groupboxCalculator.strDoubleFormat)+"\r\n";
					// The text box shows the report without the per-voltage list appended below;
					// only the files receive the full text.
					txtBestSolution.Text=str;
					txtBestSolution.Refresh();
					for (int i=0;i<lstReal.Count;i++) {
						str+="\r\n"+lstReal[i].ToString(groupboxCalculator.strDoubleFormat)+" +/-"+lstVariances[i].ToString(groupboxCalculator.strDoubleFormat)+" Volts\t\t\t"+lstRealResult[i].ToString(groupboxCalculator.strDoubleFormat)+" +/-"+(lstVariances[i]*5/dblVcc).ToString(groupboxCalculator.strDoubleFormat)+" Volts";
					}
					if (cbxRecordAllSolutions.Checked) {
						string strFilename=strWorkingDirectory+@"\Matrix("+szMatrix.Width+", "+szMatrix.Height+")"+intBestSolutionFileCounter.ToString("000")+"_Sum("+(dblLeast_SumVariance*5/dblVcc).ToString(groupboxCalculator.strDoubleFormat)+")_Min("+(dblHighest_LeastVariance*5/dblVcc).ToString(groupboxCalculator.strDoubleFormat)+").txt";
						File.WriteAllText(strFilename,str);
					}
					// A solution is valid when its smallest gap, scaled to 5 volts, exceeds 0.005
					// volts. For example, with Vcc 17, a gap of 0.02 gives 0.02·5/17 ≈ 0.0059,
					// which passes. The file begins with the width, the height and each resistor
					// value, then the full report.
					if ((dblHighest_LeastVariance*5/dblVcc)>0.005) {
						intValidSolutionFileCounter++;
						string strFilename=strWorkingDirectory+@"\Matrix_ValidSolution_("+szMatrix.Width+", "+szMatrix.Height+")"+intValidSolutionFileCounter.ToString("000")+"_Min("+(dblHighest_LeastVariance*5/dblVcc).ToString(groupboxCalculator.strDoubleFormat)+")"+ValidSolutionExtension;
						string strData="";
						strData+=szMatrix.Width.ToString()+chrSplitDelimiter;
						strData+=szMatrix.Height.ToString()+chrSplitDelimiter;
						for (int i=0;i<lstResistors.Count;i++)
							strData+=lstResistors[i].Value.ToString()+chrSplitDelimiter;
						File.WriteAllText(strFilename,strData+"\r\n"+str);
					}
					grbCalculator.TrackBestSolution();
				}
				break;
			// Runs on every 32nd Calculate call. A resistor box is redrawn only when the
			// classResistor flags show that one of its resistors changed, and then the flags are
			// cleared.
			case enuProgressReport.incCounter: {
					string str="";
					if (classResistor.XChanged || classResistor.CommonChanged) {
						str="Rc & Rx";
						str+="\t("+szMatrix.Width.ToString()+", "+szMatrix.Height.ToString()+")";
						str+="\r\nIteration:"+intIteration.ToString();
						str+=" \r\n\r\n";
						str+=ReportProgress_ResistorString(Rc);
						str+=" \r\n";
						for (int i=0;i<lstRx.Count;i++) {
							str+=ReportProgress_ResistorString(lstRx[i]);
						}
						txtResistors_X.Text=str;
						txtResistors_X.Refresh();
					}
					if (classResistor.YChanged) {
						str="Ry\r\n\r\n";
						for (int i=0;i<lstRy.Count;i++) {
							str+=ReportProgress_ResistorString(lstRy[i]);
						}
						txtResistors_Y.Text=str;
						txtResistors_Y.Refresh();
					}
					classResistor.ResistorsChanged_Reset();
				}
				break;
			// Logs the freshly seeded values of the new iteration, with the best voltages so far,
			// to the text box and to a file named by iteration number.
			case enuProgressReport.StartOfIteration: {
					string str="Start of Iteration :("+szMatrix.Width.ToString()+", "+szMatrix.Height.ToString()+")"+intIteration.ToString()+" "+DateTime.Now.Date.ToShortDateString()+" "+DateTime.Now.TimeOfDay+"\r\n";
					str+="Variance:"+dblHighest_LeastVariance.ToString(groupboxCalculator.strDoubleFormat)+"\r\n";
					for (int i=0;i<lstBestSolution.Count;i++)
						str+=lstResistors[i].Name+":\t"+lstResistors[i].Value.ToString("")+"\r\n";
					for (int i=0;i<szMatrix.Height;i++) {
						str+="\r\n"+i.ToString()+":\t";
						for (int j=0;j<szMatrix.Width;j++)
							str+=BestVoltagesMatrix[j,i].ToString(groupboxCalculator.strDoubleFormat)+"\t";
					}
					txtBestSolution.Text=str;
					txtBestSolution.Refresh();
					string strFilename=strWorkingDirectory+@"\Matrix_StartIteration_"+intIteration.ToString("000")+"_Var Sum("+(dblLeast_SumVariance*5/dblVcc).ToString(groupboxCalculator.strDoubleFormat)+")_Min("+(dblHighest_LeastVariance*5/dblVcc).ToString(groupboxCalculator.strDoubleFormat)+").txt";
					File.WriteAllText(strFilename,str);
				}
				break;
			}
		}
		/// <summary>
		/// Shows the resistor's Min to Max−1 and its current Value.
		/// </summary>
		string ReportProgress_ResistorString(classResistor cResistor) { return cResistor.Name+"("+cResistor.Min+" to "+(cResistor.Max-1)+") \t: "+cResistor.Value+"\r\n"; }
		public static double[,] VoltageMatrix() {
			return VoltageMatrix(szMatrix,lstRx,lstRy,dblVcc);
		}
		public static double[,] VoltageMatrix(double dblVcc) {
			return VoltageMatrix(szMatrix,lstRx,lstRy,dblVcc);
		}
		/// <summary>
		/// Key voltage for column x and row y: Vcc across Rx + Ry + Rc, taken over Rc. With Rc 2,
		/// Rx 1, Ry 1 and Vcc 17, that is 17·2/4 = 8.5 volts. The static Rc is used whichever lists
		/// are passed.
		/// </summary>
		public static double[,] VoltageMatrix(Size szMatrix,List<classResistor> lstRx,List<classResistor> lstRy,double Vcc) {
			double[,] vMatrix=new double[szMatrix.Width,szMatrix.Height];
			for (int iWidth=0;iWidth<szMatrix.Width;iWidth++)
				for (int iHeight=0;iHeight<szMatrix.Height;iHeight++) {
					vMatrix[iWidth,iHeight]=Vcc*Rc.Value/(lstRx[iWidth].Value+lstRy[iHeight].Value+Rc.Value);
				}
			return vMatrix;
		}

		/// <summary>
		/// Walks the sorted voltages in pairs, returning the gaps with a leading 0, lowering the
		/// smallest-gap argument to the smallest gap and adding each gap's distance from 1 to the
		/// sum. For voltages 1, 2, 4 the gaps are 1 and 2, the smallest is 1 and the sum is 0 + 1 =
		/// 1. A single voltage has no gaps, so both arguments keep their start values.
		/// </summary>
		public static List<double> Calculate_VoltageVariance(ref List<double> lstVoltage,ref double dblHighest_LeastVariance_Temp,ref double dblSumVariance_Temp) {
			List<double> lstVariancesInv=new List<double>();
			lstVariancesInv.Add(0);
			for (int iNum=0;iNum<lstVoltage.Count-1;iNum++) {
				double val=Math.Abs(lstVoltage[iNum]-lstVoltage[iNum+1]);
				lstVariancesInv.Add(val);
				if (val<dblHighest_LeastVariance_Temp)
					dblHighest_LeastVariance_Temp=val;
				// Vcc is the key count plus one, so evenly spread keys lie 1 volt apart; the sum
				// grows with each gap's distance from that 1 volt target.
				dblSumVariance_Temp+=Math.Abs(1-val);
			}
			return lstVariancesInv;
		}
		/// <summary>
		/// Scores the current resistor values and records them as the best when they win. Once the
		/// best smallest gap is above 0, a solution wins on a larger smallest gap; while it is 0, a
		/// solution wins on a smaller sum. Returns this call's sum whether or not it won.
		/// </summary>
		double Calculate() {
			List<double> lstVoltage=new List<double>();
			double[,] vMatrix=VoltageMatrix(dblVcc);
			for (int iWidth=0;iWidth<szMatrix.Width;iWidth++)
				for (int iHeight=0;iHeight<szMatrix.Height;iHeight++)
					lstVoltage.Add(vMatrix[iWidth,iHeight]);
			// Sorting makes list neighbours the closest key voltages, so the pairwise gaps are the
			// spacing between keys.
			lstVoltage=lstVoltage.OrderBy(sample => sample,new Compare_Double()).ToList();
			double dblHighest_LeastVariance_Temp=dblLeast_SumVariance_Init;
			double dblSumVariance_Temp=0;
			lstVariances=Calculate_VoltageVariance(ref lstVoltage,ref dblHighest_LeastVariance_Temp,ref dblSumVariance_Temp);
			if ((dblHighest_LeastVariance>0 && dblHighest_LeastVariance_Temp>dblHighest_LeastVariance) || (dblHighest_LeastVariance==0 && dblSumVariance_Temp<dblLeast_SumVariance)) {
				dblLeast_SumVariance=dblSumVariance_Temp;
				dblHighest_LeastVariance=dblHighest_LeastVariance_Temp;
				for (int iWidth=0;iWidth<szMatrix.Width;iWidth++)
					for (int iHeight=0;iHeight<szMatrix.Height;iHeight++)
						BestVoltagesMatrix[iWidth,iHeight]=vMatrix[iWidth,iHeight];
				for (int i=0;i<lstResistors.Count;i++)
					lstBestSolution[i]=lstResistors[i].Value;
				ReportProgress(enuProgressReport.BestSolution);
			}
			intCalculationCounter=(intCalculationCounter+1) % 32;
			if (intCalculationCounter==0)
				ReportProgress(enuProgressReport.incCounter);
			return dblSumVariance_Temp;
		}
	}
}
