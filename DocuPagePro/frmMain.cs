/*
 * Runs a Windows Forms front end that takes a folder of image or PDF files through metadata entry,
 * checking and upload. A template chosen by the user supplies the folder, the property fields and
 * the server settings. The file list, each file's typed values and the expanded expressions are
 * kept in an .mdb database reached through one ODBC connection, which Form1_Load opens and many
 * methods share through the cmd and strSQL fields. Choosing a file saves the previous file's panel
 * values, then shows the new file and loads its values. Proof expands expressions and checks for
 * required and duplicate values. Send runs the proof, writes one loader script per checked file,
 * runs the external loader on each script and turns their logs into an HTML report.
 */
namespace DocuPagePro
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.Odbc;
	using System.Diagnostics;
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		#region Private Members
		[DllImport("User32.dll")]
		public static extern int ShowWindow(int hwnd,int nCmdShow);
		[DllImport("User32.dll")]
		public static extern int SetForegroundWindow(int hWnd);
		[DllImport("User32.dll")]
		public static extern int BringWindowToTop(int hWnd);
		[DllImport("User32.dll")]
		public static extern int GetForegroundWindow();

		private int iViewerId		= -1;
		private int iViewerHWND		= -1;

		/// <summary>
		/// Show commands for ShowWindow and the WM_ACTIVATEAPP message number, with the values the
		/// Win32 API defines.
		/// </summary>
		private const int SW_SHOWNORMAL		= 1;
		private const int SW_SHOWMINIMIZED	= 2;
		private const int SW_SHOWMAXIMIZED	= 3;
		private const int SW_SHOWNOACTIVATE	= 4;
		private const int WM_ACTIVATEAPP    = 0x001C; 

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Diagnostics.Process process1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private AxAcroPDFLib.AxAcroPDF axPdf1;
		/// <summary>
		/// Filled by menuItem8_Click and read by checkFiles; maps a file name to a tab-separated
		/// string whose first field checkFiles treats as the title.
		/// </summary>
		private PropertyDictionary dictProperties = new PropertyDictionary();
		/// <summary>
		/// Starts as the path of the .mdb beside the executable; Form1_Load overwrites it with the
		/// full ODBC connection string built from that path.
		/// </summary>
		private string strDatabaseFile = Application.StartupPath + @"\DocupagePro.mdb";

		private bool appInited = false;
		/// <summary>
		/// Index in listFiles of the file whose values the property panel holds, or -1 when there
		/// is none. SaveRecord writes to this file, not to whatever row is newly selected.
		/// </summary>
		private int curFileIndex = -1;
		/// <summary>
		/// Page of the multi-page image now loaded in axImageViewer1, counted from 1.
		/// </summary>
		private short curBitMapPage = 0;
		private string strTemplateFile = "";
		/// <summary>
		/// The proof and send reports are both written to this one HTML file, and each run replaces
		/// the previous one.
		/// </summary>
		private string strProofFile = Application.StartupPath + @"\Proof.htm";
		/// <summary>
		/// Name of the script variable (COLn) that holds the collection the file is uploaded into.
		/// WalkHierarchyTree sets it at a &lt;filename&gt; node, and GenerateDSS uses it right
		/// after the walk.
		/// </summary>
		private string strFILELOADCOLLECTION = "";
		/// <summary>
		/// Suffix that keeps script jump labels unique, built from the file index, the tree level
		/// and the node counter.
		/// </summary>
		private string strCURCOLID = "";
		private string strDSSFile = "DocuPagePro.dss";
		private string strDSSFilePath = "";
		private string strLogReportFile = "DocuPagePro_LoadReport.htm";
		private string strLogReportFilePath = "";
		/// <summary>
		/// Extension, dot included (for example .tif), of the file chosen in LoadFiles; renamed
		/// upload copies are given this extension.
		/// </summary>
		private string strFileListExtension = "";
		private string strDEFAULTCOLLECTION = "";
		/// <summary>
		/// Path of the external loader program. GenerateDSS sets it from the template, so
		/// GenerateDSS has to run before loadDSS.
		/// </summary>
		private string dsaxess_path = "";

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.GroupBox grpImg;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cmbZoom;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox txtPages;
		private System.Windows.Forms.Button cmdBMFirst;
		private System.Windows.Forms.Button cmdBMPrev;
		private System.Windows.Forms.Button cmdBMNext;
		private System.Windows.Forms.Button cmdBMLast;
		private AxSCRIBBLELib.AxImageViewer axImageViewer1;
		private System.Windows.Forms.TextBox txtCurPage;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtTemplateName;
		private System.Windows.Forms.Label lblDirectory;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox chkViewer;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button cmdSend;
		private System.Windows.Forms.Button cmdProof;
		private System.Windows.Forms.Button cmdRemove;
		private System.Windows.Forms.Button cmdClear;
		private System.Windows.Forms.Button cmdFileLast;
		private System.Windows.Forms.Button cmdFileNext;
		private System.Windows.Forms.Button cmdFilePrevious;
		private System.Windows.Forms.Button cmdFileFirst;
		private System.Windows.Forms.Panel pnlProps;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox listFilesOld;
		private System.Windows.Forms.CheckedListBox listFiles;

		// Database Connectivity
		private string strConn = null;
		/// <summary>
		/// One connection, opened in Form1_Load and closed on Exit, serves every query. cmd and
		/// strSQL are shared scratch state, so a method has to finish reading cmd's result before
		/// it calls another method that reuses cmd.
		/// </summary>
		private OdbcConnection con = null; 
		private OdbcCommand cmd = null;
		private string strSQL = null;
		/// <summary>
		/// Index of the file GenerateDSS is scripting at the moment; getNodeTitle and
		/// WalkHierarchyTree read it to build their lookups and unique script names.
		/// </summary>
		private int iListFilesIndex = 0;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem8;
		/// <summary>
		/// Count of tree nodes visited, reset once per GenerateDSS run; it numbers the COLn script
		/// variables and jump labels so that none repeat within a run.
		/// </summary>
		private int iNodeCount = 0;
		/// <summary>
		/// While true, listFiles_SelectedIndexChanged returns at once, so rebuilding the list and
		/// panel for a new template saves no half-built values.
		/// </summary>
		private bool bInitializing = false;
		/// <summary>
		/// Pause in milliseconds after each loader run, read from the template.
		/// </summary>
		private int iDelay = 0;
		#endregion

		#region Main
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Main is marked STAThread because the ActiveX viewers and the common dialogs need a
			// single-threaded COM apartment.
			Application.Run(new frmMain());
		}
		#endregion

		#region Constructor/Destructor
		public frmMain ( )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are disposed only on an explicit Dispose call, not when this is
			// reached from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblDirectory = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.txtTemplateName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.listFiles = new System.Windows.Forms.CheckedListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.pnlProps = new System.Windows.Forms.Panel();
			this.cmdSend = new System.Windows.Forms.Button();
			this.cmdProof = new System.Windows.Forms.Button();
			this.cmdRemove = new System.Windows.Forms.Button();
			this.cmdClear = new System.Windows.Forms.Button();
			this.cmdFileLast = new System.Windows.Forms.Button();
			this.cmdFileNext = new System.Windows.Forms.Button();
			this.cmdFilePrevious = new System.Windows.Forms.Button();
			this.cmdFileFirst = new System.Windows.Forms.Button();
			this.chkViewer = new System.Windows.Forms.CheckBox();
			this.listFilesOld = new System.Windows.Forms.ListBox();
			this.label5 = new System.Windows.Forms.Label();
			this.process1 = new System.Diagnostics.Process();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.grpImg = new System.Windows.Forms.GroupBox();
			this.label13 = new System.Windows.Forms.Label();
			this.txtCurPage = new System.Windows.Forms.TextBox();
			this.cmdBMLast = new System.Windows.Forms.Button();
			this.cmdBMNext = new System.Windows.Forms.Button();
			this.cmdBMPrev = new System.Windows.Forms.Button();
			this.cmdBMFirst = new System.Windows.Forms.Button();
			this.txtPages = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.cmbZoom = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.axImageViewer1 = new AxSCRIBBLELib.AxImageViewer();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.grpImg.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axImageViewer1)).BeginInit();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem2,
																					  this.menuItem1,
																					  this.menuItem3});
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem7,
																					  this.menuItem12,
																					  this.menuItem13,
																					  this.menuItem14,
																					  this.menuItem15,
																					  this.menuItem16});
			this.menuItem2.Text = "&Template";
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 0;
			this.menuItem7.Text = "&Edit...";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 1;
			this.menuItem12.Text = "-";
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 2;
			this.menuItem13.Text = "&Open...";
			this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 3;
			this.menuItem14.Text = "&Close";
			this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 4;
			this.menuItem15.Text = "-";
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 5;
			this.menuItem16.Text = "E&xit";
			this.menuItem16.Click += new System.EventHandler(this.menuItem16_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem8});
			this.menuItem1.Text = "&Utilities";
			this.menuItem1.Visible = false;
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 0;
			this.menuItem8.Text = "&Clear Batch";
			this.menuItem8.Visible = false;
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click_1);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem4,
																					  this.menuItem5,
																					  this.menuItem6});
			this.menuItem3.Text = "&Help";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 0;
			this.menuItem4.Text = "&Contents...";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "-";
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.Text = "&About...";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 693);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(1016, 20);
			this.statusBar1.TabIndex = 0;
			this.statusBar1.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.statusBar1_PanelClick);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.lblDirectory,
																					this.label3,
																					this.txtTemplateName,
																					this.label1});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(344, 100);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "DocuPagePro Configuration";
			// 
			// lblDirectory
			// 
			this.lblDirectory.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblDirectory.Location = new System.Drawing.Point(8, 68);
			this.lblDirectory.Name = "lblDirectory";
			this.lblDirectory.Size = new System.Drawing.Size(328, 20);
			this.lblDirectory.TabIndex = 21;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 52);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(156, 16);
			this.label3.TabIndex = 20;
			this.label3.Text = "Default Image Directory";
			// 
			// txtTemplateName
			// 
			this.txtTemplateName.Enabled = false;
			this.txtTemplateName.Location = new System.Drawing.Point(100, 24);
			this.txtTemplateName.Name = "txtTemplateName";
			this.txtTemplateName.Size = new System.Drawing.Size(236, 20);
			this.txtTemplateName.TabIndex = 19;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(92, 20);
			this.label1.TabIndex = 18;
			this.label1.Text = "Template Name:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.listFiles,
																					this.label2,
																					this.pnlProps,
																					this.cmdSend,
																					this.cmdProof,
																					this.cmdRemove,
																					this.cmdClear,
																					this.cmdFileLast,
																					this.cmdFileNext,
																					this.cmdFilePrevious,
																					this.cmdFileFirst,
																					this.chkViewer,
																					this.listFilesOld,
																					this.label5});
			this.groupBox2.Location = new System.Drawing.Point(8, 116);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(344, 500);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			// 
			// listFiles
			// 
			this.listFiles.Location = new System.Drawing.Point(12, 32);
			this.listFiles.Name = "listFiles";
			this.listFiles.Size = new System.Drawing.Size(324, 109);
			this.listFiles.TabIndex = 40;
			this.listFiles.SelectedIndexChanged += new System.EventHandler(this.listFiles_SelectedIndexChanged);
			this.listFiles.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listFiles_ItemCheck);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 152);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(140, 20);
			this.label2.TabIndex = 39;
			this.label2.Text = "Properties:";
			// 
			// pnlProps
			// 
			this.pnlProps.AutoScroll = true;
			this.pnlProps.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlProps.Location = new System.Drawing.Point(12, 172);
			this.pnlProps.Name = "pnlProps";
			this.pnlProps.Size = new System.Drawing.Size(324, 220);
			this.pnlProps.TabIndex = 38;
			// 
			// cmdSend
			// 
			this.cmdSend.Image = ((System.Drawing.Image)(resources.GetObject("cmdSend.Image")));
			this.cmdSend.Location = new System.Drawing.Point(240, 444);
			this.cmdSend.Name = "cmdSend";
			this.cmdSend.Size = new System.Drawing.Size(64, 40);
			this.cmdSend.TabIndex = 37;
			this.cmdSend.Click += new System.EventHandler(this.cmdSend_Click);
			// 
			// cmdProof
			// 
			this.cmdProof.Image = ((System.Drawing.Image)(resources.GetObject("cmdProof.Image")));
			this.cmdProof.Location = new System.Drawing.Point(176, 444);
			this.cmdProof.Name = "cmdProof";
			this.cmdProof.Size = new System.Drawing.Size(64, 40);
			this.cmdProof.TabIndex = 36;
			this.cmdProof.Click += new System.EventHandler(this.cmdProof_Click);
			// 
			// cmdRemove
			// 
			this.cmdRemove.Image = ((System.Drawing.Image)(resources.GetObject("cmdRemove.Image")));
			this.cmdRemove.Location = new System.Drawing.Point(112, 444);
			this.cmdRemove.Name = "cmdRemove";
			this.cmdRemove.Size = new System.Drawing.Size(64, 40);
			this.cmdRemove.TabIndex = 35;
			this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
			// 
			// cmdClear
			// 
			this.cmdClear.Image = ((System.Drawing.Image)(resources.GetObject("cmdClear.Image")));
			this.cmdClear.Location = new System.Drawing.Point(48, 444);
			this.cmdClear.Name = "cmdClear";
			this.cmdClear.Size = new System.Drawing.Size(64, 40);
			this.cmdClear.TabIndex = 34;
			this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
			// 
			// cmdFileLast
			// 
			this.cmdFileLast.Image = ((System.Drawing.Image)(resources.GetObject("cmdFileLast.Image")));
			this.cmdFileLast.Location = new System.Drawing.Point(240, 404);
			this.cmdFileLast.Name = "cmdFileLast";
			this.cmdFileLast.Size = new System.Drawing.Size(64, 40);
			this.cmdFileLast.TabIndex = 33;
			this.cmdFileLast.Click += new System.EventHandler(this.cmdFileLast_Click);
			// 
			// cmdFileNext
			// 
			this.cmdFileNext.Image = ((System.Drawing.Image)(resources.GetObject("cmdFileNext.Image")));
			this.cmdFileNext.Location = new System.Drawing.Point(176, 404);
			this.cmdFileNext.Name = "cmdFileNext";
			this.cmdFileNext.Size = new System.Drawing.Size(64, 40);
			this.cmdFileNext.TabIndex = 32;
			this.cmdFileNext.Click += new System.EventHandler(this.cmdFileNext_Click);
			// 
			// cmdFilePrevious
			// 
			this.cmdFilePrevious.Image = ((System.Drawing.Image)(resources.GetObject("cmdFilePrevious.Image")));
			this.cmdFilePrevious.Location = new System.Drawing.Point(112, 404);
			this.cmdFilePrevious.Name = "cmdFilePrevious";
			this.cmdFilePrevious.Size = new System.Drawing.Size(64, 40);
			this.cmdFilePrevious.TabIndex = 31;
			this.cmdFilePrevious.Click += new System.EventHandler(this.cmdFilePrevious_Click);
			// 
			// cmdFileFirst
			// 
			this.cmdFileFirst.Image = ((System.Drawing.Image)(resources.GetObject("cmdFileFirst.Image")));
			this.cmdFileFirst.Location = new System.Drawing.Point(48, 404);
			this.cmdFileFirst.Name = "cmdFileFirst";
			this.cmdFileFirst.Size = new System.Drawing.Size(64, 40);
			this.cmdFileFirst.TabIndex = 30;
			this.cmdFileFirst.Click += new System.EventHandler(this.cmdFileFirst_Click);
			// 
			// chkViewer
			// 
			this.chkViewer.Checked = true;
			this.chkViewer.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkViewer.Location = new System.Drawing.Point(192, 16);
			this.chkViewer.Name = "chkViewer";
			this.chkViewer.Size = new System.Drawing.Size(144, 16);
			this.chkViewer.TabIndex = 29;
			this.chkViewer.Text = "View Files in Viewer?";
			// 
			// listFilesOld
			// 
			this.listFilesOld.Location = new System.Drawing.Point(12, 32);
			this.listFilesOld.Name = "listFilesOld";
			this.listFilesOld.Size = new System.Drawing.Size(324, 108);
			this.listFilesOld.TabIndex = 27;
			this.listFilesOld.SelectedIndexChanged += new System.EventHandler(this.listFiles_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 16);
			this.label5.TabIndex = 28;
			this.label5.Text = "Filenames";
			// 
			// process1
			// 
			this.process1.StartInfo.Domain = "";
			this.process1.StartInfo.LoadUserProfile = false;
			this.process1.StartInfo.Password = null;
			this.process1.StartInfo.StandardErrorEncoding = null;
			this.process1.StartInfo.StandardOutputEncoding = null;
			this.process1.StartInfo.UserName = "";
			this.process1.SynchronizingObject = this;
			// 
			// grpImg
			// 
			this.grpImg.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label13,
																				 this.txtCurPage,
																				 this.cmdBMLast,
																				 this.cmdBMNext,
																				 this.cmdBMPrev,
																				 this.cmdBMFirst,
																				 this.txtPages,
																				 this.label12,
																				 this.cmbZoom,
																				 this.label4,
																				 this.axImageViewer1});
			this.grpImg.Location = new System.Drawing.Point(360, 8);
			this.grpImg.Name = "grpImg";
			this.grpImg.Size = new System.Drawing.Size(652, 700);
			this.grpImg.TabIndex = 4;
			this.grpImg.TabStop = false;
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(276, 24);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(16, 16);
			this.label13.TabIndex = 17;
			this.label13.Text = "of";
			// 
			// txtCurPage
			// 
			this.txtCurPage.Enabled = false;
			this.txtCurPage.Location = new System.Drawing.Point(240, 20);
			this.txtCurPage.Name = "txtCurPage";
			this.txtCurPage.Size = new System.Drawing.Size(28, 20);
			this.txtCurPage.TabIndex = 16;
			// 
			// cmdBMLast
			// 
			this.cmdBMLast.Image = ((System.Drawing.Image)(resources.GetObject("cmdBMLast.Image")));
			this.cmdBMLast.Location = new System.Drawing.Point(472, 20);
			this.cmdBMLast.Name = "cmdBMLast";
			this.cmdBMLast.Size = new System.Drawing.Size(36, 24);
			this.cmdBMLast.TabIndex = 14;
			this.cmdBMLast.Click += new System.EventHandler(this.cmdBMLast_Click);
			// 
			// cmdBMNext
			// 
			this.cmdBMNext.Image = ((System.Drawing.Image)(resources.GetObject("cmdBMNext.Image")));
			this.cmdBMNext.Location = new System.Drawing.Point(436, 20);
			this.cmdBMNext.Name = "cmdBMNext";
			this.cmdBMNext.Size = new System.Drawing.Size(36, 24);
			this.cmdBMNext.TabIndex = 13;
			this.cmdBMNext.Click += new System.EventHandler(this.cmdBMNext_Click);
			// 
			// cmdBMPrev
			// 
			this.cmdBMPrev.Image = ((System.Drawing.Image)(resources.GetObject("cmdBMPrev.Image")));
			this.cmdBMPrev.Location = new System.Drawing.Point(400, 20);
			this.cmdBMPrev.Name = "cmdBMPrev";
			this.cmdBMPrev.Size = new System.Drawing.Size(36, 24);
			this.cmdBMPrev.TabIndex = 12;
			this.cmdBMPrev.Click += new System.EventHandler(this.cmdBMPrev_Click);
			// 
			// cmdBMFirst
			// 
			this.cmdBMFirst.Image = ((System.Drawing.Image)(resources.GetObject("cmdBMFirst.Image")));
			this.cmdBMFirst.Location = new System.Drawing.Point(364, 20);
			this.cmdBMFirst.Name = "cmdBMFirst";
			this.cmdBMFirst.Size = new System.Drawing.Size(36, 24);
			this.cmdBMFirst.TabIndex = 11;
			this.cmdBMFirst.Click += new System.EventHandler(this.cmdBMFirst_Click);
			// 
			// txtPages
			// 
			this.txtPages.Enabled = false;
			this.txtPages.Location = new System.Drawing.Point(296, 20);
			this.txtPages.Name = "txtPages";
			this.txtPages.Size = new System.Drawing.Size(28, 20);
			this.txtPages.TabIndex = 10;
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(204, 24);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(32, 16);
			this.label12.TabIndex = 7;
			this.label12.Text = "Page";
			// 
			// cmbZoom
			// 
			this.cmbZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbZoom.Items.AddRange(new object[] {
														 "20%",
														 "25%",
														 "35%",
														 "50%",
														 "75%",
														 "100%",
														 "125%",
														 "150%",
														 "200%",
														 "Best Fit",
														 "Fit to Window"});
			this.cmbZoom.Location = new System.Drawing.Point(92, 20);
			this.cmbZoom.Name = "cmbZoom";
			this.cmbZoom.Size = new System.Drawing.Size(92, 21);
			this.cmbZoom.TabIndex = 6;
			this.cmbZoom.SelectedIndexChanged += new System.EventHandler(this.cmbZoom_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 16);
			this.label4.TabIndex = 5;
			this.label4.Text = "View Size";
			// 
			// axImageViewer1
			// 
			this.axImageViewer1.Enabled = true;
			this.axImageViewer1.Location = new System.Drawing.Point(16, 52);
			this.axImageViewer1.Name = "axImageViewer1";
			this.axImageViewer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axImageViewer1.OcxState")));
			this.axImageViewer1.Size = new System.Drawing.Size(628, 636);
			this.axImageViewer1.TabIndex = 18;
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1016, 713);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox2,
																		  this.groupBox1,
																		  this.statusBar1,
																		  this.grpImg});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DocuPagePro";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Activated += new System.EventHandler(this.Form1_Activated);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.grpImg.ResumeLayout(false);
			this.grpImg.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.axImageViewer1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Main Functions

		/// <summary>
		/// Lets the user pick a template and opens it in frmTemplate for editing. An empty
		/// pTemplate ends the command without opening anything.
		/// </summary>
		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			TemplateSelect fr = new TemplateSelect();
			fr.pTitle = "Select Template to Edit";
			fr.ShowDialog();
			string tmpl = fr.pTemplate;
			fr.Dispose();

			if (tmpl.Equals(""))
			{
				return;
			}
			else
			{
				// The chosen name maps to an .xml file beside the executable; for example,
				// Invoices becomes <startup folder>\Invoices.xml.
				tmpl = Application.StartupPath + @"\" + tmpl + ".xml";
			}

			// Edit the selected template via frmTemplate
			frmTemplate frt = new frmTemplate(tmpl);	
			frt.ShowDialog();
			frt.Dispose();
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			About aform = new About();
			aform.ShowDialog();
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			this.Top = 0;
			this.Left = 0;
			statusBar1.ShowPanels = true;
			// Each assignment raises SelectedIndexChanged, so setImageZoom runs first for 20% and
			// then for index 9, Best Fit, which is the setting the viewer keeps.
			cmbZoom.SelectedIndex = 0;
			cmbZoom.SelectedIndex = 9;

			// Adds one panel as wide as the bar; all later status text goes to Panels[0].
			StatusBarPanel panel = new StatusBarPanel();
			statusBar1.Panels.Add(panel);
			statusBar1.Panels[0].Width = statusBar1.Width;

			listFiles.Focus();

			#region Database setup
			//
			// Setup database stuff
			//
			strDatabaseFile = strConn = "Driver={Microsoft Access Driver (*.mdb)};Dbq=" + strDatabaseFile;
			// The connection stays open for the life of the form. A missing or unreadable .mdb
			// makes Open throw here, during load.
			con = new OdbcConnection(strConn);
			cmd = new OdbcCommand();
			cmd.Connection = con;
			con.Open();
			#endregion    
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			// Help opens the PDF manual stored beside the executable, through execDocument.
			execDocument(Application.StartupPath + @"\DocuPagePro.pdf");
		}

		/// <summary>
		/// This subroutine simply initiates a window that uses the
		/// 'Shell' routine to determine what program opens the file
		/// being passed into the routine in the form of a text string:
		/// </summary>
		/// <param name="file">
		/// 	subroutine will determine what application should be used
		/// to execute or open the file based upon the file's name or
		/// handle stored within the computer, either action will yield
		/// the desired results.
		/// </param>
		private void execDocument(string file)
		{
			Status sf;

			// A missing file is reported in a Status dialog, and no process is started.
			if (!File.Exists(file))
			{
				sf = new Status(file + " does not exist");
				sf.ShowDialog();
				sf.Dispose();
				return;
			}


			// Execute
			Process proc = new Process();
			// Mono does not hand a document to the desktop by itself: the desktop's opener is started with it.
			proc.StartInfo.FileName = "xdg-open";
			// Backslashes become the platform's separator, and the path is quoted so spaces
			// survive. For example, docs\a b.pdf is passed as the single argument "docs/a b.pdf"
			// where the separator is a slash.
			proc.StartInfo.Arguments = "\"" + file.Replace('\\', Path.DirectorySeparatorChar) + "\"";
			proc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;

			try
			{
				// A failure to start, such as no opener program being found, is shown in a Status
				// dialog instead of being thrown.
				proc.Start();
			}
			catch (Exception xe)
			{
				Status fstatus = new Status(xe.Message);
				fstatus.ShowDialog();
				fstatus.Dispose();
			}
		}

		private void menuItem11_Click(object sender, System.EventArgs e)
		{
			
		}

		private void menuItem9_Click(object sender, System.EventArgs e)
		{
			// Resets the title, the file list and the viewer page fields. The database and the
			// property panel are left as they are.
			this.Text = Application.ProductName;

			listFiles.Items.Clear();
			axImageViewer1.FileName = "";
			txtCurPage.Text = "";
			txtPages.Text = "";
		}

		/// <summary>
		/// Fills the list and dictProperties with every file that shares the chosen file's folder
		/// and extension. Each entry starts with an empty tab-separated record.
		/// </summary>
		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			string filter =		"Windows Bitmap (*.bmp)|*.bmp";
			filter = filter +	"|Graphic Interchange Format (*.gif)|*.gif";
			filter = filter +	"|JPEG (*.jpg)|*.jpg";
			filter = filter +	"|Portable Network Graphics (*.png)|*.png";
			filter = filter +	"|TIFF (*.tif)|*.tif";
			filter = filter +	"|PDF (*.pdf)|*.pdf";

			string fname = "";
			DirectoryInfo di;
			string fmask = "";
			string tmstmp = "";
			Status fstatus;

			try
			{
				openFileDialog1.InitialDirectory = lblDirectory.Text;
				openFileDialog1.Title = @"Select file to open to select all files in directory";
				openFileDialog1.FileName = "";
				openFileDialog1.DefaultExt = "tif";
				openFileDialog1.Filter = filter;
				// FilterIndex counts from 1, so 5 preselects the TIFF filter.
				openFileDialog1.FilterIndex = 5;
				openFileDialog1.ShowDialog();

				if (openFileDialog1.FileName.Equals(""))
				{
					return;
				}
		
				// For example, C:\scans\a.tif gives the folder C:\scans and, two lines below, the
				// mask *.tif.
				lblDirectory.Text = openFileDialog1.FileName.Substring(0, openFileDialog1.FileName.LastIndexOf("\\")).ToString();
				di = new DirectoryInfo(lblDirectory.Text);
				fmask = "*" + openFileDialog1.FileName.Substring(openFileDialog1.FileName.LastIndexOf(".")).ToString();

				dictProperties.Clear();

				listFiles.Items.Clear();

				// The record is four tabs, the expiration text (empty, from getExpirationDate) and
				// a tab. Split on tabs, its first field is empty, so checkFiles reports every such
				// file as lacking a title.
				tmstmp = "\t\t\t\t" + getExpirationDate() + "\t";

				foreach (FileInfo ltf in di.GetFiles(fmask))
				{
					fname = ltf.FullName.Substring(ltf.FullName.LastIndexOf("\\") + 1).ToString();

					listFiles.Items.Add(fname);

					Console.WriteLine(fname + "=" + tmstmp);

					dictProperties.Add(fname, tmstmp);
				}
			}
			catch (Exception xe)
			{
				fstatus = new Status(xe.Message);
				fstatus.ShowDialog();
				fstatus.Dispose();
			}
		}

		private void listFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Mono's list checks or unchecks a clicked row when it was the row clicked last, even
			// across a refill or a choice by code; .NET only when it was the row already selected.
			System.Reflection.FieldInfo lastClicked = typeof(CheckedListBox).GetField("last_clicked_index", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			// The field exists only in Mono's CheckedListBox; elsewhere GetField returns null and
			// this step is skipped. A choice made with no mouse button down, that is by code or by
			// keys, records the new index; a mouse choice records -1.
			if (lastClicked != null)
			{
				lastClicked.SetValue(listFiles, Control.MouseButtons == MouseButtons.None ? listFiles.SelectedIndex : -1);
			}

			if (bInitializing)
			{
				return;
			}

			// SaveRecord writes the panel to curFileIndex, so the old file is saved before
			// curFileIndex moves to the new selection. If these steps were reversed, the old
			// values would be stored under the new file.
			if (listFiles.SelectedIndex != -1)
			{
				if (curFileIndex != -1)
				{
					SaveRecord();
				}
				
				curFileIndex = listFiles.SelectedIndex;

				ViewImage();
	
				// Processes pending window messages before focus moves to Controls[1], which is
				// the first editor because the panel holds label and editor pairs.
				Application.DoEvents();

				// Focus on first entry field
				pnlProps.Controls[1].Focus();
			}
		}

		/// <summary>
		/// Shows the selected file and then loads its property values. PDFs get a new PDF control
		/// laid over the image group, which is hidden. Other files go to axImageViewer1 at page 1
		/// with the current zoom. With the viewer box unchecked, only the values are loaded.
		/// </summary>
		private void ViewImage()
		{
			try
			{
				if (listFiles.SelectedIndex != -1)
				{
					if (chkViewer.Checked == true)
					{
						Cursor = Cursors.WaitCursor;
						// List entries are bare file names, so the full path is rebuilt from the
						// folder label each time.
						string fname = lblDirectory.Text + @"\" + listFiles.Items[listFiles.SelectedIndex].ToString();
						string fextension = fname.Substring(fname.LastIndexOf(".")).ToString().ToLower();
						Console.WriteLine("opening file: " + fname);

						if (fextension.Equals(".pdf"))
						{
							// The PDF control is disposed and recreated for every PDF, never
							// reused, and is sized to cover grpImg exactly.
							if (axPdf1 == null)
							{
								axPdf1 = new AxAcroPDFLib.AxAcroPDF();
							}
							else
							{
								Controls.Remove(axPdf1);
								axPdf1.Dispose(); 
								axPdf1 = null;
								axPdf1 = new AxAcroPDFLib.AxAcroPDF();
							}

							axPdf1.Top = grpImg.Top;
							axPdf1.Left = grpImg.Left;
							axPdf1.Width = grpImg.Width;
							axPdf1.Height = grpImg.Height;

							Controls.Add(axPdf1);

							grpImg.Visible = false;
							axPdf1.src = fname;

							Application.DoEvents();
						}
						else
						{
							// Moving from a PDF to an image removes the PDF control, so the image
							// group shows again.
							if (axPdf1 != null)
							{
								Controls.Remove(axPdf1);
								axPdf1.Dispose(); 
								axPdf1 = null;
							}

							grpImg.Text =  fname;
							axImageViewer1.FileName = "";
							grpImg.Visible = true;
							setImageZoom();

							int bRet = axImageViewer1.LoadMultiPage(fname, 1);

							// Only a return of 1 counts as success. The page count then fills
							// txtPages, which the page buttons use as their upper bound.
							if (bRet == 1)
							{
								Console.WriteLine(bRet.ToString());

								curBitMapPage = 1;
								txtPages.Text = axImageViewer1.GetTotalPage().ToString();  
								txtCurPage.Text = curBitMapPage.ToString();
							}
							else
							{
								Status fstatus = new Status(fname + " is an invalid file format.");
								fstatus.ShowDialog();
								fstatus.Dispose();
							}
						}
						Cursor = Cursors.Default;
					}
					// This runs whether or not the viewer box is checked, so values load even
					// without a preview.
					setProperties();
					Application.DoEvents();
				}
			}
			catch (Exception err)
			{
				MessageBox.Show(this, err.Message);
				// On any failure the message is shown, and a PDF control, if one exists, is
				// removed and disposed.
				if (axPdf1 != null)
				{
					Controls.Remove(axPdf1);
					axPdf1.Dispose(); 
					axPdf1 = null;
				}
			}
		}

		private void cmdFileFirst_Click(object sender, System.EventArgs e)
		{
			if (listFiles.Items.Count == 0)
			{
				return;
			}
			listFiles.SelectedIndex = 0;
		}

		/// <summary>
		/// From row 1 or row 0, and from no selection (-1), this selects row 0; higher rows step
		/// back by one.
		/// </summary>
		private void cmdFilePrevious_Click(object sender, System.EventArgs e)
		{
			if (listFiles.Items.Count == 0)
			{
				return;
			}

			if (listFiles.SelectedIndex > 1)
			{
				listFiles.SelectedIndex = listFiles.SelectedIndex - 1;
			}
			else
			{
				listFiles.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Steps forward and stops at the last row. With no selection (-1) it selects row 0, since
		/// -1 + 1 = 0.
		/// </summary>
		private void cmdFileNext_Click(object sender, System.EventArgs e)
		{
			if (listFiles.Items.Count == 0)
			{
				return;
			}

			if (listFiles.SelectedIndex < listFiles.Items.Count-1)
			{
				listFiles.SelectedIndex = listFiles.SelectedIndex + 1;
			}
			else
			{
				listFiles.SelectedIndex = listFiles.Items.Count - 1;
			}
		}

		private void cmdFileLast_Click(object sender, System.EventArgs e)
		{
			if (listFiles.Items.Count == 0)
			{
				return;
			}
			listFiles.SelectedIndex = listFiles.Items.Count - 1;
		}

		/// <summary>
		/// After confirmation, blanks the panel and saves it for the current file.
		/// ResetFileMetaData then deletes and recreates empty property rows for every file in the
		/// batch, so all files lose their values, not only this one.
		/// </summary>
		private void cmdRemove_Click(object sender, System.EventArgs e)
		{
			if (listFiles.SelectedIndex == -1)
			{
				return;
			}

			DialogResult dr = MessageBox.Show(this, "Clear out all property values?", "Reset data", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

			if (dr == DialogResult.Yes)
			{
				// Editors sit at the odd index after each label, so stepping by 2 and writing to
				// ndx + 1 touches only editors.
				for(int ndx=0;ndx<pnlProps.Controls.Count;ndx+=2)
				{
					pnlProps.Controls[ndx + 1].Text = "";
				}

				SaveRecord();
				ResetFileMetaData();
			}
		}

		private string getExpirationDate()
		{
			// Always empty, so the expiration field that menuItem8_Click stores is empty.
			return "";
		}

		/// <summary>
		/// Refills the panel editors from [File Property Data] for curFileIndex, matching each
		/// editor by the text of the label just before it.
		/// </summary>
		private void setProperties()
		{
			if(listFiles.SelectedIndex == -1)
			{
				return;
			}

			for (int ndx=1; ndx<pnlProps.Controls.Count; ndx+=2)
			{
				pnlProps.Controls[ndx].Text = "";
			}

			for (int ndx=0; ndx<pnlProps.Controls.Count; ndx+=2)
			{
				// The label text is the Property_Label key. A missing row, a NULL value or a file
				// with no DocId all come back as an empty string.
				pnlProps.Controls[ndx + 1].Text = GetPropertyValueFromDB(pnlProps.Controls[ndx].Text.ToString(), curFileIndex);
			}

			pnlProps.Controls[1].Focus();
		}

		/// <summary>
		/// Looks up a field of one file by its server property name in [Mapped Properties to Load].
		/// It returns the typed Property_Value first, and the expanded expression when that is
		/// empty. For example, a title set by an expression rather than typed returns its
		/// ExpressionExpanded.
		/// </summary>
		private string GetMappedPropertyValueFromDB(string fld, int fIndex)
		{
			string ret = "";
			int id = -1;

			id = GetDocIdFromDB(fIndex, false);

			if (id < 0)
			{
				return ret;
			}

			strSQL = "SELECT [Mapped Properties to Load].Property_Value FROM [Mapped Properties to Load] WHERE ((([Mapped Properties to Load].DocId)=" 
				+ id.ToString() + ") AND (([Mapped Properties to Load].Docushare_Property)='" + fSQL(fld.ToString()) + "'));";

			cmd.CommandType = CommandType.Text;
			cmd.CommandText = strSQL;
			
			try
			{
				// With no matching row, ExecuteScalar returns null, so ToString throws and the
				// catch turns that into an empty string. A NULL column gives DBNull, whose text is
				// also empty.
				ret = cmd.ExecuteScalar().ToString();
			}
			catch (Exception xe)
			{
				Console.WriteLine(xe.Message);
				ret = "";
			}

			if (ret.Equals(""))
			{
				strSQL = "SELECT [Mapped Properties to Load].ExpressionExpanded FROM [Mapped Properties to Load] WHERE ((([Mapped Properties to Load].DocId)=" 
					+ id.ToString() + ") AND (([Mapped Properties to Load].Docushare_Property)='" + fSQL(fld.ToString()) + "'));";

				cmd.CommandType = CommandType.Text;
				cmd.CommandText = strSQL;
			
				try
				{
					ret = cmd.ExecuteScalar().ToString();
				}
				catch (Exception)
				{
					ret = "";
				}
			}
			return ret;
		}

		/// <summary>
		/// Reads the typed value for one label and file from [File Property Data]. Any failure, or
		/// a file with no DocId, gives an empty string.
		/// </summary>
		private string GetPropertyValueFromDB(string fld, int fIndex)
		{
			string ret = "";
			int id = -1;

			id = GetDocIdFromDB(fIndex, false);

			if (id < 0)
			{
				return ret;
			}

			// DocId = fileIndex
			strSQL = "select [Property_Value] from [File Property Data] where ";
			strSQL += "DocId=" + id.ToString() + " and ";
			strSQL += "[Property_Label]='" + fSQL(fld.ToString()) + "';";

			Console.WriteLine(strSQL);

			cmd.CommandType = CommandType.Text;
			cmd.CommandText = strSQL;
			
			try
			{
				ret = cmd.ExecuteScalar().ToString();
			}
			catch (Exception xe)
			{
				Console.WriteLine(xe.Message);
				ret = "";
			}
			return ret;
		}

		/// <summary>
		/// Returns the stored isChecked text for a file, or "-1" when the file has no row or the
		/// query fails. ignoreChecked is true so the lookup works while the list has no selection,
		/// as during loadFileList.
		/// </summary>
		private string GetBatchFileCheckStatusFromDB(int fIndex)
		{
			string ret = "-1";
			int id = -1;

			// Doc id is index in Batch Data table, same as listFiles.SelectedIndex
			id = GetDocIdFromDB(fIndex, true);

			if (id < 0)
			{
				return ret;
			}

			strSQL = "SELECT [Batch Data].isChecked FROM [Batch Data] WHERE ((([Batch Data].DocId)=" + id.ToString() + "));";
			
			Console.WriteLine(strSQL);

			cmd.CommandType = CommandType.Text;
			cmd.CommandText = strSQL;
			
			try
			{
				ret = cmd.ExecuteScalar().ToString();
			}
			catch (Exception xe)
			{
				Console.WriteLine(xe.Message);
				ret = "-1";
			}
			return ret;
		}

		/// <summary>
		/// Chooses the name the loader script uploads for a file. When the file's filename
		/// expression expanded to a value, the file is copied into a temp subfolder under that name
		/// and temp\name is returned; otherwise the listed name is used.
		/// </summary>
		private string GetFileNameToLoadFromDB(int fIndex)
		{
			string ret = "";
			int id = -1;

			id = GetDocIdFromDB(fIndex, false);

			if (id < 0)
			{
				return ret;
			}

			strSQL = "SELECT [Mapped Properties to Load].ExpressionExpanded FROM [Mapped Properties to Load] WHERE ((([Mapped Properties to Load].DocId)=" 
				+ id.ToString() + ") AND (([Mapped Properties to Load].Docushare_Property)='filename'));";

			Console.WriteLine(strSQL);

			cmd.CommandType = CommandType.Text;
			cmd.CommandText = strSQL;
			
			try
			{
				ret = cmd.ExecuteScalar().ToString();
			}
			catch (Exception xe)
			{
				Console.WriteLine(xe.Message);
				ret = "";
			}

			// Files may begin with a number, DS does not support this, create a temporary
			// directory and copy the file into it using the ExpressionExpanded defined name
			if (ret.Equals(""))
			{
				// No expanded value, so the file is uploaded under its listed name.
				return listFiles.Items[fIndex].ToString();
			}

			string TmpDir = lblDirectory.Text.ToString();
			string tmpPath = TmpDir + @"\temp";

			if (!Directory.Exists(tmpPath))
			{
				Directory.CreateDirectory(tmpPath);
			}

			// For example, 001.tif with the expanded value Scan001.tif is copied to
			// temp\Scan001.tif, overwriting any earlier copy. If the source file is missing, the
			// expanded name is returned without the temp prefix and nothing is copied; if the copy
			// fails, the listed name is used instead.
			if (File.Exists(TmpDir + "\\" + listFiles.Items[fIndex].ToString()))
			{
				try
				{
					ret = "temp\\" + ret;
					File.Copy(TmpDir + "\\" + listFiles.Items[fIndex].ToString(), TmpDir + "\\" + ret, true);
				}
				catch (Exception)
				{
					ret = listFiles.Items[fIndex].ToString();
				}
			}
			return ret;
		}

		/// <summary>
		/// Unlike cmdRemove, blanks and saves only the current file's values, and asks for no
		/// confirmation.
		/// </summary>
		private void cmdClear_Click(object sender, System.EventArgs e)
		{
			if (listFiles.SelectedIndex == -1)
			{
				return;
			}

			for(int ndx=0;ndx<pnlProps.Controls.Count;ndx+=2)
			{
				pnlProps.Controls[ndx + 1].Text = "";
			}
			SaveRecord();
		}

		private void cmdProof_Click(object sender, System.EventArgs e)
		{
			if (listFiles.Items.Count == 0)
			{
				return;
			}

			// Runs the proof with its message and report shown; an empty list does nothing.
			Cursor = Cursors.WaitCursor;
			ProofContentReport(true);
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Rebuilds the load table from the template and the entered values, then expands one
		/// pending expression per UpdateExpressions call until it reports that none is left. Each
		/// call writes a non-null result to at least one row, so the number of calls is at most the
		/// number of expression rows. Finally, List fields take their typed values.
		/// </summary>
		private void ExpandDataSet()
		{
			bool bMore = true;

			//
			// Expand templates to process into the table
			// 
			LoadExpressionsToProcess();
			//
			// Expand out the expressions stored within the table
			// 
			while(bMore)
			{
				bMore = UpdateExpressions();
			}

			ResetListDataTypeItems();
		}

		/// <summary>
		/// Walks the dictionary's keys and values in step, pairing the nth key with the nth value,
		/// and lists each file whose first tab-separated field is empty. Returns an empty string
		/// when every file has a title.
		/// </summary>
		private string checkFiles()
		{
			ICollection keys = dictProperties.Keys;
			ICollection vals = dictProperties.Values;

			string[] sData;
			string err = "";

			IEnumerator eKeys = keys.GetEnumerator();
			IEnumerator eVals = vals.GetEnumerator();

			while(eKeys.MoveNext())
			{
				eVals.MoveNext();
				
				sData = eVals.Current.ToString().Split('\t');
				// Validate the filename and title
				if (sData[0].Equals(""))
				{
					err = err + eKeys.Current.ToString() + " must have a Title\r\n";
				}

				Console.WriteLine(eKeys.Current.ToString() + "=" + eVals.Current.ToString());
			}
			return err;
		}

		private void cmdSend_Click(object sender, System.EventArgs e)
		{
			if (listFiles.Items.Count == 0)
			{
				return;
			}

			// Send is proof, then script generation, then loading after confirmation. A failed
			// proof stops the command before any script is written.
			if (!SendContentReport())
			{
				MessageBox.Show(this, "Data errors encountered during proof. Please fix data issues!\nRun Proof command. Send cancelled.", "Send Status", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// GenerateDSS deletes old scripts and writes one per checked file; the count it
			// returns is the number of checked files.
			int filecount = GenerateDSS();

			if (filecount == 0)
			{
				MessageBox.Show(this, "No files generated for loading", "DocuPagePro");
			}
			else
			{
				// The load report is written into the batch folder. It is shown only when a log
				// reports a failure or has no logout.
				strLogReportFilePath = lblDirectory.Text + "\\" + strLogReportFile;
						
				DialogResult dr = MessageBox.Show(this, "Load files to Docushare?", "Load", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			
				if (dr == DialogResult.Yes)
				{
					try
					{
						bool bResult = loadDSS();

						this.Refresh();
	
						if (bResult)
						{
							statusBar1.Panels[0].Text = "Loading completed without errors...";
							Status fstatus = new Status("Loading completed without errors...");
							fstatus.ShowDialog();
							fstatus.Dispose();
						}
						else
						{
							// Create Log Report
							HTMLBrowser fr = new HTMLBrowser(strLogReportFilePath);
					
							fr.ShowDialog();
							fr.Dispose();
							fr = null;
						}
						// The temp folder holds the renamed copies the scripts upload, so it is
						// removed only after loading has ended.
						if (Directory.Exists(lblDirectory.Text.ToString() + @"\temp"))
						{
							Directory.Delete(lblDirectory.Text.ToString() + @"\temp", true);
						}
					}
					catch (Exception xe)
					{
						Status fstatus = new Status(xe.Message);
						fstatus.ShowDialog();
						fstatus.Dispose();
					}				
				}
			}

			// Runs on every path after the proof passes, including no files generated and a
			// declined load, so no renamed copies are left behind.
			CleanUpTempDir();

		}

		private void CleanUpTempDir()
		{
			// To make sure, just always delete the temporary directory
			string TMPDIR = lblDirectory.Text.ToString() + @"\temp";
			
			try
			{
				if (Directory.Exists(TMPDIR))
				{
					Directory.Delete(TMPDIR, true);
				}
			}
			catch (Exception xe)
			{
				// A delete failure, such as a file still being held open, is shown in a message
				// box instead of being thrown.
				MessageBox.Show(this, xe.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// appInited becomes true on the first activation; until then Form1_Resize ignores every
		/// resize, including those made during construction and load.
		/// </summary>
		private void Form1_Activated(object sender, System.EventArgs e)
		{
			if (!appInited)
			{
				appInited = true;
			}
		}

		/// <summary>
		/// Maps the zoom choice to the viewer: Best Fit sets View 10, Fit to Window sets View 9,
		/// and a percentage sets View 8 with ViewSize as a fraction.
		/// </summary>
		private void setImageZoom()
		{
			double ds_pct;
			string zoom;

			// Initial setting of zoom is before it sets index property to 0, so .Text is not set  
			if (cmbZoom.SelectedIndex == -1)
			{
				// While nothing is selected, the combo box text is used instead of the item list.
				zoom = cmbZoom.Text.ToString();
			}
			else
			{
				zoom = cmbZoom.Items[cmbZoom.SelectedIndex].ToString();
			}

			if (zoom.Equals("Best Fit"))
			{
				axImageViewer1.View = 10;
				return;
			}
			else if (zoom.Equals("Fit to Window"))
			{
				axImageViewer1.View = 9;
				return;
			}

			// The trailing % is cut off and the number divided by 100, so "125%" gives 1.25 and
			// "20%" gives 0.2.
			ds_pct = Convert.ToDouble(zoom.Substring(0, zoom.Length-1)) / 100;
			axImageViewer1.View = 8;
			axImageViewer1.ViewSize = ds_pct;	
		}

		private void cmbZoom_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			setImageZoom();
		}

		private void Form1_Resize(object sender, System.EventArgs e)
		{
			// Stretches the image group and the viewer to fit the form, but only for resizes in
			// the normal window state after the first activation.
			if(this.WindowState == FormWindowState.Maximized 
				|| this.WindowState == FormWindowState.Minimized
				|| !appInited)
			{
				return;
			}

			// grpImg keeps its left edge and ends 15 pixels short of the form's right edge. The
			// viewer then fills the group less 25 pixels across and 10 pixels below its own top
			// offset.
			grpImg.Width = this.Width - grpImg.Left - 15;
			grpImg.Height = this.Height - grpImg.Top - axImageViewer1.Top - statusBar1.Height;

			axImageViewer1.Width = grpImg.Width-15-10;
			axImageViewer1.Height = grpImg.Height-axImageViewer1.Top-10;
	
			Console.WriteLine("grpImg Width =" + grpImg.Width.ToString());
			Console.WriteLine("grpImg Height=" + grpImg.Height.ToString());
		}
	
		private void cmdBMFirst_Click(object sender, System.EventArgs e)
		{
			// The page buttons act only on multi-page files (txtPages above 1). They reload the
			// file at the wanted page, because LoadMultiPage takes the file name on every call.
			if ( txtPages.Text != "")
			{
				if ( Convert.ToInt32(txtPages.Text) > 1)
				{
					string fname = lblDirectory.Text + @"\" + listFiles.Items[listFiles.SelectedIndex].ToString();
					
					curBitMapPage = 1;
					axImageViewer1.LoadMultiPage(fname, curBitMapPage);
					txtCurPage.Text = curBitMapPage.ToString();						
				}
			}
		}

		private void cmdBMPrev_Click(object sender, System.EventArgs e)
		{
			if ( txtPages.Text != "")
			{
				if ( Convert.ToInt32(txtPages.Text) > 1)
				{
					string fname = lblDirectory.Text + @"\" + listFiles.Items[listFiles.SelectedIndex].ToString();

					// Stops at page 1.
					if ( curBitMapPage > 1)
					{
						curBitMapPage--;
						axImageViewer1.LoadMultiPage(fname, curBitMapPage);
						txtCurPage.Text = curBitMapPage.ToString();						
					}
				}
			}	
		}

		private void cmdBMNext_Click(object sender, System.EventArgs e)
		{
			if ( txtPages.Text != "")
			{
				if ( Convert.ToInt32(txtPages.Text) > 1)
				{
					string fname = lblDirectory.Text + @"\" + listFiles.Items[listFiles.SelectedIndex].ToString();	
					
					// Stops at the total page count shown in txtPages.
					if ( curBitMapPage < Convert.ToInt32(txtPages.Text) )
					{
						curBitMapPage++;
						axImageViewer1.LoadMultiPage(fname, curBitMapPage);
						txtCurPage.Text = curBitMapPage.ToString();						
					}
				}
			}	
		}
		
		private void cmdBMLast_Click(object sender, System.EventArgs e)
		{
			if ( txtPages.Text != "")
			{
				if ( Convert.ToInt32(txtPages.Text) > 1)
				{
					string fname = lblDirectory.Text + @"\" + listFiles.Items[listFiles.SelectedIndex].ToString();

					// The page count is parsed as a short to match curBitMapPage; a count above
					// 32767 makes Convert.ToInt16 throw.
					curBitMapPage = Convert.ToInt16(txtPages.Text);
					axImageViewer1.LoadMultiPage(fname, curBitMapPage);
					txtCurPage.Text = curBitMapPage.ToString();											
				}
			}
		}

		private void menuItem16_Click(object sender, System.EventArgs e)
		{
			// Exit saves the current panel, closes the shared connection and ends the application.
			SaveRecord();
			con.Close();
			this.Close();
			Application.Exit();
		}

		private void menuItem13_Click(object sender, System.EventArgs e)
		{
			// Opens a template. The old template is cleared, and the batch and panel are built
			// with SelectedIndexChanged suppressed; the first file is then selected so that it
			// loads.
			bInitializing = true;

			TemplateSelect tmpl = new TemplateSelect();

			tmpl.pTitle = "Select Template to Open";
			tmpl.ShowDialog();
			string t_template = tmpl.pTemplate;
			tmpl.Dispose();
			this.Refresh();

			if (t_template.Equals(""))
			{
				bInitializing = false;
				return;
			}
			
			ClearTemplate();

			// Open template
			txtTemplateName.Text = t_template;
			strTemplateFile = Application.StartupPath + @"\" + t_template + ".xml";
			InitializeTemplate(strTemplateFile);
			
			bInitializing = false;

			// InitializeTemplate already set index 0 while events were suppressed. Setting the
			// same index again would raise no event, so going through -1 makes the change to 0
			// load the viewer and the values. An empty folder leaves nothing selected.
			listFiles.SelectedIndex = -1;

			if (listFiles.Items.Count > 0)
			{
				listFiles.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Loads template settings, stores the mapped fields, asks for the batch folder and builds
		/// the entry panel. Each displayed field other than Load File Name gets one label and one
		/// editor. Required labels are red, and List fields become combo boxes filled from the "|"
		/// separated list values. If no folder is chosen, the template name is cleared.
		/// </summary>
		private void InitializeTemplate(string templatePath)
		{
			frmTemplate tmpl = new frmTemplate(templatePath);
			
			lblDirectory.Text = tmpl.pDefaultPath.ToString();

			string[] dsLabels	= tmpl.pDocushareLabels;
			string[] dsTypes	= tmpl.pDocushareTypes;
			string[] dsRequired	= tmpl.pDocushareRequired;
			string[] dsDisplay	= tmpl.pDocushareDisplay;
			string[] listValues	= tmpl.pListValues;

			// loadDSS passes this delay to Thread.Sleep as milliseconds; GenerateDSS reads it from
			// the template again.
			iDelay				= Convert.ToInt32(tmpl.pLoadDelay);

			tmpl.Dispose();
			this.Refresh();

			// The fields go in first: a new batch's empty values are made from them.
			LoadMappedFields(tmpl.getDataTable());

			// A cancelled folder choice leaves the panel empty and clears the template name.
			if (LoadFiles(tmpl.pFilenameExtensionIndex))
			{
				int cnt = 0;
				int top = 10;

				// Each label goes at an even index and its editor at the next odd index.
				// SaveRecord, setProperties, cmdClear and cmdRemove all rely on that pairing.
				for (int i = 0; i < dsLabels.Length; ++i)
				{
					if (!dsLabels[i].Trim().ToLower().Equals("load file name") 
						&& dsDisplay[i].Trim().ToLower().Equals("true"))
					{
						pnlProps.Controls.Add(new Label());
						pnlProps.Controls[pnlProps.Controls.Count-1].Height = pnlProps.Controls[pnlProps.Controls.Count-1].Height + 10;
						pnlProps.Controls[pnlProps.Controls.Count-1].Left = 0;
						pnlProps.Controls[pnlProps.Controls.Count-1].Width = 100;
						// top grows by 2 per row, and each row adds the first label's height. With
						// a 33-pixel label, the third row (cnt 2, top 14) sits at 14 + 66 = 80.
						pnlProps.Controls[pnlProps.Controls.Count-1].Top = top+(cnt*pnlProps.Controls[0].Height);
						pnlProps.Controls[pnlProps.Controls.Count-1].Text = dsLabels[i].ToString();
						// Only the exact text "True" marks a field as required, while the display
						// and type values are trimmed and lowercased before they are compared.
						if (dsRequired[i] == "True")
						{
							pnlProps.Controls[pnlProps.Controls.Count-1].ForeColor = System.Drawing.Color.Red;
						}

						if (dsTypes[i].Trim().ToLower().Equals("list"))
						{
							ComboBox cbox = new ComboBox();
							// List values are split on |, so "A|B|C" gives three choices and an
							// empty list value gives one empty choice.
							string[] listItems = listValues[i].Split('|');

							for (int j = 0; j < listItems.Length; ++j)
							{
								cbox.Items.Add(listItems[j].ToString());
							}

							pnlProps.Controls.Add(cbox);
							// Each editor copies its label's height and top, so the pair lines up
							// on one row.
							pnlProps.Controls[pnlProps.Controls.Count-1].Height = pnlProps.Controls[pnlProps.Controls.Count-2].Height;
							pnlProps.Controls[pnlProps.Controls.Count-1].Left = 110;
							pnlProps.Controls[pnlProps.Controls.Count-1].Width = pnlProps.Width-140;
							pnlProps.Controls[pnlProps.Controls.Count-1].Top = pnlProps.Controls[pnlProps.Controls.Count-2].Top;
						}
						else
						{
							pnlProps.Controls.Add(new TextBox());
							pnlProps.Controls[pnlProps.Controls.Count-1].Height = pnlProps.Controls[pnlProps.Controls.Count-2].Height;
							pnlProps.Controls[pnlProps.Controls.Count-1].Left = 110;
							pnlProps.Controls[pnlProps.Controls.Count-1].Width = pnlProps.Width-140;
							pnlProps.Controls[pnlProps.Controls.Count-1].Top = pnlProps.Controls[pnlProps.Controls.Count-2].Top;
						}
						// Leaving any editor saves the whole panel to the current file.
						pnlProps.Controls[pnlProps.Controls.Count-1].LostFocus += new EventHandler(this.DataEntry_Handler);
						top = top+2;
						cnt++;
					}
				}
				listFiles.SelectedIndex = 0;
			}
			else
			{
				txtTemplateName.Text = "";
			}
			tmpl.Dispose();
			tmpl = null;
		}

		private void DataEntry_Handler(object sender, EventArgs e)
		{
			SaveRecord();
		}

		/// <summary>
		/// Asks for any one file in the batch folder; its folder and extension then select every
		/// matching file. Returns false when the dialog is cancelled or an error occurs.
		/// </summary>
		private bool LoadFiles(int filenameIndex)
		{
			string filter =		"Windows Bitmap (*.bmp)|*.bmp";
			filter = filter +	"|Graphic Interchange Format (*.gif)|*.gif";
			filter = filter +	"|JPEG (*.jpg)|*.jpg";
			filter = filter +	"|Portable Network Graphics (*.png)|*.png";
			filter = filter +	"|TIFF (*.tif)|*.tif";
			filter = filter +	"|PDF (*.pdf)|*.pdf";

			string fmask;
			Status fStatus;

			try
			{
			
				openFileDialog1.InitialDirectory = lblDirectory.Text;
				openFileDialog1.Title = @"Select file to open to select all files in directory";
				openFileDialog1.FileName = "";
				openFileDialog1.DefaultExt = "pdf";
				openFileDialog1.Filter = filter;
				// The template's index plus 1 is used because FilterIndex counts from 1, so an
				// index of 5 selects the sixth filter, PDF.
				openFileDialog1.FilterIndex = filenameIndex + 1;
				openFileDialog1.ShowDialog();

				if (openFileDialog1.FileName.Equals(""))
				{
					return false;
				}
		
				lblDirectory.Text = Path.GetDirectoryName(openFileDialog1.FileName);
				// The extension, for example .pdf, becomes the mask *.pdf and is kept for naming
				// renamed copies.
				strFileListExtension = openFileDialog1.FileName.Substring(openFileDialog1.FileName.LastIndexOf(".")).ToString();

				fmask = "*" + strFileListExtension;

				loadFileList(lblDirectory.Text, fmask);
				return true;

			}
			catch (Exception xe)
			{
				fStatus = new Status(xe.Message);
				fStatus.ShowDialog();
				fStatus.Dispose();
			}
			return false;
		}

		/// <summary>
		/// For List fields, blanks ExpressionValue, then copies the entered Property_Value into
		/// ExpressionExpanded on rows that have a [File Property Data] row with the same DocId and
		/// label. Errors in either update are ignored.
		/// </summary>
		private void ResetListDataTypeItems()
		{
			strSQL = "update [mapped properties to load] set expressionvalue='' ";
			strSQL += "where [DataType]='List';";

			cmd.CommandType = CommandType.Text;
			cmd.CommandText = strSQL;

			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (Exception)
			{ }

			strSQL = "update [Mapped Properties to Load] a, [File Property Data] b ";
			strSQL += "set a.ExpressionExpanded=a.Property_Value ";
			strSQL += "where a.DataType = 'List' and a.DocId = b.DocId ";
			strSQL += "and a.Property_Label = b.Property_Label;";

			cmd.CommandType = CommandType.Text;
			cmd.CommandText = strSQL;

			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (Exception)
			{ }
		}

		/// <summary>
		/// Fills the checked list from the files in fPath matching fExt. If this folder already has
		/// rows in [Batch Data], the user may keep them and their check states; files new to the
		/// folder join the batch and files gone from it leave. Otherwise the whole
		/// table is emptied, each file is inserted checked (-1 is the Access true value), and all
		/// property rows are recreated empty.
		/// </summary>
		private void loadFileList(string fPath, string fExt)
		{
			string fname;
			string strCount;
			bool reuse = false;
			int ndx = -1;

			// Any row for this folder marks an existing batch. With no row, ExecuteScalar returns
			// null, and the catch turns that into an empty count.
			strSQL = "select distinct [Batch_Folder] from [Batch Data] where Batch_Folder='" + fSQL(lblDirectory.Text.ToString()) + "';";	
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = strSQL;

			try
			{
				strCount = cmd.ExecuteScalar().ToString();
			}
			catch (Exception)
			{
				strCount = "";
			}

			if (!strCount.Equals(""))
			{
				DialogResult dr = MessageBox.Show(this, "Batch already exists in database. Use existing property values?", "Reuse Properties?", MessageBoxButtons.YesNo, MessageBoxIcon.Information);

				if (dr == DialogResult.No)
				{
					reuse = false;
				}
				else
				{
					reuse = true;
				}
			}

			// Without reuse, rows for every folder are deleted, not only those for this one.
			if (!reuse)
			{
				// Do not reuse database or if none existing, clean out the batch
				strSQL = "delete from [Batch Data];";
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = strSQL;
				cmd.ExecuteNonQuery();
			}

			DirectoryInfo fdir = new DirectoryInfo(fPath);

			listFiles.Items.Clear();
			// Mono draws each added row before its check is set; the list is drawn once, when filled.
			listFiles.BeginUpdate();

			foreach (FileInfo ifile in fdir.GetFiles(fExt))
			{
				fname = ifile.Name;
				// Items are added checked, and the check is then set from the stored isChecked.
				// With no item selected, the ItemCheck handler finds no DocId and writes nothing
				// back.
				listFiles.Items.Add(fname, true);
				ndx = listFiles.Items.IndexOf(fname);
				// A file new to a reused batch gets its row too.
				if (!reuse || GetDocIdFromDB(ndx, true) < 0)
				{
					strSQL = "insert into [Batch Data] (Batch_Folder, FileName, isChecked) values ('" + fSQL(lblDirectory.Text) + "','" + fSQL(fname) + "', -1);";
					
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = strSQL;
					cmd.ExecuteNonQuery();
					listFiles.SetItemChecked(ndx, Convert.ToBoolean(GetBatchFileCheckStatusFromDB(ndx)));
				}
				else
				{
					listFiles.SetItemChecked(ndx, Convert.ToBoolean(GetBatchFileCheckStatusFromDB(ndx)));
				}
			}
			listFiles.EndUpdate();

			if (!reuse)
			{
				ResetFileMetaData();
			}
			else
			{
				// Files gone from the folder leave the reused batch.
				cmd.CommandType = CommandType.Text;
				// ODBC parameters are positional, so the folder comes first and each file name
				// follows with its own ?. The leading '' keeps the list valid even with no files;
				// files a.tif and b.tif give not in ('',?,?).
				cmd.CommandText = "delete from [Batch Data] where Batch_Folder=? and FileName not in (''";
				cmd.Parameters.AddWithValue("Batch_Folder", lblDirectory.Text);
				foreach (object item in listFiles.Items)
				{
					cmd.CommandText += ",?";
					cmd.Parameters.AddWithValue("FileName", item.ToString());
				}
				cmd.CommandText += ");";
				cmd.ExecuteNonQuery();
				// The parameters are cleared because cmd is shared and later commands are built as
				// plain text without parameters.
				cmd.Parameters.Clear();

				// Files new to the reused batch get empty values, as ResetFileMetaData gives every file.
				strSQL = "INSERT INTO [File Property Data] ( DocID, Property_Label, Property_Value ) ";
				strSQL += "SELECT [Batch Data].DocId, [Mapped Fields].Property_Label, '' FROM [Batch Data], [Mapped Fields] ";
				strSQL += "WHERE [Mapped Fields].Docushare_Property<>'filename' AND [Batch Data].DocId NOT IN (SELECT DocID FROM [File Property Data]);";
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = strSQL;
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Replaces [Mapped Fields] with the template's rows. Columns 0 to 2 are text (property,
		/// label, data type). Columns 3 to 6 are flags, stored as 1 when the text is exactly "True"
		/// and as 0 otherwise. Column 7 is the expression.
		/// </summary>
		private void LoadMappedFields(DataTable dt)
		{
			strSQL = "delete from [Mapped Fields];";
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = strSQL;
			cmd.ExecuteNonQuery();

			for(int ndx=0;ndx<dt.Rows.Count;ndx++)
			{
				strSQL = "insert into [Mapped Fields] ";
				strSQL += "(Docushare_Property, Property_Label, DataType,Required,";
				strSQL += "Include,Display,IsExpression,ExpressionValue) Values (";
				strSQL += "'" + fSQL(dt.DefaultView[ndx][0].ToString()) + "',";
				strSQL += "'" + fSQL(dt.DefaultView[ndx][1].ToString()) + "',";
				strSQL += "'" + fSQL(dt.DefaultView[ndx][2].ToString()) + "',";

				if (dt.DefaultView[ndx][3].ToString().Equals("True"))
				{
					strSQL += "1,";
				}
				else
				{
					strSQL += "0,";
				}
				if (dt.DefaultView[ndx][4].ToString().Equals("True"))
				{
					strSQL += "1,";
				}
				else
				{
					strSQL += "0,";
				}
				if (dt.DefaultView[ndx][5].ToString().Equals("True"))
				{	
					strSQL += "1,";
				}
				else
				{
					strSQL += "0,";
				}
				if (dt.DefaultView[ndx][6].ToString().Equals("True"))
				{
					strSQL += "1,";
				}
				else
				{
					strSQL += "0,";
				}

				strSQL += "'" + fSQL(dt.DefaultView[ndx][7].ToString()) + "')";
				
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = strSQL;
				cmd.ExecuteNonQuery();
			}
		}
		private void menuItem14_Click(object sender, System.EventArgs e)
		{
			ClearTemplate();
		}

		private void ClearTemplate()
		{
			// Returns the form to having no template: clears the names, folder, viewer, list and
			// panel, and removes any PDF control. The database tables are left as they are.
			this.Text = Application.ProductName;
			txtTemplateName.Text = "";
			lblDirectory.Text = "";

			axImageViewer1.FileName = "";
			txtCurPage.Text = "";
			txtPages.Text = "";
			listFiles.Items.Clear();
			pnlProps.Controls.Clear();
			// No file is current any more, so the next choice saves no empty panel over a file's values.
			curFileIndex = -1;

			if (axPdf1 != null)
			{
				Controls.Remove(axPdf1);
				axPdf1.Dispose(); 
				axPdf1 = null;
				grpImg.Visible = true;
			}
		}

		private void SaveRecord()
		{
			int fid = -1;
			// Writes the panel into [File Property Data] for curFileIndex. Nothing is saved when
			// no row is selected or no file is current.
			if (listFiles.SelectedIndex == -1)
			{
				return;
			}

			if (curFileIndex == -1)
			{
				return;
			}

			fid = GetDocIdFromDB(curFileIndex, false);

			// The file's rows are deleted and recreated as NULL for every mapped field except
			// filename, so fields not shown on the panel end up NULL. Each label and editor pair
			// then updates its own row, matched by label.
			if (fid >= 0)
			{ 
				//
				// Delete previous entries for the selected filename
				// and insert the default empty fields again before saving the new values
				// 
				strSQL = "delete from [File Property Data] where DocId=" + fid.ToString() + ";";
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = strSQL;
				cmd.ExecuteNonQuery();

				strSQL = "insert into [File Property Data] (DocId, Property_Label, Property_Value) SELECT '" 
					+ fid.ToString() + "' AS DocID, [Mapped Fields].Property_Label, Null AS Property_Value FROM [Mapped Fields] WHERE ((([Mapped Fields].Docushare_Property)<>'filename'));";
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = strSQL;
				cmd.ExecuteNonQuery();

				string lbl = null;
				string val = null;

				// ndx advances twice per pass, reading a label and then its editor.
				for (int ndx = 0; ndx < pnlProps.Controls.Count;)
				{
					lbl = pnlProps.Controls[ndx++].Text.ToString();
					val = pnlProps.Controls[ndx++].Text.ToString();
					Console.WriteLine("SaveRecord:  name=" + lbl.ToString() + "  value=" + val.ToString());

					strSQL = "update [File Property Data] set [Property_Value]='" + fSQL(val.ToString()) + "' "
						+ "where ((DocId=" + fid.ToString() + ") AND ([Property_Label]='" + fSQL(lbl.ToString()) + "'));";
					
					Console.WriteLine(strSQL);
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = strSQL;
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Deletes all property rows and recreates one empty row for each batch file and each
		/// mapped field except filename; 3 files and 4 such fields give 12 rows. Always returns
		/// true.
		/// </summary>
		private bool ResetFileMetaData()
		{
			OdbcCommand cmd1 = new OdbcCommand();
			cmd1.Connection = con;
			cmd1.CommandType = CommandType.Text;

			//
			// All files need to do through this to generate the values
			//

			// Clean up data
			strSQL = "delete from [File Property Data];";
			cmd1.CommandText = strSQL;
			cmd1.ExecuteNonQuery();

			// Insert template rows for data editing

			strSQL = "INSERT INTO [File Property Data] ( DocID, Property_Label, Property_Value ) ";
			strSQL += "SELECT [Batch Data].DocId, [Mapped Fields].Property_Label, ";
			strSQL += "'' AS Expr1 FROM [Batch Data], [Mapped Fields] ";
			strSQL += "WHERE ((([Mapped Fields].Docushare_Property)<>'filename'));";

			cmd1.CommandText = strSQL;
			cmd1.ExecuteNonQuery();

			cmd1.Dispose();
			cmd1 = null;

			return true;
		}

		/// <summary>
		/// Finds the DocId of the file at fIndex in this folder's batch, or -1 when there is none
		/// or the query fails. Unless ignoreChecked is true, it also returns -1 whenever the list
		/// has no selection, even if fIndex is valid.
		/// </summary>
		private int GetDocIdFromDB(int fIndex,  bool ignoreChecked)
		{
			string fName = "";
			int ret = -1;

			if (!ignoreChecked)
			{
				if (listFiles.SelectedIndex == -1)
				{
					return ret;
				}
			}
			
			// fIndex has to be a valid list index; -1, or an index past the end, makes this line
			// throw.
			fName = listFiles.Items[fIndex].ToString();

			strSQL = "select DocID from [Batch Data] where ";
			strSQL += "[Batch_Folder]='" + fSQL(lblDirectory.Text.ToString()) + "' and ";
			strSQL += "[FileName]='" + fSQL(fName) + "';";

			cmd.CommandType = CommandType.Text;
			cmd.CommandText = strSQL;
			
			try
			{
				ret = Convert.ToInt32(cmd.ExecuteScalar().ToString());
			}
			catch (Exception)
			{
			}
			return ret;
		}

		/// <summary>
		/// Rebuilds [Mapped Properties to Load] with one row per file and field. Load File Name
		/// rows take the file name as their value, and the other rows take each file's entered
		/// value, joined by label. ExpressionExpanded is then set to NULL, so UpdateExpressions
		/// treats every expression row as pending.
		/// </summary>
		private void LoadExpressionsToProcess()
		{
			// [Mapped Fields] is reloaded from the template file on disk here, rather than kept
			// from the load done when the template was opened.
			frmTemplate frTmpl = new frmTemplate(strTemplateFile);
			LoadMappedFields(frTmpl.getDataTable());
			frTmpl.Dispose();
			frTmpl = null;

			cmd.CommandType = CommandType.Text;
			cmd.CommandText = "delete from [Mapped Properties to Load]";
			cmd.ExecuteNonQuery();

			//
			// Load the non=isExpression lines with the Mapped Field properties
			//
			strSQL = "INSERT INTO [Mapped Properties to Load] ( DocId, FileName, ";
			strSQL += "Docushare_Property, Property_Label, DataType, Required, ";
			strSQL += "Include, Display, IsExpression, ExpressionValue, Property_Value ) ";
			strSQL += "SELECT [Batch Data].DocId, [Batch Data].FileName, ";
			strSQL += "[Mapped Fields].Docushare_Property, [Mapped Fields].Property_Label, ";
			strSQL += "[Mapped Fields].DataType, [Mapped Fields].Required, ";
			strSQL += "[Mapped Fields].Include, [Mapped Fields].Display, ";
			strSQL += "[Mapped Fields].IsExpression, ";
			strSQL += "[Mapped Fields].ExpressionValue, [Batch Data].FileName ";
			strSQL += "FROM [Batch Data], [Mapped Fields] ";
			strSQL += "WHERE ((([Mapped Fields].Property_Label)='Load File Name'));";
			
			cmd.CommandText = strSQL;
			cmd.ExecuteNonQuery();

			//
			// Now Load the Mapped Fields data into the table too
			//
			strSQL = "INSERT INTO [Mapped Properties to Load] ( DocId, FileName, ";
			strSQL += "Docushare_Property, Property_Label, DataType, Required, ";
			strSQL += "Include, Display, IsExpression, ExpressionValue, Property_Value ) ";
			strSQL += "SELECT [Batch Data].DocId, [Batch Data].FileName, ";
			strSQL += "[Mapped Fields].Docushare_Property, ";
			strSQL += "[Mapped Fields].Property_Label, [Mapped Fields].DataType, ";
			strSQL += "[Mapped Fields].Required, [Mapped Fields].Include, [Mapped Fields].Display, ";
			strSQL += "[Mapped Fields].IsExpression, [Mapped Fields].ExpressionValue, ";
			strSQL += "[File Property Data].Property_Value FROM [Batch Data] ";
			strSQL += "INNER JOIN ([File Property Data] ";
			strSQL += "INNER JOIN [Mapped Fields] ON [File Property Data].Property_Label = ";
			strSQL += "[Mapped Fields].Property_Label) ON [Batch Data].DocId = ";
			strSQL += "[File Property Data].DocID;";
			
			cmd.CommandText = strSQL;
			cmd.ExecuteNonQuery();

			strSQL = "update [Mapped Properties to Load] set [ExpressionExpanded]=null;";
			cmd.CommandText = strSQL;
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Expands one pending expression row per call and returns true, or returns false when no
		/// row is left. Tokens in braces are replaced: DATE, TIME, MONTH, DAY, YEAR and USERNAME by
		/// the clock or the current user, and any other name by this file's Property_Value for the
		/// property of that name.
		/// </summary>
		private bool UpdateExpressions()
		{
			string fname = "";
			string fld = "";
			string expr = "";
			string expTok = "";
			string expTmp = "";
			string expVal = "";
			string prefix = "";
			FileInfo fi = null;

			cmd.CommandType = CommandType.Text;

			strSQL = "SELECT [Mapped Properties to Load].FileName, [Mapped Properties to Load].[Docushare_Property], [Mapped Properties to Load].ExpressionValue, [Mapped Properties to Load].ExpressionExpanded FROM [Mapped Properties to Load] WHERE ((([Mapped Properties to Load].ExpressionExpanded) is null ) AND (([Mapped Properties to Load].IsExpression)=-1));";

			cmd.CommandText = strSQL;
			OdbcDataReader dr = cmd.ExecuteReader();

			// The reader is closed before the separate command runs further queries on the same
			// connection.
			if (!dr.HasRows)
			{
				dr.Close();
				dr = null;
				return false;
			}

			if (dr.HasRows)
			{
				dr.Read();

				fname = dr.GetString(0);
				fld = dr.GetString(1);
				expr = dr.GetString(2);

				// For the filename property, the file's extension is kept and added after
				// expansion: scan1.tif with the expression {title} and the title Invoice gives
				// Invoice.tif.
				if (fld.Equals("filename"))
				{
					// Split out file extension
					fi = new FileInfo(fname);
					prefix = fi.Extension;
					fi = null;
				}
			}
	
			dr.Close();
			dr = null;

			OdbcCommand cmd1 = new OdbcCommand();
			cmd1.Connection = con;
			Regex re = new Regex(@"(\{[^\}]+\})");
			Match match;

			// Matches are taken from the text as it was before any replacement, and Replace swaps
			// every copy of a token at once.
			for (match = re.Match(expr); match.Success; match = match.NextMatch())
			{
				expTok = match.Groups[1].Value;
				expTmp = match.Groups[1].Value.Substring(1, match.Groups[1].Value.Length - 2);

				if (expTmp.Equals("DATE"))
				{
					expr = expr.Replace(expTok, DateTime.Now.Date.ToShortDateString().ToString());
					// After DATE is inserted, every slash in the whole expression is removed,
					// including slashes written in the template.
					expr = expr.Replace("/", "");
				}
				else if (expTmp.Equals("TIME"))
				{
					expr = expr.Replace(expTok, DateTime.Now.ToShortTimeString().ToString());
				}
				else if (expTmp.Equals("MONTH"))
				{
					expr = expr.Replace(expTok, DateTime.Now.Month.ToString());
				}
				else if (expTmp.Equals("DAY"))
				{
					expr = expr.Replace(expTok, DateTime.Now.Day.ToString());
				}
				else if (expTmp.Equals("YEAR"))
				{
					expr = expr.Replace(expTok, DateTime.Now.Year.ToString());
				}
				else if (expTmp.Equals("USERNAME"))
				{
					expr = expr.Replace(expTok, Environment.UserName.ToString());
				}
				else
				{
					// A name with no row in the table expands to an empty string.
					strSQL = "SELECT [Mapped Properties to Load].Property_Value FROM [Mapped Properties to Load] WHERE ( (([Mapped Properties to Load].FileName)='" + fSQL(fname) + "') AND (([Mapped Properties to Load].Docushare_Property)='" + fSQL(expTmp) + "'));";

					cmd1.CommandText = strSQL;
			
					try
					{
						expVal = cmd1.ExecuteScalar().ToString();
					}
					catch (Exception)
					{
						expVal = "";
					}
					// Double quotes in looked-up values are doubled; single quotes are escaped by
					// fSQL when the result is stored.
					expVal = Regex.Replace(expVal, "\"", "\"\"");
					
					expr = expr.Replace(expTok, expVal);
				}
			}
			expr = expr+prefix;

			// The update always writes a value, even an empty one, so the row is no longer NULL
			// and the next call moves on. It fills every expression row of the same file and
			// property.
			strSQL = "UPDATE [Mapped Properties to Load] SET [Mapped Properties to Load].ExpressionExpanded = '" + fSQL(expr) + "' ";
			strSQL += "WHERE ((([Mapped Properties to Load].FileName)='" + fSQL(fname) + "') AND (([Mapped Properties to Load].Docushare_Property)='" + fSQL(fld) + "') AND (([Mapped Properties to Load].IsExpression)=-1));";
			
			cmd1.CommandText = strSQL;
			cmd1.ExecuteNonQuery();
			cmd1.Dispose();
			cmd1 = null;

			return true;
		}

		/// <summary>
		/// Expands the expressions, then checks the checked files: property rows must exist, no
		/// expanded filename may repeat, and no required field may be empty in both its expanded
		/// and typed values. Returns true when all checks pass. With bShowReport, it shows a
		/// success message or the HTML report; the report file is written only when the duplicate
		/// or required check fails.
		/// </summary>
		private bool ProofContentReport(bool bShowReport)
		{
			string fname;
			string fld;
			string dtype;
			int required;
			int include;
			int display;
			int isExpr;
			string expr;
			string expExp;
			string val;
			string cmds = "";
			bool bPassed = true;
			string errFlds = "";

			if (listFiles.CheckedItems.Count == 0)
			{
				MessageBox.Show(this, "No files checked for loading", "No Data to Process", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			OdbcCommand cmd1 = null;

			if (File.Exists(strProofFile))
			{
				File.Delete(strProofFile);
			}

			// The load table is rebuilt from [File Property Data] on every proof.
			ExpandDataSet();

			cmd1 = new OdbcCommand();
			cmd1.Connection = con;
			cmd1.CommandType = CommandType.Text;

			// look for completely empty property records
			cmd1.CommandText = "SELECT [File Property Data].Property_Label FROM [Batch Data] INNER JOIN [File Property Data] ON [Batch Data].DocId = [File Property Data].DocID "
				+ "WHERE ((([Batch Data].isChecked)<>0));";

			// If the checked files have no property rows at all, the proof stops with an error
			// before any report is written.
			OdbcDataReader drEmpty = cmd1.ExecuteReader();

			if (!drEmpty.HasRows)
			{
				MessageBox.Show(this, "No property values entered. Enter property data.", "Data Entry Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				drEmpty.Close();
				drEmpty = null;
				bPassed = false;
				return bPassed;
			}

			drEmpty.Close();
			drEmpty = null;

			// Look for duplicate filenames
			cmds = "SELECT [Mapped Properties to Load].FileName, [Mapped Properties to Load].ExpressionExpanded FROM [Mapped Properties to Load] "
				+ "INNER JOIN [Batch Data] ON [Mapped Properties to Load].DocId = [Batch Data].DocId WHERE "
				+ "((([Mapped Properties to Load].ExpressionExpanded) In (SELECT [ExpressionExpanded] FROM [Mapped Properties to Load] As Tmp GROUP BY "
				+ "[ExpressionExpanded] HAVING Count(*)>1 )) "
				+ "AND (([Mapped Properties to Load].Docushare_Property)='filename') AND (([Batch Data].isChecked)<>0)) "
				+ "ORDER BY [Mapped Properties to Load].FileName, [Mapped Properties to Load].ExpressionExpanded;";
				
			cmd1.CommandType = CommandType.Text;
			cmd1.CommandText = cmds;

			// Lists checked files whose expanded filename value occurs more than once anywhere in
			// the load table.
			OdbcDataReader drDups = cmd1.ExecuteReader();

			if (drDups.HasRows)
			{
				errFlds = "<H2>Duplicate FileNames Found</H2>\n";
				errFlds += "<table border=1>\n";
				errFlds += "<tr>\n";
				errFlds += "<th>Original FileName\n";
				errFlds += "<th>Destination FileName\n";
				errFlds += "<th>Status\n";
				
				while(drDups.Read())
				{
					errFlds += "<tr>\n";
					errFlds += "<td>" + drDups.GetString(0).ToString() + "\n";
					errFlds += "<td>" + drDups.GetString(1).ToString() + "\n";
					errFlds += "<td><b>ERROR</b>\n";
				}
				errFlds = errFlds + "</table>\n";
				drDups.Close();
				drDups = null;
				bPassed = false;
			}
			else
			{
				errFlds = "";
				drDups.Close();
				drDups = null;
			}

			// look for required fields which are empty, those are errors
			cmd1.CommandType = CommandType.Text;
			cmds = "SELECT [Mapped Properties to Load].FileName, [Mapped Properties to Load].Property_Label, [Mapped Properties to Load].DataType, "
				+ "[Mapped Properties to Load].Required, [Mapped Properties to Load].Include, [Mapped Properties to Load].Display, "
				+ "[Mapped Properties to Load].IsExpression, [Mapped Properties to Load].ExpressionValue, [Mapped Properties to Load].ExpressionExpanded, "
				+ "[Mapped Properties to Load].Property_Value FROM [Batch Data] INNER JOIN [Mapped Properties to Load] ON [Batch Data].FileName = [Mapped Properties to Load].FileName "
				+ "WHERE ((([Mapped Properties to Load].Required)=-1) "
				+ "AND (([Mapped Properties to Load].ExpressionExpanded) Is Null Or ([Mapped Properties to Load].ExpressionExpanded)='') "
				+ "AND (([Mapped Properties to Load].Property_Value) Is Null Or ([Mapped Properties to Load].Property_Value)='') "
				+ "AND (([Batch Data].isChecked)<>0) "
				+ "AND (([Mapped Properties to Load].Docushare_Property)<>'filename')) "
				+ "ORDER BY [Mapped Properties to Load].FileName, [Mapped Properties to Load].Property_Label;";

			cmd1.CommandText = cmds;

			OdbcDataReader dr = cmd1.ExecuteReader();

			// no empty required fields, so no errors
			if (!dr.HasRows)
			{
				// Success needs both no empty required fields and no duplicates; duplicates alone
				// still fall through to write the report.
				if (bPassed)
				{
					if (bShowReport)
					{
						MessageBox.Show(this, "No proofing errors found!", "Proof", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					dr.Close();
					dr = null;
					return bPassed;
				}
			}

			// The report opens with the duplicate table, if any, and then lists each required
			// field left empty.
			StreamWriter sw = new StreamWriter(strProofFile, false, System.Text.Encoding.ASCII);

			sw.WriteLine("<html>");
			sw.WriteLine("<head><title>" + lblDirectory.Text.ToString() + "</title></head>");
			sw.WriteLine("<body>");

			sw.WriteLine("<H1>Proof function on " + DateTime.Now.ToString() + "</H1>");

			sw.WriteLine(errFlds);
			sw.WriteLine("<H2>Proof Errors</H2>");

			sw.WriteLine("<table border=1>");
            
			sw.Write("<tr>");
			sw.Write("<th>FileName");
			sw.Write("<th>Property Label");
			sw.Write("<th>DataType");
			sw.Write("<th>Required");
			sw.Write("<th>Include");
			sw.Write("<th>Display");
			sw.Write("<th>IsExpression");
			sw.Write("<th>Expression Value");
			sw.Write("<th>Expanded Expression");
			sw.WriteLine("<th>Property Value");

			// Every row here is required and has empty expanded and typed values, so each one
			// prints ERROR and clears bPassed.
			while (dr.Read())
			{
				fname = dr.GetString(0).ToString();
				fld = dr.GetString(1).ToString();
				dtype = dr.GetString(2).ToString();
				required = dr.GetInt32(3);
				include = dr.GetInt32(4);
				display = dr.GetInt32(5);
				isExpr = dr.GetInt32(6);
				
				try
				{
					expr = dr.GetString(7).ToString();
				}
				catch (Exception)
				{
					expr = "";
				}

				try
				{
					expExp = dr.GetString(8).ToString();
				}
				catch (Exception)
				{
					expExp = "";
				}

				try
				{
					val = dr.GetString(9).ToString();
				}
				catch (Exception)
				{
					val = "";
				}
				
				sw.WriteLine("<tr>");
				sw.WriteLine("<td>" + fname);
				sw.WriteLine("<td>" + fld);
				sw.WriteLine("<td>" + dtype);
			
				if (required != 0)
				{
					sw.WriteLine("<td><b>True</b>");
				}
				else
				{
					sw.WriteLine("<td>False");
				}

				if (include != 0)
				{
					sw.WriteLine("<td>True");
				}
				else
				{
					sw.WriteLine("<td>False");
				}

				if (display != 0)
				{
					sw.WriteLine("<td>True");
				}
				else
				{
					sw.WriteLine("<td>False");
				}

				if (isExpr != 0)
				{
					sw.WriteLine("<td>True");
				}
				else
				{
					sw.WriteLine("<td>False");
				}
				
				sw.WriteLine("<td>" + expr + "&nbsp;");

				// Validate
				if (isExpr != 0)
				{
					if (required != 0)
					{
						if (expExp.Equals(""))
						{
							sw.WriteLine("<td><b>ERROR</b>");
							bPassed = false;
						}
						else
						{
							sw.WriteLine("<td>" + expExp);
						}
					}
					else
					{
						sw.WriteLine("<td>" + expExp);
					}

				}
				else
				{
					sw.WriteLine("<td>" + expExp + "&nbsp;");
				}

				if (required != 0)
				{
					if (expExp.Equals(""))
					{
						sw.WriteLine("<td><b>ERROR</b>");
						bPassed = false;
					}
					else
					{
						sw.WriteLine("<td>" + expExp);
					}
				}
				else
				{
					sw.WriteLine("<td>" + val + "&nbsp;");
				}
			}
				
			sw.WriteLine("</table>");
			sw.WriteLine("</body>");
			sw.WriteLine("</html>");
			sw.Close();

			dr.Close();
			dr = null;
			cmd1.Dispose();
			cmd1 = null;

			// Create Proof Report
			if (bShowReport)
			{
				HTMLBrowser fr = new HTMLBrowser(strProofFile);
					
				fr.ShowDialog();
				fr.Dispose();
				fr = null;
			}

			return bPassed;
		}

		/// <summary>
		/// Runs the proof without its success message or report and, if it passes, writes a report
		/// of every included property grouped by file. The report is shown only when the template
		/// asks for it. Returns false when the proof fails or no property is included.
		/// </summary>
		private bool SendContentReport()
		{
			string cmds;
			string fname;
			string fld;

			int include;
			int display;
			int isExpr;
			string expr;
			string val;
			bool bPassed = true;
			OdbcCommand cmd1 = null;

			if (File.Exists(strProofFile))
			{
				File.Delete(strProofFile);
			}

			// A failed proof returns false here, and cmdSend_Click then shows its own message.
			if (!ProofContentReport(false))
			{
				bPassed = false;
				return bPassed;
			}

			cmd1 = new OdbcCommand();
			cmd1.Connection = con;
			cmd1.CommandType = CommandType.Text;
		

			cmds = "SELECT [Mapped Properties to Load].FileName, [Mapped Properties to Load].Docushare_Property, ";
			cmds += "[Mapped Properties to Load].Include, [Mapped Properties to Load].Display, [Mapped Properties to Load].IsExpression, ";
			cmds += "[Mapped Properties to Load].ExpressionExpanded, [Mapped Properties to Load].Property_Value ";
			cmds += "FROM [Mapped Properties to Load] ";
			cmds += "WHERE ((([Mapped Properties to Load].Include)<>0)) ";
			cmds += "ORDER BY FileName, Docushare_Property;";

			cmd1.CommandText = cmds;
			OdbcDataReader dr = cmd1.ExecuteReader();

			if (!dr.HasRows)
			{
				MessageBox.Show(this, "No data found to be loaded to DocuShare!", "Send", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				bPassed = false;
			}
			else
			{
				string prvFname = "";
				StreamWriter sw = new StreamWriter(strProofFile, false, System.Text.Encoding.ASCII);

				sw.WriteLine("<html>");
				sw.WriteLine("<head><title>" + lblDirectory.Text.ToString() + "</title></head>");
				sw.WriteLine("<body>");

				sw.WriteLine("<H1>Send Data Report generated on " + DateTime.Now.ToString() + "</H1>");

				sw.WriteLine("<table border=1>");
            
				sw.Write("<tr>");
				sw.Write("<th>Docushare Property");
				sw.WriteLine("<th>Property Value");

				while (dr.Read())
				{
					fname = dr.GetString(0).ToString();
				
					// Rows are sorted by file name, so each name heads its group only once.
					if (fname != prvFname)
					{
						sw.WriteLine("<tr><td colspan=2 align=left><b>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + fname + "</b>");
						prvFname = fname;
					}
					else
					{
						prvFname = fname;
					}
					fld = dr.GetString(1).ToString();
				
					// We do not need these columns for a data send
					include = dr.GetInt32(2);
					display = dr.GetInt32(3);

					isExpr = dr.GetInt32(4);

					try
					{
						expr = dr.GetString(5).ToString();
					}
					catch (Exception)
					{
						expr = "";
					}

					try
					{
						val = dr.GetString(6).ToString();
					}
					catch (Exception)
					{
						val = "";
					}
				
					sw.WriteLine("<tr>");
					sw.WriteLine("<td>" + fld);

					// Expression rows show the expanded value; other rows show the typed value.
					if (isExpr != 0)
					{
						sw.WriteLine("<td>" + expr + "&nbsp;");
					}
					else
					{
						sw.WriteLine("<td>" + val + "&nbsp;");
					}

				}
				
				sw.WriteLine("</table>");
				sw.WriteLine("</body>");
				sw.WriteLine("</html>");
				sw.Close();

				// The template is reopened only to read whether the report should be shown.
				frmTemplate frt = new frmTemplate(strTemplateFile);

				if (frt.pShowReport == true)
				{
					// Create Proof Report
					HTMLBrowser fr = new HTMLBrowser(strProofFile);
					fr.ShowDialog();
					fr.Dispose();
					fr = null;
				}
				frt.Close();
				frt.Dispose();
				frt = null;
			}

			dr.Close();
			dr = null;
			cmd1.Dispose();
			cmd1 = null;

			return bPassed;
		}

		public void deleteDSS()
		{
			// Deletes every .dss script and its .log in the batch folder, because loadDSS runs
			// every .dss script it finds there.
			string[] filePaths = Directory.GetFiles(lblDirectory.Text.ToString(), "*.dss");
			if (filePaths.Length > 0)
			{
				for (int i = 0; i < filePaths.Length; ++i)
				{
					File.Delete(filePaths[i].ToString());
					if (File.Exists(filePaths[i].ToString() + ".log"))
					{
						File.Delete(filePaths[i].ToString() + ".log");
					}
				}
			}
		}

		public bool loadDSS()
		{
			// Runs the external loader once per .dss script in the batch folder, waiting for each,
			// and adds what each log reports to one HTML load report. Returns false if any log
			// shows a failure or has no logout.
			bool bReturn = true;

				
			// Delete previous report
			if (File.Exists(strLogReportFilePath))
			{
				File.Delete(strLogReportFilePath);
			}
			// Set up report file
			StreamWriter ofile = new StreamWriter(strLogReportFilePath, false, System.Text.Encoding.ASCII);

			ofile.WriteLine("<html>");
			ofile.WriteLine("<head><title>" + lblDirectory.Text.ToString() + "</title></head>");
			ofile.WriteLine("<body>");
			
			ofile.WriteLine("<H2>Load Report on " + DateTime.Now.ToString() + "</H2>");
			ofile.WriteLine("<H3>Errors Encountered</H3>");

			ofile.WriteLine("<ul>");

			
			// Scripts are found by pattern in the folder, not taken from a list kept by
			// GenerateDSS.
			string[] filePaths = Directory.GetFiles(lblDirectory.Text.ToString(), "*.dss");
			if (filePaths.Length > 0)
			{
				for (int y = 0; y < filePaths.Length; ++y)
				{
					// Set status bar to what you're going to load
					statusBar1.Panels[0].Text = "Loading: " + filePaths[y].ToString();
					this.Refresh();
				
					// Set up process dss loader
					Process dsProc = new Process();
			
					dsProc.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
					dsProc.StartInfo.WorkingDirectory = lblDirectory.Text.ToString();
					dsProc.StartInfo.FileName = dsaxess_path;
					dsProc.StartInfo.Arguments = "\"" + filePaths[y].ToString() + "\"";
					dsProc.Start();
					// Scripts run one after another; the next one starts only after this process
					// exits.
					dsProc.WaitForExit();
					dsProc.Close();
					dsProc.Dispose();
					dsProc = null;
				
					// Delay a smidgen if defined
					if (iDelay > 0)
					{
						System.Threading.Thread.Sleep(iDelay);
					}
				
					// Process the file into the report
					if (!ProcessLogFile(ofile,filePaths[y].ToString() + ".log"))
					{
						bReturn = false;
					}
				}
			}
			
			ofile.WriteLine("</ul>");
			ofile.WriteLine("</body>");
			ofile.WriteLine("</html>");
			ofile.Flush();
			ofile.Close();

			return bReturn;
		}

		private bool ProcessLogFile(StreamWriter of, string fname)
		{
			// Copies the SUCCESS! and FAILURE! lines of one loader log into the report. The result
			// follows the last such line, so a FAILURE followed by a SUCCESS counts as success. A
			// log with no logout text fails.
			bool bRet	= true;
			bool logout = false;
		
			string err = "";

			// The log is read as UTF-16 unless a byte-order mark says otherwise.
			StreamReader file = new StreamReader(fname, System.Text.Encoding.Unicode, true, 1024);
			
			string line;


			while((line = file.ReadLine()) != null)
			{
				// Passing the text through ASCII turns every non-ASCII character into ?.
				err = System.Text.Encoding.ASCII.GetString(System.Text.Encoding.ASCII.GetBytes(line));
				
				
				if (err.StartsWith("SUCCESS!"))
				{
					of.WriteLine("<li>" + err + "</li>");
					bRet = true;
				}

				if (err.StartsWith("FAILURE!"))
				{
					of.WriteLine("<li><b>" + err + "</b></li>");
					bRet = false;
				}

				// IndexOf has to be above 0, so a line that starts with logout does not count.
				if (err.IndexOf("logout")> 0)
				{
					logout = true;
				}
			}
			file.Close();

			if (!logout)
			{
				of.WriteLine("<li>Logout failed. Premature load failure.</li>");
				bRet = false;
			}
			else
			{
				of.WriteLine("<li>Logout success. All files processed.</li>");
			}
			return bRet;
		}
		//old method
		private bool ProcessLogFile_original(string fname)
		{
			// Parses a single log the same way as ProcessLogFile, but writes the whole report file
			// itself, replacing any earlier report.
			bool bRet	= true;
			bool logout = false;
		
			string err = "";

			// Delete previous report
			if (File.Exists(strLogReportFilePath))
			{
				File.Delete(strLogReportFilePath);
			}
			// Set up report file
			StreamWriter ofile = new StreamWriter(strLogReportFilePath, false, System.Text.Encoding.ASCII);

			StreamReader file = new StreamReader(fname, System.Text.Encoding.Unicode, true, 1024);

			ofile.WriteLine("<html>");
			ofile.WriteLine("<head><title>" + lblDirectory.Text.ToString() + "</title></head>");
			ofile.WriteLine("<body>");
			
			ofile.WriteLine("<H2>Load Report on " + DateTime.Now.ToString() + "</H2>");
			ofile.WriteLine("<H3>Errors Encountered</H3>");

			ofile.WriteLine("<ul>");
			string line;

			while((line = file.ReadLine()) != null)
			{
				err = System.Text.Encoding.ASCII.GetString(System.Text.Encoding.ASCII.GetBytes(line));
				
				
				if (err.StartsWith("SUCCESS!"))
				{
					ofile.WriteLine("<li>" + err + "</li>");
					bRet = true;
				}

				if (err.StartsWith("FAILURE!"))
				{
					ofile.WriteLine("<li><b>" + err + "</b></li>");
					bRet = false;
				}

				if (err.IndexOf("logout")> 0)
				{
					logout = true;
				}
			}
			file.Close();

			if (!logout)
			{
				ofile.WriteLine("<li>Logout failed. Premature load failure.</li>");
				bRet = false;
			}
			else
			{
				ofile.WriteLine("<li>Logout success. All files processed.</li>");
			}

			ofile.WriteLine("</ul>");
			ofile.WriteLine("</body>");
			ofile.WriteLine("</html>");
			ofile.Close();

			return bRet;
		}

		public int GenerateDSS()
		{
			// Writes one loader script per checked file, named DocuPagePro.dss_<list index>.dss in
			// the batch folder, and returns how many it wrote. Each script logs in and walks the
			// template's collection tree from its root. It then uploads the file, as a new version
			// when versions are allowed and an item with the same title exists, sets its
			// properties and expiration, logs out and writes its log.
			int levels = 0;
			string fName = "";
			string destName = "";
			string tmpName = "";
			int months = 0;
			int days = 0;
			int years = 0;
			string tmStmp = "";
			int filesLoaded = 0;

			if (listFiles.Items.Count == 0)
			{
				return filesLoaded;
			}

			Cursor.Current = Cursors.WaitCursor;

			deleteDSS();

			frmTemplate Tmpl = new frmTemplate(strTemplateFile);

			bool bCreateHierarchy	= Tmpl.pCreateHierarchy;
			bool bAllowVersions		= Tmpl.pAllowVersions;
			string strMaxVersions	=Tmpl.pMaxVersions.ToString();
			bool bRenameFiles = Tmpl.pRenameFiles;
			
			int iExpiration = Tmpl.pExpirationYears;

			// Reloads the delay and the loader path from the template, so loadDSS uses this run's
			// settings.
			iDelay = Convert.ToInt32(Tmpl.pLoadDelay);

			dsaxess_path = Tmpl.pLoaderPath;
		
			strDEFAULTCOLLECTION = Tmpl.pDefaultCol;
		
			TreeView tre = Tmpl.getTree();


			// The node counter is reset once per run, so COLn numbers keep rising from one file's
			// script to the next.
			iNodeCount = 0;
			for(int i = 0;i < listFiles.Items.Count;i++)
			{
				iListFilesIndex = i;
				if (!listFiles.CheckedItems.Contains(listFiles.Items[i]))
				{
					// Skip unchecked items
					continue;
				}
				else
				{
					filesLoaded++;
				}

				// For list index 3 this gives <folder>\DocuPagePro.dss_3.dss.
				strDSSFilePath = lblDirectory.Text.ToString() + @"\" + strDSSFile + "_" + iListFilesIndex.ToString() + ".dss";

				// Delete File if it exists
				if (File.Exists(strDSSFilePath))
				{
					File.Delete(strDSSFilePath);
				}

				StreamWriter ofile = new StreamWriter(strDSSFilePath, false, System.Text.Encoding.ASCII);
			
				ofile.WriteLine("# DSS file written by DocuPage Pro (c) 2005 RalraVio, Inc.");
				ofile.WriteLine("# " + lblDirectory.Text.ToString());
				ofile.WriteLine("setparam server " + Tmpl.pServer.ToString());
				if (!Tmpl.pProxy.Equals(""))
				{
					ofile.WriteLine("setparam proxy " + Tmpl.pProxy.ToString());
				}
				if (!Tmpl.pDomain.Equals(""))
				{
					ofile.WriteLine("setparam Domain " + Tmpl.pDomain.ToString());
				}
				ofile.WriteLine("setparam extend_uploadclashprompt 0");
				ofile.WriteLine("login \"" + Tmpl.pLogin.ToString() + "\" \"" + Tmpl.pPassword.ToString() + "\"");

				// DSS Load directory is thru table, but must be hand entered !!!
				ofile.WriteLine("lcd \"" + lblDirectory.Text.ToString() + "\"");
				ofile.WriteLine("Errordlg off");

				fName = GetFileNameToLoadFromDB(iListFilesIndex);
				
				ofile.WriteLine("# " + fName.ToString());

				// Always start at root of tree
				ofile.WriteLine("cd \"" + getNodeTitle(tre.Nodes[0]) + "\"");
				ofile.WriteLine("let CURCOL = \"" + getNodeTitle(tre.Nodes[0]) + "\"");

				if (bCreateHierarchy)
				{
					strCURCOLID = iListFilesIndex.ToString() + "_" + levels.ToString();
					Console.WriteLine(tre.Nodes[0].Text);
					WalkHierarchyTree(ofile, tre.Nodes[0], true, levels);
				}
				else
				{
					Console.WriteLine(tre.Nodes[0].Text);
					WalkHierarchyTree(ofile, tre.Nodes[0], false, levels);
				}

				ofile.WriteLine(":DefaultDir" + iListFilesIndex.ToString());
				// The upload goes to the collection variable that WalkHierarchyTree recorded at
				// the <filename> node.
				ofile.WriteLine("cd %" + strFILELOADCOLLECTION + "%");

				destName = "";
				tmpName = "";

				if (!Directory.Exists(lblDirectory.Text.ToString() + @"\temp"))
				{
					Directory.CreateDirectory(lblDirectory.Text.ToString() + @"\temp");
				}

				// With renaming, a non-empty title produces a copy in temp named after the title
				// plus the list extension, such as Invoice.pdf. Otherwise the file keeps the name
				// chosen by GetFileNameToLoadFromDB.
				if (bRenameFiles)
				{
					tmpName = GetMappedPropertyValueFromDB("title", iListFilesIndex);

					if (tmpName.Equals(""))
					{
						destName = fName;
					}
					else
					{
						destName = @"temp\" + tmpName + strFileListExtension;
						File.Copy(lblDirectory.Text.ToString() + "\\" + fName.ToString(), lblDirectory.Text.ToString() + "\\" + destName, true);
					}
				}
				else
				{
					tmpName = GetMappedPropertyValueFromDB("title", iListFilesIndex);

					if (tmpName.Equals(""))
					{
						// Shouldn't happen
						tmpName = fName;
					}
					destName = fName;
				}
				// With versions, a file whose title matches an existing item becomes a new version
				// of that item; otherwise it is put as a new item. Label names end in the list
				// index or in strCURCOLID, so they stay unique.
				if (bAllowVersions)
				{
					ofile.WriteLine(":VersionLoad" + iListFilesIndex.ToString());
					ofile.WriteLine("search \"title=" + tmpName + "\" entity=File max_hits=1");
					ofile.WriteLine("if %DSSearchHitCount% >= 1 then");
					ofile.WriteLine("goto Level" + strCURCOLID + "VFoundCD");
					ofile.WriteLine("if %DSSearchHitCount% < 1 then");
					ofile.WriteLine("goto Level" + strCURCOLID + "VFoundDefault");
					ofile.WriteLine(":Level" + strCURCOLID + "VFoundCD");
					ofile.WriteLine("let ItemHandle = \"%DSSearchHit-1%\"");
					ofile.WriteLine("newversion \"" + destName.ToString() + "\" \"%ItemHandle%\"");
					ofile.WriteLine("goto Level" + strCURCOLID + "VFoundEnd");
					ofile.WriteLine(":Level" + strCURCOLID + "VFoundDefault");
					ofile.WriteLine(":NoVersionLoad" + iListFilesIndex.ToString());
					ofile.WriteLine("put \"" + destName.ToString() + "\"");
					ofile.WriteLine("let ItemHandle = \"file-%DSHandle%\"");			
					ofile.WriteLine(":Level" + strCURCOLID + "VFoundEnd");
				}
				else
				{
					ofile.WriteLine(":NoVersionLoad" + iListFilesIndex.ToString());
					ofile.WriteLine("put \"" + destName.ToString() + "\"");
					ofile.WriteLine("let ItemHandle = \"file-%DSHandle%\"");
				}
			
				// A nonzero loader status prints FAILURE! and skips the property step.
				// ProcessLogFile looks for these FAILURE! and SUCCESS! words.
				ofile.WriteLine("if %DSStatus% = 0 then");
				ofile.WriteLine("goto setprops" + iListFilesIndex.ToString());
				ofile.WriteLine("echo \"FAILURE! Could Not load " + destName.ToString() + "\"");
				ofile.WriteLine("goto log" + iListFilesIndex.ToString());
				ofile.WriteLine(":setprops" + iListFilesIndex.ToString());

				GetCustomProps(ofile,iListFilesIndex, bRenameFiles);

				// The expiration is today's date plus the set number of years, written as
				// year/month/day without zero padding.
				if (iExpiration > 0)
				{
					System.DateTime myDate = DateTime.Now;
					months = myDate.Month;
					days = myDate.Day;
					years = myDate.Year + iExpiration;
					tmStmp = years + "/" + months + "/" + days;
					ofile.WriteLine("setprops \"%ItemHandle%\" \"expiration_date=" + tmStmp + "\"");
				}
				ofile.WriteLine("echo SUCCESS! Loaded " + destName.ToString());
				ofile.WriteLine(":log" + iListFilesIndex.ToString());

				// Now logout of the batch file
				ofile.WriteLine(":log");
				ofile.WriteLine("logout");
				// The log name is the script path plus .log, which loadDSS passes to
				// ProcessLogFile.
				ofile.WriteLine("writelog \"" + strDSSFilePath + ".log\"");
				ofile.WriteLine("exit");
				ofile.Close();
			}

			Tmpl.Dispose();
			Tmpl = null;

			Cursor.Current = Cursors.Default;
			return filesLoaded;
		}

		/// <summary>
		/// Writes a single DocuPagePro.dss for all checked files, with one login at the top and one
		/// logout at the end, and returns no count.
		/// </summary>
		public void GenerateDSS_Original()
		{
			int levels = 0;
			string fName = "";
			string destName = "";
			string tmpName = "";
			int months = 0;
			int days = 0;
			int years = 0;
			string tmStmp = "";
			strDSSFilePath = lblDirectory.Text.ToString() + @"\" + strDSSFile;


			if (listFiles.Items.Count == 0)
			{
				return;
			}

			Cursor.Current = Cursors.WaitCursor;

			// Delete File if it exists
			if (File.Exists(strDSSFilePath))
			{
				File.Delete(strDSSFilePath);
			}

			frmTemplate Tmpl = new frmTemplate(strTemplateFile);

			bool bCreateHierarchy	= Tmpl.pCreateHierarchy;
			bool bAllowVersions		= Tmpl.pAllowVersions;
			string strMaxVersions	=Tmpl.pMaxVersions.ToString();
			bool bRenameFiles = Tmpl.pRenameFiles;
			
			int iExpiration = Tmpl.pExpirationYears;
		
			strDEFAULTCOLLECTION = Tmpl.pDefaultCol;
		
			TreeView tre = Tmpl.getTree();

			StreamWriter ofile = new StreamWriter(strDSSFilePath, false, System.Text.Encoding.ASCII);
			
			ofile.WriteLine("# DSS file written by DocuPage Pro (c) 2005 RalraVio, Inc.");
			ofile.WriteLine("# " + lblDirectory.Text.ToString());
			ofile.WriteLine("setparam server " + Tmpl.pServer.ToString());
			if (!Tmpl.pProxy.Equals(""))
			{
				ofile.WriteLine("setparam proxy " + Tmpl.pProxy.ToString());
			}
			if (!Tmpl.pDomain.Equals(""))
			{
				ofile.WriteLine("setparam Domain " + Tmpl.pDomain.ToString());
			}
			ofile.WriteLine("setparam extend_uploadclashprompt 0");
			ofile.WriteLine("login \"" + Tmpl.pLogin.ToString() + "\" \"" + Tmpl.pPassword.ToString() + "\"");

			// DSS Load directory is thru table, but must be hand entered !!!
			ofile.WriteLine("lcd \"" + lblDirectory.Text.ToString() + "\"");
			ofile.WriteLine("Errordlg off");

			iNodeCount = 0;

			for(int i = 0;i < listFiles.Items.Count;i++)
			{
				iListFilesIndex = i;
				if (!listFiles.CheckedItems.Contains(listFiles.Items[i]))
				{
					// Skip unchecked items
					continue;
				}

				fName = GetFileNameToLoadFromDB(iListFilesIndex);
				ofile.WriteLine("# " + fName.ToString());

				// Always start at root of tree
				ofile.WriteLine("cd \"" + getNodeTitle(tre.Nodes[0]) + "\"");
				ofile.WriteLine("let CURCOL = \"" + getNodeTitle(tre.Nodes[0]) + "\"");

				if (bCreateHierarchy)
				{
					strCURCOLID = iListFilesIndex.ToString() + "_" + levels.ToString();
					Console.WriteLine(tre.Nodes[0].Text);
					WalkHierarchyTree(ofile, tre.Nodes[0], true, levels);
				}
				else
				{
					Console.WriteLine(tre.Nodes[0].Text);
					WalkHierarchyTree(ofile, tre.Nodes[0], false, levels);
				}

				ofile.WriteLine(":DefaultDir" + iListFilesIndex.ToString());
				ofile.WriteLine("cd %" + strFILELOADCOLLECTION + "%");

				destName = "";
				tmpName = "";

				if (!Directory.Exists(lblDirectory.Text.ToString() + @"\temp"))
				{
					Directory.CreateDirectory(lblDirectory.Text.ToString() + @"\temp");
				}

				if (bRenameFiles)
				{
					tmpName = GetMappedPropertyValueFromDB("title", iListFilesIndex);

					if (tmpName.Equals(""))
					{
						destName = fName;
					}
					else
					{
						destName = @"temp\" + tmpName + strFileListExtension;
						File.Copy(lblDirectory.Text.ToString() + "\\" + fName.ToString(), destName, true);
					}
				}
				else
				{
					tmpName = GetMappedPropertyValueFromDB("title", iListFilesIndex);

					if (tmpName.Equals(""))
					{
						// Shouldn't happen
						tmpName = fName;
					}
					destName = fName;
				}
				if (bAllowVersions)
				{
					ofile.WriteLine(":VersionLoad" + iListFilesIndex.ToString());
					ofile.WriteLine("search \"title=" + tmpName + "\" entity=File max_hits=1");
					ofile.WriteLine("if %DSSearchHitCount% >= 1 then");
					ofile.WriteLine("goto Level" + strCURCOLID + "VFoundCD");
					ofile.WriteLine("if %DSSearchHitCount% < 1 then");
					ofile.WriteLine("goto Level" + strCURCOLID + "VFoundDefault");
					ofile.WriteLine(":Level" + strCURCOLID + "VFoundCD");
					ofile.WriteLine("let ItemHandle = \"%DSSearchHit-1%\"");
					ofile.WriteLine("newversion \"" + destName.ToString() + "\" \"%ItemHandle%\"");
					ofile.WriteLine("goto Level" + strCURCOLID + "VFoundEnd");
					ofile.WriteLine(":Level" + strCURCOLID + "VFoundDefault");
					ofile.WriteLine(":NoVersionLoad" + iListFilesIndex.ToString());
					ofile.WriteLine("put \"" + destName.ToString() + "\"");
					ofile.WriteLine("let ItemHandle = \"file-%DSHandle%\"");			
					ofile.WriteLine(":Level" + strCURCOLID + "VFoundEnd");
				}
				else
				{
					ofile.WriteLine(":NoVersionLoad" + iListFilesIndex.ToString());
					ofile.WriteLine("put \"" + destName.ToString() + "\"");
					ofile.WriteLine("let ItemHandle = \"file-%DSHandle%\"");
				}
			
				ofile.WriteLine("if %DSStatus% = 0 then");
				ofile.WriteLine("goto setprops" + iListFilesIndex.ToString());
				ofile.WriteLine("echo \"FAILURE! Could Not load " + destName.ToString() + "\"");
				ofile.WriteLine("goto log" + iListFilesIndex.ToString());
				ofile.WriteLine(":setprops" + iListFilesIndex.ToString());

				GetCustomProps(ofile, iListFilesIndex, bRenameFiles);

				if (iExpiration > 0)
				{
					System.DateTime myDate = DateTime.Now;
					months = myDate.Month;
					days = myDate.Day;
					years = myDate.Year + iExpiration;
					tmStmp = years + "/" + months + "/" + days;
					ofile.WriteLine("setprops \"%ItemHandle%\" \"expiration_date=" + tmStmp + "\"");
				}
				ofile.WriteLine("echo SUCCESS! Loaded " + destName.ToString());
				ofile.WriteLine(":log" + iListFilesIndex.ToString());
			}    
			// Now logout of the batch file
			ofile.WriteLine(":log");
			ofile.WriteLine("logout");
			ofile.WriteLine("writelog \"" + lblDirectory.Text.ToString() + "\\" + strDSSFile + ".log\"");
			ofile.WriteLine("exit");
			Tmpl.Dispose();
			Tmpl = null;
			ofile.Close();

			Cursor.Current = Cursors.Default;
		}

		public void GetCustomProps(StreamWriter sw, int fIndex, bool bRenameFiles)
		{
			OdbcCommand cmd1 = null;
			string cmds = "";
			string lbl;
			string val;
			int id = -1;
			int isExpr = -1;
			string expTMP = "";

			// Writes one setprops line for each included property of the file except filename,
			// using the typed value or, for expression rows, the expanded value. A file with no
			// DocId writes nothing.
			id = GetDocIdFromDB(fIndex, false);

			if (id < 0)
			{
				return;
			}
			cmd1 = new OdbcCommand();
			cmd1.Connection = con;
			cmd1.CommandType = CommandType.Text;

			cmds = "SELECT [Mapped Properties to Load].Docushare_Property, [Mapped Properties to Load].IsExpression, [Mapped Properties to Load].ExpressionExpanded, [Mapped Properties to Load].Property_Value, [Mapped Properties to Load].[DataType] FROM [Mapped Properties to Load] WHERE ((([Mapped Properties to Load].DocId)=" + id.ToString() + ") AND (([Mapped Properties to Load].Include)<>0) AND (([Mapped Properties to Load].Docushare_Property)<>'filename'));"; 


			cmd1.CommandText = cmds;
			OdbcDataReader dr = cmd1.ExecuteReader();
			
			if (dr.HasRows)
			{
				while(dr.Read())
				{
					isExpr = -1;
					lbl = dr.GetString(0).ToString();
					// IsExpression is read as a 16-bit integer; 0 means a typed value, and any
					// other value means an expression.
					isExpr = dr.GetInt16(1);
					try
					{
						if (isExpr == 0)
						{
							val = dr.GetString(3).ToString();
						}
						else
						{
							val = dr.GetString(2).ToString();
						}
					}
					catch (Exception)
					{
						val = "";
						MessageBox.Show(this, "Found data error for property: " + lbl + " (Expression)", "DocuPagePro");
					}
					expTMP = dr.GetString(4).ToString();
					// A Date value becomes year-month-day from the entered date, followed by the
					// current clock time with zero padding; a date with month 3 and day 7 entered
					// at 9:05:30 gives YYYY-3-7T09:05:30Z. A date that cannot be parsed shows a
					// message and writes no line for that property.
					if (expTMP.Equals("Date"))
					{
						try
						{
							System.DateTime myDate = Convert.ToDateTime(val);
							int months = myDate.Month;
							int days = myDate.Day;
							int years = myDate.Year;
							val = years + "-" + months + "-" + days;
							System.DateTime now = DateTime.Now;
							int hours = now.Hour;
							int mins = now.Minute;
							int sec = now.Second;
							val = val + "T";
							if (hours.ToString().Length == 1)
							{
								val = val + "0" + hours.ToString() + ":";
							}
							else
							{
								val = val + hours.ToString() + ":";
							}
							if (mins.ToString().Length == 1)
							{
								val = val + "0" + mins.ToString() + ":";
							}
							else
							{
								val = val + mins.ToString() + ":";
							}
							if (sec.ToString().Length == 1)
							{
								val = val + "0" + sec.ToString() + "Z";
							}
							else
							{
								val = val + sec.ToString() + "Z";
							}
							// Double quotes become &#34; because the whole name=value pair is
							// written inside double quotes.
							sw.WriteLine("setprops \"%ItemHandle%\" \"" + lbl.ToString() + "=" + (val).Replace(@"""", "&#34;").ToString() + "\"");
						}
						catch
						{
							MessageBox.Show(this, "Error found in property: " + lbl + ". Could not convert to Date format. Please review entered data.", "DocuPagePro");
						}
					}
					else
					{
						sw.WriteLine("setprops \"%ItemHandle%\" \"" + lbl.ToString() + "=" + (val).Replace(@"""", "&#34;").ToString() + "\"");
					}
				}
			}
			dr.Close();
			dr = null;
			cmd1.Dispose();
			cmd1 = null;
		}

		public void WalkHierarchyTree(StreamWriter sw, TreeNode tn, bool bCreate, int level)
		{
			// Writes script lines that walk down the collection tree for the current file. For
			// each child it searches for a collection by title and changes into it. If none is
			// found, it makes one when bCreate is true, or else falls back to the default
			// collection and jumps to the plain upload. It then recurses one level deeper and
			// returns to the collection saved for this level.
			string cTitle = "";
			TreeNodeCollection tnc = tn.Nodes;

			if (tnc.Count > 0)
			{
				// Unique label part: file 2, level 1 and node 5 give 2_1_5, as in
				// Level2_1_5CollectionCD.
				strCURCOLID = iListFilesIndex.ToString() + "_"  + level.ToString() + "_" + iNodeCount.ToString();
				// Level 0 saves the root's title; deeper levels save whatever collection is
				// current.
				if (level == 0)
				{
					sw.WriteLine("let CURLEVEL" + iListFilesIndex.ToString() + "_" + Convert.ToString(level) + "=\"" + getNodeTitle(tn) + "\"");
				}
				else
				{
					sw.WriteLine("let CURLEVEL" + iListFilesIndex.ToString() + "_" + Convert.ToString(level) + "=\"%CURCOL%\"");
				}
				foreach (TreeNode tn1 in tnc)
				{
					iNodeCount++;
					strCURCOLID = iListFilesIndex.ToString() + "_"  + level.ToString() + "_" + iNodeCount.ToString();
					
					Console.WriteLine(tn1.Text.ToString());
					
					// Node text that contains <Default> after its first character is kept whole,
					// so the search block below is skipped for that node.
					if (tn1.Text.IndexOf("<Default>") > 0)
					{
						cTitle = tn1.Text;
					}
					else
					{
						cTitle = getNodeTitle(tn1).Replace(" <Default>", "");
					}

					if (cTitle.ToLower().Equals("<filename>"))
					{
						// This node is a dummy to signify we're about to start the file upload in this directory
						// Also, for versioning, collection names may be the same, so use a field to search for
						// 'FileName' already loaded into the collection
						strFILELOADCOLLECTION = "COL" + Convert.ToString(iNodeCount-1);
						// COL(iNodeCount-1) is the variable of the node numbered just before this
						// one, and the upload goes there.
						if (bCreate)
						{
							sw.WriteLine("let COL"+ iNodeCount.ToString() + " = \"%CURCOL%\"");
							sw.WriteLine("cd %COL" + iNodeCount.ToString() + "%");
						}
						WalkHierarchyTree(sw, tn1, bCreate, level);
						sw.WriteLine("cd %CURLEVEL" + iListFilesIndex.ToString() + "_" + Convert.ToString(level) + "%");
					}
					else if (cTitle.IndexOf("<Default>") <= 0)
					{
						// A hit jumps to the CollectionCD label; a miss falls through to the
						// CollectionDefault label.
						sw.WriteLine("search \"title=" + cTitle + "\" entity=Collection max_hits=1");
						sw.WriteLine("if %DSSearchHitCount% >= 1 then");
						sw.WriteLine("goto Level" + strCURCOLID + "CollectionCD");
						sw.WriteLine("if %DSSearchHitCount% < 1 then");
						sw.WriteLine("goto Level" + strCURCOLID + "CollectionDefault");
						sw.WriteLine(":Level" + strCURCOLID + "CollectionCD");
						sw.WriteLine("let CURCOL = \"%DSSearchHit-1%\"");
						sw.WriteLine("let COL" + iNodeCount.ToString() + " = \"%CURCOL%\"");
						sw.WriteLine("cd %COL" + iNodeCount.ToString() + "%");
						sw.WriteLine("goto Level" + strCURCOLID + "CollectionEnd");
						sw.WriteLine(":Level" + strCURCOLID + "CollectionDefault");
						// Without bCreate, a missing collection sends the file to the default
						// collection and jumps straight to the NoVersionLoad upload label.
						if (bCreate)
						{
							sw.WriteLine("mkdir \"" + cTitle + "\"");
							sw.WriteLine("let CURCOL = %DSHandle%");
							sw.WriteLine("let COL" + iNodeCount.ToString() + " = \"%CURCOL%\"");
							sw.WriteLine("cd %COL" + iNodeCount.ToString() + "%");
						}
						else
						{
							sw.WriteLine("echo \"WARNING! Could Not find " + cTitle + " collection\". Loading to Default collection");
							sw.WriteLine("cd " + strDEFAULTCOLLECTION);
							sw.WriteLine("goto NoVersionLoad" + iListFilesIndex.ToString());
						}
						sw.WriteLine(":Level" + strCURCOLID + "CollectionEnd");
					}
					WalkHierarchyTree(sw, tn1, bCreate, level+1);
					sw.WriteLine("cd %CURLEVEL" + iListFilesIndex.ToString() + "_" + Convert.ToString(level) + "%");
				}
			}
		}
        
		private string getNodeTitle(TreeNode tn)
		{
			// Turns a tree node's text into a collection title. Text ending in <Root> or <Default>
			// gives what lies inside the parentheses after " (c": "Scans (col-12) <Root>" gives
			// col-12. <SubCol> gives the first letter of the named property's value, so Invoices
			// gives I. <name> gives that property's typed value, or else its expanded value.
			// <FileName> and plain text come back trimmed.
			string tdata		= "";
			string postTxt		= "";
			string title		= "";
            
			// Root specified
			if (tn.Text.IndexOf("<Root>") > 0)
			{
				postTxt = @" <Root>";
				tdata = tn.Text.Replace(postTxt, "");	
				int i = tdata.IndexOf(" (c");
				string junk = tdata.Substring(0, i);
				title = tdata.Substring(i+2, tdata.Length-i-3);
				tdata = title;
			}
			else if (tn.Text.IndexOf("<Default>") > 0)
			{
				postTxt = @" <Default>";
				tdata = tn.Text.Replace(postTxt, "");	
				int i = tdata.IndexOf(" (c");
				string junk = tdata.Substring(0, i);
				title = tdata.Substring(i+2, tdata.Length-i-3);
				tdata = title;
			}
			else if (tn.Text.IndexOf("<SubCol>") > 0)
			{
				postTxt = @" <SubCol>";
				tdata = tn.Text.Replace(postTxt, "");
				
				strSQL = "SELECT [Mapped Properties to Load].Property_Value ";
				strSQL += "FROM [Mapped Properties to Load] ";
				strSQL += "WHERE ((([Mapped Properties to Load].FileName)='";
				strSQL += fSQL(listFiles.Items[iListFilesIndex].ToString()) + "') AND ";
				strSQL += "(([Mapped Properties to Load].Docushare_Property)='" + fSQL(tdata) + "'));";

				cmd.CommandText = strSQL;

				// Lookups use the file being scripted (iListFilesIndex). Here, unlike the branch
				// below, a missing row throws out of getNodeTitle.
				tdata = cmd.ExecuteScalar().ToString().Trim();
				try
				{
					// An empty value makes Substring(0, 1) throw, and the title becomes empty.
					tdata = tdata.Substring(0, 1);
				}
				catch (Exception)
				{
					tdata = "";
				}
			}

			else if (tn.Text.Trim().Equals(@"<FileName>"))
			{
				tdata = tn.Text.Trim();
			}
			else if (tn.Text.Substring(0, 1).Equals(@"<"))
			{
				postTxt = @">";
				tdata = tn.Text.Substring(1, tn.Text.Length-2);
				
				strSQL = "SELECT [Mapped Properties to Load].Property_Value ";
				strSQL += "FROM [Mapped Properties to Load] ";
				strSQL += "WHERE ((([Mapped Properties to Load].FileName)='";
				strSQL += fSQL(listFiles.Items[iListFilesIndex].ToString()) + "') AND ";
				strSQL += "(([Mapped Properties to Load].Docushare_Property)='" + fSQL(tdata) + "'));";

				cmd.CommandText = strSQL;
				try
				{
					tdata = cmd.ExecuteScalar().ToString().Trim();

				}
				catch (Exception)
				{
					tdata = "";

				}
				// With no typed value, the expanded expression is used instead.
				if (tdata == "")
				{
				
				postTxt		= @">";
				tdata		= tn.Text.Substring(1, tn.Text.Length-2);
				strSQL		= "SELECT [Mapped Properties to Load].ExpressionExpanded ";
				strSQL	   += "FROM [Mapped Properties to Load] ";
				strSQL	   += "WHERE ((([Mapped Properties to Load].FileName)='";
				strSQL	   += fSQL(listFiles.Items[iListFilesIndex].ToString()) + "') AND ";
				strSQL	   += "(([Mapped Properties to Load].Docushare_Property)='" + fSQL(tdata) + "'));";

				cmd.CommandText = strSQL;

				try
				{
					tdata = cmd.ExecuteScalar().ToString().Trim();
				}
				catch (Exception)
				{
					tdata = "";
				}
				}
			}
			else
			{
				tdata = tn.Text.Trim();
			}

			return tdata;
		}

		private void statusBar1_PanelClick(object sender, System.Windows.Forms.StatusBarPanelClickEventArgs e)
		{
		
		}

		private void listFiles_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			string cmds = "";
			OdbcCommand cmd1 = null;
			int id = -1;

			// Stores a check change as isChecked -1 or 0; ItemCheck runs before the change, so
			// e.NewValue holds the new state. The row is found through SelectedIndex, so with no
			// selection nothing is stored.
			id = GetDocIdFromDB(listFiles.SelectedIndex, false);

			if (id < 0)
			{
				return;
			}

			cmd1 = new OdbcCommand();
			cmd1.Connection = con;
			cmd1.CommandType = CommandType.Text;

			if (e.NewValue == CheckState.Checked)
			{
				cmds = "update [Batch Data] set isChecked=-1 where DocId=" + id.ToString() + ";";
			}
			else if (e.NewValue == CheckState.Unchecked)
			{
				cmds = "update [Batch Data] set isChecked=0 where DocId=" + id.ToString() + ";";
			}
			cmd1.CommandText = cmds;
			cmd1.ExecuteNonQuery();
			cmd1 = null;

		}
		public string fSQL(string instr)
		{
			// Doubles single quotes for use inside SQL string literals, so it's becomes it''s. A
			// null argument throws.
			return instr.Replace(@"'", @"''");
		}

		private void menuItem8_Click_1(object sender, System.EventArgs e)
		{
			OdbcCommand cmd1 = null;
			string Title = "Clear Batch";

			// Empties the four batch tables after confirmation, but only when no template is open.
			if (!txtTemplateName.Text.Trim().ToString().Equals(""))
			{
				MessageBox.Show(this, "Current template must be closed to clear out batch job", Title, MessageBoxButtons.OK);
				return;
			}

			cmd1 = new OdbcCommand();
			cmd1.Connection = con;
			cmd1.CommandType = CommandType.Text;
			string cmds = "";

			DialogResult dr = MessageBox.Show(this, "Clear current batch job? Delete files and metadata?", Title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

			if (dr == DialogResult.Yes)
			{
				try
				{
					cmds = "delete from [Batch Data];";
					cmd1.CommandText = cmds;
					cmd1.ExecuteNonQuery();
					cmds = "delete from [Mapped Fields]";
					cmd1.CommandText = cmds;
					cmd1.ExecuteNonQuery();
					cmds = "delete from [File Property Data]";
					cmd1.CommandText = cmds;
					cmd1.ExecuteNonQuery();
					cmds = "delete from [Mapped Properties to Load]";
					cmd1.CommandText = cmds;
					cmd1.ExecuteNonQuery();
				}
				catch (Exception xe)
				{
					MessageBox.Show(this, xe.Message, Title, MessageBoxButtons.OK);
				}
				finally
				{
					cmd1.Dispose();
					cmd1 = null;
				}
			}
		}
		#endregion
		
	}
}
