/*
 * Edits a loader template held in three places: the server settings controls, a grid bound to the
 * "Template" table of dataResult with one property per row, and a tree of collection nodes whose
 * texts carry markers such as <Root>, <Default>, <SubCol> and <FileName>. LoadTemplate resets
 * everything and walks the XML file recursively with treeWalkXML, filling controls, grid rows and
 * tree nodes; SaveTemplate writes the same element names back as text. The bDirty flag, set by
 * every change handler, drives the save prompts of New, Open, Save As and closing.
 * ValidateTemplate must pass before any save it guards and reports the first problem in the status
 * bar. Public properties and getTree hand the current settings to other code.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace DocuPagePro
{
	/// <summary>
	/// Both constructors run the same setup chain, and the grid code throughout addresses cells by
	/// column index 0 to 7, matching the column order created in SetUpDataGrid.
	/// </summary>
	public class frmTemplate : System.Windows.Forms.Form
	{
		// Private Form Elements
		private System.Windows.Forms.DataGrid gridFields;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtServer;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox txtLogin;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Data.DataView myDV;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox txtLoaderPath;
		private System.Windows.Forms.Button cmdLoaderPath;
		private System.Windows.Forms.Button cmdResizeCols;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.NumericUpDown cmbTimeout;
		private System.Windows.Forms.Button cmdCheckLogin;
		private System.Windows.Forms.TextBox txtProxy;
		private System.Windows.Forms.Label label15;
		/// <summary>
		/// Name of the single DataTable in dataResult; the grid table style uses the same name as
		/// its MappingName, so the two must stay equal for the column styles to apply.
		/// </summary>
		private string TableName = "Template";
		/// <summary>
		/// Holds the one table "Template"; the Clear in InitializeDataSet empties its rows but
		/// keeps the columns and the event handlers attached in SetUpDataGrid.
		/// </summary>
		private System.Data.DataSet dataResult = new System.Data.DataSet();
		/// <summary>
		/// True once anything the user can change has changed since the last load or save; the
		/// constructors, LoadTemplate and SaveTemplate set it back to false after their own control
		/// updates have fired the change handlers.
		/// </summary>
		private bool bDirty;
		/// <summary>
		/// Set by frmTemplate_RowDeleting when the user declines a deletion, then read and cleared
		/// by frmTemplate_RowDeleted, which restores the row.
		/// </summary>
		private bool bKeepRow;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.NumericUpDown cmbExpiration;
		private System.Windows.Forms.GroupBox grpDocushare;
		private System.Windows.Forms.GroupBox grpHierarchy;
		private System.Windows.Forms.TreeView treeView;

		/// <summary>
		/// Prompt texts for the node dialogs: the collection, subcollection and property prompts
		/// are passed to InputBox by the add and edit handlers, while the root prompt is only
		/// assigned to a local in cmdTreeEditNode_Click.
		/// </summary>
		private string sTreeRootNodeComment = "Identify root node.  Format is 'text (cXXX')' where text = Collection Name and XXX = collection handle. Ex: Customers (c868)";
		private string sTreeDefaultNodeComment = "Provide the name for the Default Node to store files which cannot be mapped to a hierarchy";
		private string sTreeCollectionComment = "Type the name the new node";
		private string sTreeSubCollectionComment = "Add template property to be used to create a subcollection";
		private string sTreePropertyNodeComment = "Add a template property to be used as node name";
		/// <summary>
		/// Collection handle of the &lt;Default&gt; node, such as c12 from "Unmapped (c12)
		/// &lt;Default&gt;", set by SetDefaultCollectionHandle and exposed through pDefaultCol.
		/// </summary>
		private string sDefaultCol = "";
		private System.Windows.Forms.Button cmdTreeRoot;
		private System.Windows.Forms.Button cmdTreeDefault;
		private System.Windows.Forms.Button cmdTreeAddSubLevel;
		private System.Windows.Forms.Button cmdTreeSubCol;
		private System.Windows.Forms.Button cmdTreePropertyLevel;
		private System.Windows.Forms.Button cmdTreeDeleteNode;
		private System.Windows.Forms.Button cmdTreeMapFile;
		private System.Windows.Forms.Button cmdTreeEditNode;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblTemplateName;
		/// <summary>
		/// Scratch values for one &lt;property&gt; element while treeWalkXML visits its children;
		/// the &lt;property&gt; case clears them and the &lt;expressionvalue&gt; case turns them
		/// into a grid row.
		/// </summary>
		private string strName;
		private string strLabel;
		private string strDataType;
		private string strRequired;
		private string strInclude;
		private string strDisplay;
		private string strExpression;
		private string strExpressionValue;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtDefaultPath;
		private System.Windows.Forms.Button cmdDefaultPath;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.Button cmdTreeClear;
		private System.Windows.Forms.CheckBox chkVersions;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown cmbMaxVersions;
		private System.Windows.Forms.CheckBox chkCreateHierarchy;
        private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cmbFileExt;
		private System.Windows.Forms.CheckBox chkLoadType;
		private System.Windows.Forms.Button cmdDownNode;
		private System.Windows.Forms.Button cmdUpNode;
		private System.Windows.Forms.CheckBox chkShowReport;
		private System.Windows.Forms.CheckBox chkRenameFiles;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtDomain;
		/// <summary>
		/// Taken from the BindingContext for the DataSet that SetUpDataGrid binds;
		/// LoadInitialDataSet later rebinds the grid to the table itself.
		/// </summary>
		private System.Windows.Forms.CurrencyManager _currencyManager;
		private System.Windows.Forms.NumericUpDown cmbLoadDelay;
		private System.Windows.Forms.Label label20;

		/// <summary>
		/// Entry point for running the editor alone: ShowDialog runs its own modal message loop, so
		/// no Application.Run is needed.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			frmTemplate frmTemplate1 = new frmTemplate();
			frmTemplate1.ShowDialog();
		}

		#region Constructors
		//############################################
		// Initialize a new template
		//############################################
		public frmTemplate()
		{
            // Required for Windows Form Designer support
            InitializeComponent();
			// Order matters: SetUpDataGrid creates the "Template" table that LoadInitialDataSet
			// binds, and LoadInitialDataSet sets myDV, which LoadTemplate and LoadDefaultDataSet
			// later use.
			InitializeDataSet();
			SetUpDataGrid();
			LoadInitialDataSet();
			this.ResizeGridColumns(this.gridFields);
			// InitializeDataSet sets control values after their change handlers are attached,
			// which marks the form dirty; a fresh form starts clean.
			bDirty = false;
		}

		//############################################
		// Initialize template by loading a existing file
		//############################################
		public frmTemplate(string templateFile)
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			InitializeDataSet();
			SetUpDataGrid();
			LoadInitialDataSet();
			this.ResizeGridColumns(this.gridFields);
			// Loading last lets the file overwrite the defaults; LoadTemplate resets the controls
			// again and clears bDirty itself when it succeeds.
			LoadTemplate(templateFile);
			bDirty = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
		//############################################
		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		//############################################
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmTemplate));
            this.grpDocushare = new System.Windows.Forms.GroupBox();
            this.cmbLoadDelay = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.chkRenameFiles = new System.Windows.Forms.CheckBox();
            this.chkShowReport = new System.Windows.Forms.CheckBox();
            this.chkLoadType = new System.Windows.Forms.CheckBox();
            this.cmbFileExt = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.chkCreateHierarchy = new System.Windows.Forms.CheckBox();
            this.cmbMaxVersions = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.chkVersions = new System.Windows.Forms.CheckBox();
            this.cmdDefaultPath = new System.Windows.Forms.Button();
            this.txtDefaultPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbExpiration = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.txtProxy = new System.Windows.Forms.TextBox();
            this.cmdCheckLogin = new System.Windows.Forms.Button();
            this.cmbTimeout = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.cmdLoaderPath = new System.Windows.Forms.Button();
            this.txtLoaderPath = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtLogin = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.gridFields = new System.Windows.Forms.DataGrid();
            this.label3 = new System.Windows.Forms.Label();
            this.cmdResizeCols = new System.Windows.Forms.Button();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.grpHierarchy = new System.Windows.Forms.GroupBox();
            this.cmdDownNode = new System.Windows.Forms.Button();
            this.cmdUpNode = new System.Windows.Forms.Button();
            this.cmdTreeClear = new System.Windows.Forms.Button();
            this.cmdTreeEditNode = new System.Windows.Forms.Button();
            this.cmdTreeDeleteNode = new System.Windows.Forms.Button();
            this.cmdTreeMapFile = new System.Windows.Forms.Button();
            this.cmdTreePropertyLevel = new System.Windows.Forms.Button();
            this.cmdTreeSubCol = new System.Windows.Forms.Button();
            this.cmdTreeAddSubLevel = new System.Windows.Forms.Button();
            this.cmdTreeDefault = new System.Windows.Forms.Button();
            this.cmdTreeRoot = new System.Windows.Forms.Button();
            this.treeView = new System.Windows.Forms.TreeView();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblTemplateName = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpDocushare.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLoadDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMaxVersions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbExpiration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridFields)).BeginInit();
            this.grpHierarchy.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpDocushare
            // 
            this.grpDocushare.Controls.Add(this.cmbLoadDelay);
            this.grpDocushare.Controls.Add(this.label20);
            this.grpDocushare.Controls.Add(this.label7);
            this.grpDocushare.Controls.Add(this.txtDomain);
            this.grpDocushare.Controls.Add(this.chkRenameFiles);
            this.grpDocushare.Controls.Add(this.chkShowReport);
            this.grpDocushare.Controls.Add(this.chkLoadType);
            this.grpDocushare.Controls.Add(this.cmbFileExt);
            this.grpDocushare.Controls.Add(this.label5);
            this.grpDocushare.Controls.Add(this.chkCreateHierarchy);
            this.grpDocushare.Controls.Add(this.cmbMaxVersions);
            this.grpDocushare.Controls.Add(this.label2);
            this.grpDocushare.Controls.Add(this.chkVersions);
            this.grpDocushare.Controls.Add(this.cmdDefaultPath);
            this.grpDocushare.Controls.Add(this.txtDefaultPath);
            this.grpDocushare.Controls.Add(this.label1);
            this.grpDocushare.Controls.Add(this.cmbExpiration);
            this.grpDocushare.Controls.Add(this.label15);
            this.grpDocushare.Controls.Add(this.txtProxy);
            this.grpDocushare.Controls.Add(this.cmdCheckLogin);
            this.grpDocushare.Controls.Add(this.cmbTimeout);
            this.grpDocushare.Controls.Add(this.label13);
            this.grpDocushare.Controls.Add(this.cmdLoaderPath);
            this.grpDocushare.Controls.Add(this.txtLoaderPath);
            this.grpDocushare.Controls.Add(this.label11);
            this.grpDocushare.Controls.Add(this.label6);
            this.grpDocushare.Controls.Add(this.txtPassword);
            this.grpDocushare.Controls.Add(this.txtLogin);
            this.grpDocushare.Controls.Add(this.label12);
            this.grpDocushare.Controls.Add(this.label10);
            this.grpDocushare.Controls.Add(this.label8);
            this.grpDocushare.Controls.Add(this.txtServer);
            this.grpDocushare.Controls.Add(this.label4);
            this.grpDocushare.Location = new System.Drawing.Point(8, 60);
            this.grpDocushare.Name = "grpDocushare";
            this.grpDocushare.Size = new System.Drawing.Size(428, 320);
            this.grpDocushare.TabIndex = 9;
            this.grpDocushare.TabStop = false;
            this.grpDocushare.Text = "Docushare Server Configuration";
            this.grpDocushare.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // cmbLoadDelay
            // 
            this.cmbLoadDelay.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.cmbLoadDelay.Location = new System.Drawing.Point(340, 100);
            this.cmbLoadDelay.Maximum = new decimal(new int[] {
            60000,
            0,
            0,
            0});
            this.cmbLoadDelay.Name = "cmbLoadDelay";
            this.cmbLoadDelay.Size = new System.Drawing.Size(80, 20);
            this.cmbLoadDelay.TabIndex = 57;
            this.cmbLoadDelay.ValueChanged += new System.EventHandler(this.cmbLoadDelay_ValueChanged);
            // 
            // label20
            // 
            this.label20.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label20.Location = new System.Drawing.Point(248, 104);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(96, 16);
            this.label20.TabIndex = 56;
            this.label20.Text = "Load Delay (ms):";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 104);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(52, 16);
            this.label7.TabIndex = 55;
            this.label7.Text = "Domain:";
            // 
            // txtDomain
            // 
            this.txtDomain.Location = new System.Drawing.Point(64, 100);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Size = new System.Drawing.Size(164, 20);
            this.txtDomain.TabIndex = 3;
            this.txtDomain.Text = "";
            this.txtDomain.TextChanged += new System.EventHandler(this.txtDomain_TextChanged);
            // 
            // chkRenameFiles
            // 
            this.chkRenameFiles.Checked = true;
            this.chkRenameFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRenameFiles.Location = new System.Drawing.Point(256, 296);
            this.chkRenameFiles.Name = "chkRenameFiles";
            this.chkRenameFiles.Size = new System.Drawing.Size(140, 16);
            this.chkRenameFiles.TabIndex = 19;
            this.chkRenameFiles.Text = "Rename Files on Load?";
            // 
            // chkShowReport
            // 
            this.chkShowReport.Checked = true;
            this.chkShowReport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowReport.Location = new System.Drawing.Point(136, 296);
            this.chkShowReport.Name = "chkShowReport";
            this.chkShowReport.Size = new System.Drawing.Size(100, 16);
            this.chkShowReport.TabIndex = 18;
            this.chkShowReport.Text = "Show Report";
            // 
            // chkLoadType
            // 
            this.chkLoadType.Enabled = false;
            this.chkLoadType.Location = new System.Drawing.Point(8, 296);
            this.chkLoadType.Name = "chkLoadType";
            this.chkLoadType.Size = new System.Drawing.Size(104, 16);
            this.chkLoadType.TabIndex = 17;
            this.chkLoadType.Text = "One Load File";
            this.chkLoadType.CheckedChanged += new System.EventHandler(this.cmbLoadType_CheckedChanged);
            // 
            // cmbFileExt
            // 
            this.cmbFileExt.DisplayMember = "TIF";
            this.cmbFileExt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFileExt.Items.AddRange(new object[] {
            "BMP",
            "GIF",
            "JPG",
            "PNG",
            "TIF",
            "PDF"});
            this.cmbFileExt.Location = new System.Drawing.Point(336, 244);
            this.cmbFileExt.Name = "cmbFileExt";
            this.cmbFileExt.Size = new System.Drawing.Size(84, 21);
            this.cmbFileExt.TabIndex = 13;
            this.cmbFileExt.ValueMember = "TIF";
            this.cmbFileExt.SelectedIndexChanged += new System.EventHandler(this.cmbFileExt_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(336, 228);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(84, 16);
            this.label5.TabIndex = 51;
            this.label5.Text = "Default File Ext";
            // 
            // chkCreateHierarchy
            // 
            this.chkCreateHierarchy.Checked = true;
            this.chkCreateHierarchy.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCreateHierarchy.Location = new System.Drawing.Point(8, 276);
            this.chkCreateHierarchy.Name = "chkCreateHierarchy";
            this.chkCreateHierarchy.Size = new System.Drawing.Size(116, 16);
            this.chkCreateHierarchy.TabIndex = 14;
            this.chkCreateHierarchy.Text = "Create Hierarchy?";
            this.chkCreateHierarchy.CheckedChanged += new System.EventHandler(this.chkCreateHierarchy_CheckedChanged);
            // 
            // cmbMaxVersions
            // 
            this.cmbMaxVersions.Location = new System.Drawing.Point(328, 272);
            this.cmbMaxVersions.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.cmbMaxVersions.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.cmbMaxVersions.Name = "cmbMaxVersions";
            this.cmbMaxVersions.Size = new System.Drawing.Size(40, 20);
            this.cmbMaxVersions.TabIndex = 16;
            this.cmbMaxVersions.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.cmbMaxVersions.ValueChanged += new System.EventHandler(this.cmbMaxVersions_ValueChanged);
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label2.Location = new System.Drawing.Point(252, 276);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 16);
            this.label2.TabIndex = 15;
            this.label2.Text = "Max Versions:";
            // 
            // chkVersions
            // 
            this.chkVersions.Location = new System.Drawing.Point(136, 276);
            this.chkVersions.Name = "chkVersions";
            this.chkVersions.Size = new System.Drawing.Size(104, 16);
            this.chkVersions.TabIndex = 15;
            this.chkVersions.Text = "Allow Versions?";
            this.chkVersions.CheckedChanged += new System.EventHandler(this.chkVersions_CheckedChanged);
            // 
            // cmdDefaultPath
            // 
            this.cmdDefaultPath.Image = ((System.Drawing.Image)(resources.GetObject("cmdDefaultPath.Image")));
            this.cmdDefaultPath.Location = new System.Drawing.Point(396, 180);
            this.cmdDefaultPath.Name = "cmdDefaultPath";
            this.cmdDefaultPath.Size = new System.Drawing.Size(24, 20);
            this.cmdDefaultPath.TabIndex = 7;
            this.cmdDefaultPath.Click += new System.EventHandler(this.cmdDefaultPath_Click);
            // 
            // txtDefaultPath
            // 
            this.txtDefaultPath.Enabled = false;
            this.txtDefaultPath.Location = new System.Drawing.Point(8, 180);
            this.txtDefaultPath.Name = "txtDefaultPath";
            this.txtDefaultPath.Size = new System.Drawing.Size(380, 20);
            this.txtDefaultPath.TabIndex = 6;
            this.txtDefaultPath.Text = "";
            this.txtDefaultPath.TextChanged += new System.EventHandler(this.txtDefaultPath_TextChanged);
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(8, 164);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(108, 16);
            this.label1.TabIndex = 44;
            this.label1.Text = "Default Image Path:";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // cmbExpiration
            // 
            this.cmbExpiration.Location = new System.Drawing.Point(8, 244);
            this.cmbExpiration.Name = "cmbExpiration";
            this.cmbExpiration.Size = new System.Drawing.Size(52, 20);
            this.cmbExpiration.TabIndex = 10;
            this.cmbExpiration.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.cmbExpiration.ValueChanged += new System.EventHandler(this.cmbExpiration_ValueChanged);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(8, 60);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(80, 16);
            this.label15.TabIndex = 42;
            this.label15.Text = "Proxy Server:";
            // 
            // txtProxy
            // 
            this.txtProxy.Location = new System.Drawing.Point(8, 76);
            this.txtProxy.Name = "txtProxy";
            this.txtProxy.Size = new System.Drawing.Size(412, 20);
            this.txtProxy.TabIndex = 2;
            this.txtProxy.Text = "";
            this.txtProxy.TextChanged += new System.EventHandler(this.txtProxy_TextChanged);
            // 
            // cmdCheckLogin
            // 
            this.cmdCheckLogin.Image = ((System.Drawing.Image)(resources.GetObject("cmdCheckLogin.Image")));
            this.cmdCheckLogin.Location = new System.Drawing.Point(224, 240);
            this.cmdCheckLogin.Name = "cmdCheckLogin";
            this.cmdCheckLogin.Size = new System.Drawing.Size(100, 24);
            this.cmdCheckLogin.TabIndex = 12;
            this.cmdCheckLogin.Click += new System.EventHandler(this.cmdCheckLogin_Click);
            // 
            // cmbTimeout
            // 
            this.cmbTimeout.Increment = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.cmbTimeout.Location = new System.Drawing.Point(132, 244);
            this.cmbTimeout.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.cmbTimeout.Minimum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.cmbTimeout.Name = "cmbTimeout";
            this.cmbTimeout.Size = new System.Drawing.Size(68, 20);
            this.cmbTimeout.TabIndex = 11;
            this.cmbTimeout.Value = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.cmbTimeout.ValueChanged += new System.EventHandler(this.cmbTimeout_ValueChanged);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(132, 228);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(104, 16);
            this.label13.TabIndex = 37;
            this.label13.Text = "Login Timeout (ms)";
            // 
            // cmdLoaderPath
            // 
            this.cmdLoaderPath.Image = ((System.Drawing.Image)(resources.GetObject("cmdLoaderPath.Image")));
            this.cmdLoaderPath.Location = new System.Drawing.Point(396, 140);
            this.cmdLoaderPath.Name = "cmdLoaderPath";
            this.cmdLoaderPath.Size = new System.Drawing.Size(24, 20);
            this.cmdLoaderPath.TabIndex = 5;
            this.cmdLoaderPath.Click += new System.EventHandler(this.cmdLoaderPath_Click);
            // 
            // txtLoaderPath
            // 
            this.txtLoaderPath.Enabled = false;
            this.txtLoaderPath.Location = new System.Drawing.Point(8, 140);
            this.txtLoaderPath.Name = "txtLoaderPath";
            this.txtLoaderPath.Size = new System.Drawing.Size(384, 20);
            this.txtLoaderPath.TabIndex = 4;
            this.txtLoaderPath.Text = "";
            this.txtLoaderPath.TextChanged += new System.EventHandler(this.txtLoaderPath_TextChanged);
            // 
            // label11
            // 
            this.label11.ForeColor = System.Drawing.Color.Red;
            this.label11.Location = new System.Drawing.Point(8, 124);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(84, 16);
            this.label11.TabIndex = 33;
            this.label11.Text = "DsAxess Path:";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(64, 244);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 28);
            this.label6.TabIndex = 29;
            this.label6.Text = "0 = no expiration";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(288, 204);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.TabIndex = 9;
            this.txtPassword.Text = "";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // txtLogin
            // 
            this.txtLogin.Location = new System.Drawing.Point(80, 204);
            this.txtLogin.Name = "txtLogin";
            this.txtLogin.Size = new System.Drawing.Size(132, 20);
            this.txtLogin.TabIndex = 8;
            this.txtLogin.Text = "";
            this.txtLogin.TextChanged += new System.EventHandler(this.txtLogin_TextChanged);
            // 
            // label12
            // 
            this.label12.ForeColor = System.Drawing.Color.Red;
            this.label12.Location = new System.Drawing.Point(224, 204);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(64, 16);
            this.label12.TabIndex = 11;
            this.label12.Text = "Password:";
            // 
            // label10
            // 
            this.label10.ForeColor = System.Drawing.Color.Red;
            this.label10.Location = new System.Drawing.Point(8, 204);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(68, 16);
            this.label10.TabIndex = 9;
            this.label10.Text = "User Name:";
            // 
            // label8
            // 
            this.label8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label8.Location = new System.Drawing.Point(8, 228);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 16);
            this.label8.TabIndex = 7;
            this.label8.Text = "Expiration (years):";
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(8, 36);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(412, 20);
            this.txtServer.TabIndex = 1;
            this.txtServer.Text = "";
            this.txtServer.TextChanged += new System.EventHandler(this.txtServer_TextChanged);
            // 
            // label4
            // 
            this.label4.ForeColor = System.Drawing.Color.Red;
            this.label4.Location = new System.Drawing.Point(8, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 16);
            this.label4.TabIndex = 2;
            this.label4.Text = "Target Server:";
            // 
            // gridFields
            // 
            this.gridFields.AllowSorting = false;
            this.gridFields.DataMember = "";
            this.gridFields.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.gridFields.Location = new System.Drawing.Point(12, 408);
            this.gridFields.Name = "gridFields";
            this.gridFields.RowHeaderWidth = 30;
            this.gridFields.Size = new System.Drawing.Size(756, 192);
            this.gridFields.TabIndex = 29;
            this.gridFields.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridFields_MouseDown);
            this.gridFields.Click += new System.EventHandler(this.gridFields_Click);
            this.gridFields.Navigate += new System.Windows.Forms.NavigateEventHandler(this.gridFields_Navigate);
            this.gridFields.CurrentCellChanged += new System.EventHandler(this.gridFields_CurrentCellChanged);
            this.gridFields.Leave += new System.EventHandler(this.gridFields_Leave);
            this.gridFields.Enter += new System.EventHandler(this.gridFields_Enter);
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(12, 388);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(144, 16);
            this.label3.TabIndex = 7;
            this.label3.Text = "Template Properties";
            // 
            // cmdResizeCols
            // 
            this.cmdResizeCols.Image = ((System.Drawing.Image)(resources.GetObject("cmdResizeCols.Image")));
            this.cmdResizeCols.Location = new System.Drawing.Point(664, 384);
            this.cmdResizeCols.Name = "cmdResizeCols";
            this.cmdResizeCols.Size = new System.Drawing.Size(104, 20);
            this.cmdResizeCols.TabIndex = 30;
            this.cmdResizeCols.Click += new System.EventHandler(this.cmdResizeCols_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 605);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(778, 22);
            this.statusBar1.TabIndex = 18;
            // 
            // grpHierarchy
            // 
            this.grpHierarchy.Controls.Add(this.cmdDownNode);
            this.grpHierarchy.Controls.Add(this.cmdUpNode);
            this.grpHierarchy.Controls.Add(this.cmdTreeClear);
            this.grpHierarchy.Controls.Add(this.cmdTreeEditNode);
            this.grpHierarchy.Controls.Add(this.cmdTreeDeleteNode);
            this.grpHierarchy.Controls.Add(this.cmdTreeMapFile);
            this.grpHierarchy.Controls.Add(this.cmdTreePropertyLevel);
            this.grpHierarchy.Controls.Add(this.cmdTreeSubCol);
            this.grpHierarchy.Controls.Add(this.cmdTreeAddSubLevel);
            this.grpHierarchy.Controls.Add(this.cmdTreeDefault);
            this.grpHierarchy.Controls.Add(this.cmdTreeRoot);
            this.grpHierarchy.Controls.Add(this.treeView);
            this.grpHierarchy.ForeColor = System.Drawing.Color.Red;
            this.grpHierarchy.Location = new System.Drawing.Point(444, 4);
            this.grpHierarchy.Name = "grpHierarchy";
            this.grpHierarchy.Size = new System.Drawing.Size(324, 376);
            this.grpHierarchy.TabIndex = 19;
            this.grpHierarchy.TabStop = false;
            this.grpHierarchy.Text = "Hierarchy Mapping";
            // 
            // cmdDownNode
            // 
            this.cmdDownNode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDownNode.Image = ((System.Drawing.Image)(resources.GetObject("cmdDownNode.Image")));
            this.cmdDownNode.Location = new System.Drawing.Point(284, 100);
            this.cmdDownNode.Name = "cmdDownNode";
            this.cmdDownNode.Size = new System.Drawing.Size(32, 38);
            this.cmdDownNode.TabIndex = 27;
            this.cmdDownNode.Click += new System.EventHandler(this.cmdDownNode_Click);
            // 
            // cmdUpNode
            // 
            this.cmdUpNode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdUpNode.Image = ((System.Drawing.Image)(resources.GetObject("cmdUpNode.Image")));
            this.cmdUpNode.Location = new System.Drawing.Point(284, 48);
            this.cmdUpNode.Name = "cmdUpNode";
            this.cmdUpNode.Size = new System.Drawing.Size(32, 38);
            this.cmdUpNode.TabIndex = 26;
            this.cmdUpNode.Click += new System.EventHandler(this.cmdUpNode_Click);
            // 
            // cmdTreeClear
            // 
            this.cmdTreeClear.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdTreeClear.Image = ((System.Drawing.Image)(resources.GetObject("cmdTreeClear.Image")));
            this.cmdTreeClear.Location = new System.Drawing.Point(188, 312);
            this.cmdTreeClear.Name = "cmdTreeClear";
            this.cmdTreeClear.Size = new System.Drawing.Size(72, 44);
            this.cmdTreeClear.TabIndex = 28;
            this.cmdTreeClear.Click += new System.EventHandler(this.cmdTreeClear_Click);
            // 
            // cmdTreeEditNode
            // 
            this.cmdTreeEditNode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdTreeEditNode.Image = ((System.Drawing.Image)(resources.GetObject("cmdTreeEditNode.Image")));
            this.cmdTreeEditNode.Location = new System.Drawing.Point(188, 216);
            this.cmdTreeEditNode.Name = "cmdTreeEditNode";
            this.cmdTreeEditNode.Size = new System.Drawing.Size(72, 44);
            this.cmdTreeEditNode.TabIndex = 26;
            this.cmdTreeEditNode.Click += new System.EventHandler(this.cmdTreeEditNode_Click);
            // 
            // cmdTreeDeleteNode
            // 
            this.cmdTreeDeleteNode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdTreeDeleteNode.Image = ((System.Drawing.Image)(resources.GetObject("cmdTreeDeleteNode.Image")));
            this.cmdTreeDeleteNode.Location = new System.Drawing.Point(188, 264);
            this.cmdTreeDeleteNode.Name = "cmdTreeDeleteNode";
            this.cmdTreeDeleteNode.Size = new System.Drawing.Size(72, 44);
            this.cmdTreeDeleteNode.TabIndex = 27;
            this.cmdTreeDeleteNode.Click += new System.EventHandler(this.cmdTreeDeleteNode_Click);
            // 
            // cmdTreeMapFile
            // 
            this.cmdTreeMapFile.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdTreeMapFile.Image = ((System.Drawing.Image)(resources.GetObject("cmdTreeMapFile.Image")));
            this.cmdTreeMapFile.Location = new System.Drawing.Point(28, 336);
            this.cmdTreeMapFile.Name = "cmdTreeMapFile";
            this.cmdTreeMapFile.Size = new System.Drawing.Size(146, 22);
            this.cmdTreeMapFile.TabIndex = 25;
            this.cmdTreeMapFile.Click += new System.EventHandler(this.cmdTreeMapFile_Click);
            // 
            // cmdTreePropertyLevel
            // 
            this.cmdTreePropertyLevel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdTreePropertyLevel.Image = ((System.Drawing.Image)(resources.GetObject("cmdTreePropertyLevel.Image")));
            this.cmdTreePropertyLevel.Location = new System.Drawing.Point(28, 312);
            this.cmdTreePropertyLevel.Name = "cmdTreePropertyLevel";
            this.cmdTreePropertyLevel.Size = new System.Drawing.Size(146, 22);
            this.cmdTreePropertyLevel.TabIndex = 24;
            this.cmdTreePropertyLevel.Click += new System.EventHandler(this.cmdTreePropertyLevel_Click);
            // 
            // cmdTreeSubCol
            // 
            this.cmdTreeSubCol.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdTreeSubCol.Image = ((System.Drawing.Image)(resources.GetObject("cmdTreeSubCol.Image")));
            this.cmdTreeSubCol.Location = new System.Drawing.Point(28, 288);
            this.cmdTreeSubCol.Name = "cmdTreeSubCol";
            this.cmdTreeSubCol.Size = new System.Drawing.Size(146, 22);
            this.cmdTreeSubCol.TabIndex = 23;
            this.cmdTreeSubCol.Click += new System.EventHandler(this.cmdTreeSubCol_Click);
            // 
            // cmdTreeAddSubLevel
            // 
            this.cmdTreeAddSubLevel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdTreeAddSubLevel.Image = ((System.Drawing.Image)(resources.GetObject("cmdTreeAddSubLevel.Image")));
            this.cmdTreeAddSubLevel.Location = new System.Drawing.Point(28, 264);
            this.cmdTreeAddSubLevel.Name = "cmdTreeAddSubLevel";
            this.cmdTreeAddSubLevel.Size = new System.Drawing.Size(146, 22);
            this.cmdTreeAddSubLevel.TabIndex = 22;
            this.cmdTreeAddSubLevel.Click += new System.EventHandler(this.cmdTreeAddSubLevel_Click);
            // 
            // cmdTreeDefault
            // 
            this.cmdTreeDefault.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdTreeDefault.Image = ((System.Drawing.Image)(resources.GetObject("cmdTreeDefault.Image")));
            this.cmdTreeDefault.Location = new System.Drawing.Point(28, 240);
            this.cmdTreeDefault.Name = "cmdTreeDefault";
            this.cmdTreeDefault.Size = new System.Drawing.Size(146, 22);
            this.cmdTreeDefault.TabIndex = 21;
            this.cmdTreeDefault.Click += new System.EventHandler(this.cmdTreeDefault_Click);
            // 
            // cmdTreeRoot
            // 
            this.cmdTreeRoot.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdTreeRoot.Image = ((System.Drawing.Image)(resources.GetObject("cmdTreeRoot.Image")));
            this.cmdTreeRoot.Location = new System.Drawing.Point(28, 216);
            this.cmdTreeRoot.Name = "cmdTreeRoot";
            this.cmdTreeRoot.Size = new System.Drawing.Size(146, 22);
            this.cmdTreeRoot.TabIndex = 20;
            this.cmdTreeRoot.Click += new System.EventHandler(this.cmdTreeRoot_Click);
            // 
            // treeView
            // 
            this.treeView.FullRowSelect = true;
            this.treeView.HideSelection = false;
            this.treeView.ImageIndex = -1;
            this.treeView.Location = new System.Drawing.Point(8, 20);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = -1;
            this.treeView.ShowPlusMinus = false;
            this.treeView.ShowRootLines = false;
            this.treeView.Size = new System.Drawing.Size(272, 184);
            this.treeView.TabIndex = 16;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
            this.treeView.ParentChanged += new System.EventHandler(this.treeView_ParentChanged);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem2,
            this.menuItem3,
            this.menuItem4,
            this.menuItem5,
            this.menuItem6,
            this.menuItem7,
            this.menuItem8});
            this.menuItem1.Text = "&Template";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 0;
            this.menuItem2.Text = "&New...";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            this.menuItem2.Select += new System.EventHandler(this.menuItem2_Select);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.Text = "&Open...";
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 2;
            this.menuItem4.Text = "-";
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 3;
            this.menuItem5.Text = "&Save";
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 4;
            this.menuItem6.Text = "Save As...";
            this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 5;
            this.menuItem7.Text = "-";
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 6;
            this.menuItem8.Text = "&Close";
            this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblTemplateName);
            this.groupBox1.Location = new System.Drawing.Point(8, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(428, 48);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Template Name:";
            // 
            // lblTemplateName
            // 
            this.lblTemplateName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblTemplateName.Location = new System.Drawing.Point(12, 20);
            this.lblTemplateName.Name = "lblTemplateName";
            this.lblTemplateName.Size = new System.Drawing.Size(408, 20);
            this.lblTemplateName.TabIndex = 0;
            // 
            // frmTemplate
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(778, 627);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpHierarchy);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.cmdResizeCols);
            this.Controls.Add(this.grpDocushare);
            this.Controls.Add(this.gridFields);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "frmTemplate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Template Editor";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmTemplate_Closing);
            this.Load += new System.EventHandler(this.frmTemplate_Load);
            this.Activated += new System.EventHandler(this.frmTemplate_Activated);
            this.grpDocushare.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmbLoadDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMaxVersions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbExpiration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridFields)).EndInit();
            this.grpHierarchy.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

		#region Private methods and functions
		//############################################
		// Form load it made visible
		//############################################
		private void frmTemplate_Load(object sender, System.EventArgs e)
		{
			// Panels[0] created here is where ValidateTemplate writes its messages, so validation
			// needs the form to have been loaded first.
			statusBar1.ShowPanels = true;
			System.Windows.Forms.StatusBarPanel panel = new System.Windows.Forms.StatusBarPanel();
			this.statusBar1.Panels.Add(panel);
			// The single panel spans the whole status bar so long validation messages fit.
			this.statusBar1.Panels[0].Width = statusBar1.Width;
			bDirty = false;
		}

		//############################################
		// Initialize the dataset that will hold 
		// the grid information
		// properties 
		//############################################
		private void InitializeDataSet()
		{
			// clear the current values - setting to defaults
			//************
			//Defaults
			//************
			lblTemplateName.Text = "";
			// Resets the server settings to blank; cmbMaxVersions, chkRenameFiles, chkShowReport
			// and cmbLoadDelay are not touched here and keep whatever values they had.
			txtServer.Text = "";
			txtProxy.Text = "";
            txtDomain.Text = "";
			txtLoaderPath.Text = "";
			txtDefaultPath.Text = "";
			txtLogin.Text = "";
			txtPassword.Text = "";
			// 0 means no expiration, as the form's label states; 3000 is the timeout spinner's
			// minimum.
			cmbExpiration.Value = 0;
			cmbTimeout.Value = 3000;
			chkLoadType.Checked = false;
			chkVersions.Checked = false;
			chkCreateHierarchy.Checked = true;
			// Index 5 selects PDF in the list BMP, GIF, JPG, PNG, TIF, PDF.
			cmbFileExt.SelectedIndex = 5;
			// With the tree cleared, EnableTreeButtons enables the root button and also the
			// map-file button, since no <FileName> node exists; the map-file handler returns while
			// nothing is selected.
			treeView.Nodes.Clear();
            EnableTreeButtons();
            // Removes all rows but keeps the tables; in the constructors it runs before any table
            // exists and does nothing.
            dataResult.Clear();
			bDirty = false;
		}

		private void AddItemToFieldSelectors(string val)
		{
		}

		#region Grid Private methods and functions
		//############################################
		// Setup the data grid - add table, bindings,
		// datatype combo box selection 
		//############################################
		private void SetUpDataGrid()
		{
			// Lookup table for the Data Type drop-down; these seven strings are the only values
			// the combo column offers.
			DataTable typeTable = new DataTable("Data Type");
			typeTable.Columns.Add("Data Type",Type.GetType("System.String"));
			DataRow dr = typeTable.NewRow();
			dr["Data Type"] = "String";
			typeTable.Rows.Add(dr);
			dr = typeTable.NewRow();
			dr["Data Type"] = "Integer";
			typeTable.Rows.Add(dr);
			dr = typeTable.NewRow();
			dr["Data Type"] = "Float";
			typeTable.Rows.Add(dr);
			dr = typeTable.NewRow();
			dr["Data Type"] = "Date";
			typeTable.Rows.Add(dr);
			dr = typeTable.NewRow();
			dr["Data Type"] = "Time";
			typeTable.Rows.Add(dr);
			dr = typeTable.NewRow();
			dr["Data Type"] = "DateTime";
			typeTable.Rows.Add(dr);
			dr = typeTable.NewRow();
			dr["Data Type"] = "List";
			typeTable.Rows.Add(dr);

			DataView typeView = new DataView(typeTable);

			DataGridTableStyle tableStyle = new DataGridTableStyle();

			// Adding text column for the property
			DataGridTextBoxColumn boundCol = new DataGridTextBoxColumn();
			boundCol.HeaderText = "Docushare Property";
			boundCol.MappingName = "Docushare Property";
			boundCol.Width = 200;
			tableStyle.GridColumnStyles.Add(boundCol);

			// Adding text column for its label
			DataGridTextBoxColumn textCol = new DataGridTextBoxColumn();
			textCol.HeaderText = "Property Label";
			textCol.MappingName = "Property Label";
			textCol.Width = 200;
			tableStyle.GridColumnStyles.Add(textCol);

			// Adding combo box column
			DataGridComboBoxColumn comboCol = new DataGridComboBoxColumn(ComboBoxStyle.DropDownList);
			comboCol.HeaderText = "Data Type";
			comboCol.MappingName = "Data Type";
			comboCol.Width = 200;
			comboCol.cbValues.DataSource = typeView;
			comboCol.cbValues.DisplayMember = "Data Type";
			comboCol.cbValues.ValueMember = "Data Type";

			// Row height follows the combo box so the drop-down fits inside a grid row.
			tableStyle.PreferredRowHeight = comboCol.cbValues.Height;
			tableStyle.GridColumnStyles.Add(comboCol);

			// Adding CheckBox column for Required
			DataGridBoolColumn requiredCol = new DataGridBoolColumn();
			requiredCol.HeaderText = "Required";
			requiredCol.MappingName = "Required";
			requiredCol.Width = 200;
			tableStyle.GridColumnStyles.Add(requiredCol);

			// Adding CheckBox column for Include
			DataGridBoolColumn includeCol = new DataGridBoolColumn();
			includeCol.HeaderText = "Include";
			includeCol.MappingName = "Include";
			includeCol.Width = 200;
			tableStyle.GridColumnStyles.Add(includeCol);

			// Adding CheckBox column for Display
			DataGridBoolColumn displayCol = new DataGridBoolColumn();
			displayCol.HeaderText = "Display";
			displayCol.MappingName = "Display";
			displayCol.Width = 200;
			tableStyle.GridColumnStyles.Add(displayCol);

			// Adding CheckBox column for Expression
			DataGridBoolColumn expressionCol = new DataGridBoolColumn();
			expressionCol.HeaderText = "Expression";
			expressionCol.MappingName = "Expression";
			expressionCol.Width = 200;
			tableStyle.GridColumnStyles.Add(expressionCol);

			// Adding read-only text column for the expression value
			DataGridTextBoxColumn exprVal = new DataGridTextBoxColumn();
			exprVal.HeaderText = "Expression Value";
			exprVal.MappingName = "Expression Value";
			exprVal.Width = 200;
			exprVal.ReadOnly = true;
			tableStyle.GridColumnStyles.Add(exprVal);

			// Must equal the DataTable name for the grid to apply these column styles instead of
			// default ones.
			tableStyle.MappingName = this.TableName;

			// Mono's check box columns start as if row 0 were being edited, and draw it unticked.
			FieldInfo editingRow = typeof(DataGridBoolColumn).GetField("editing_row", BindingFlags.NonPublic | BindingFlags.Instance);
			// When the private field is absent, editingRow is null and the loop changes nothing.
			foreach (DataGridColumnStyle style in tableStyle.GridColumnStyles)
			{
				if (editingRow != null && style is DataGridBoolColumn)
				{
					editingRow.SetValue(style, -1);
				}
			}

			//Initialize the dataset
			this.dataResult.Tables.Clear();
			// Column order defines the indexes used everywhere else: 0 property name, 1 label, 2
			// data type, 3 Required, 4 Include, 5 Display, 6 Expression, 7 Expression Value; each
			// MappingName in the table style must match these column names.
			this.dataResult.Tables.Add(this.TableName);
			this.dataResult.Tables[this.TableName].Columns.Add(new DataColumn("Docushare Property", System.Type.GetType("System.String")));
			this.dataResult.Tables[this.TableName].Columns[0].DefaultValue = "";
			this.dataResult.Tables[this.TableName].Columns.Add(new DataColumn("Property Label", System.Type.GetType("System.String")));
			this.dataResult.Tables[this.TableName].Columns[1].DefaultValue = "";
			this.dataResult.Tables[this.TableName].Columns.Add(new DataColumn("Data Type", System.Type.GetType("System.String")));
			// New rows default to type String and unticked flags, so a row typed in by the user
			// starts with all four booleans false.
			this.dataResult.Tables[this.TableName].Columns[2].DefaultValue = "String";
			this.dataResult.Tables[this.TableName].Columns.Add(new DataColumn("Required", System.Type.GetType("System.Boolean")));
			this.dataResult.Tables[this.TableName].Columns[3].DefaultValue = false;
			this.dataResult.Tables[this.TableName].Columns.Add(new DataColumn("Include", System.Type.GetType("System.Boolean")));
			this.dataResult.Tables[this.TableName].Columns[4].DefaultValue = false;
			this.dataResult.Tables[this.TableName].Columns.Add(new DataColumn("Display", System.Type.GetType("System.Boolean")));
			this.dataResult.Tables[this.TableName].Columns[5].DefaultValue = false;
			this.dataResult.Tables[this.TableName].Columns.Add(new DataColumn("Expression", System.Type.GetType("System.Boolean")));
			this.dataResult.Tables[this.TableName].Columns[6].DefaultValue = false;
			this.dataResult.Tables[this.TableName].Columns.Add(new DataColumn("Expression Value", System.Type.GetType("System.String")));
			this.dataResult.Tables[this.TableName].Columns[7].DefaultValue = "";
			// Read-only at the table level so the user cannot type expressions;
			// gridFields_CurrentCellChanged lifts this only while writing a dialog's result.
			this.dataResult.Tables[this.TableName].Columns[7].ReadOnly = true;

			this.gridFields.TableStyles.Clear();
			this.gridFields.TableStyles.Add(tableStyle);
			// Bound to the whole DataSet here; LoadInitialDataSet rebinds to the table, which
			// getDataTable and every loop that casts DataSource to DataTable rely on.
			this.gridFields.DataSource = this.dataResult;
			// These table events feed the dirty flag and the delete confirmation; they are
			// attached to the table, so they survive dataResult.Clear.
			this.dataResult.Tables[this.TableName].ColumnChanged += new DataColumnChangeEventHandler(frmTemplate_ColumnChanged);
			this.dataResult.Tables[this.TableName].RowDeleting += new System.Data.DataRowChangeEventHandler(frmTemplate_RowDeleting);
			this.dataResult.Tables[this.TableName].RowDeleted += new System.Data.DataRowChangeEventHandler(frmTemplate_RowDeleted);
            _currencyManager = (CurrencyManager)(this.BindingContext[gridFields.DataSource, gridFields.DataMember]);
		}

		//############################################
		// Load the initial information in the 
		// dataset from the properties file
		//############################################
		private void LoadInitialDataSet()
		{
			// Bind the grids
			this.gridFields.DataSource = this.dataResult.Tables[TableName];
			// myDV is the view the grid shows; its AllowNew decides whether the grid offers a
			// blank row for new properties.
			this.myDV = ((System.Data.DataTable)this.gridFields.DataSource).DefaultView;
			// Do not allow entries until after the template has been loaded
			this.myDV.AllowNew = false;
			this.ResizeGridColumns(this.gridFields);
		}

		//############################################
		// Load default values into the grids
		//############################################
		private void LoadDefaultDataSet()
		{
			// Populate the datagrids
			string[] sFilName = new string[8];
			string[] sTitle = new string[8];
			string[] sSummary = new string[8];
			string[] sDescription = new string[8];
			string[] sKeywords = new string[8];
			string[] sAuthor = new string[8];

			// Each array follows the column order name, label, type, Required, Include, Display,
			// Expression, Expression Value, and Rows.Add converts the "true"/"false" strings for
			// the Boolean columns. These defaults pass ValidateTemplate's property checks:
			// filename is Required and not an expression, title has Include set, and the label
			// "Load File Name" supplies the required load-file row.
			sFilName[0] = "filename"; sFilName[1] = "Load File Name"; sFilName[2] = "String"; sFilName[3] = "true"; sFilName[4] = "true"; sFilName[5] = "false"; sFilName[6] = "false"; sFilName[7] = "";
			sTitle[0] = "title"; sTitle[1] = "Title"; sTitle[2] = "String"; sTitle[3] = "true"; sTitle[4] = "true"; sTitle[5] = "true"; sTitle[6] = "false"; sTitle[7] = "";
			sSummary[0] = "summary"; sSummary[1] = "Summary"; sSummary[2] = "String"; sSummary[3] = "false"; sSummary[4] = "false"; sSummary[5] = "true"; sSummary[6] = "false"; sSummary[7] = "";
			sDescription[0] = "description"; sDescription[1] = "Description"; sDescription[2] = "String"; sDescription[3] = "false"; sDescription[4] = "false"; sDescription[5] = "true"; sDescription[6] = "false"; sDescription[7] = "";
			sKeywords[0] = "keywords"; sKeywords[1] = "Keywords"; sKeywords[2] = "String"; sKeywords[3] = "false"; sKeywords[4] = "false"; sKeywords[5] = "true"; sKeywords[6] = "false"; sKeywords[7] = "";
			sAuthor[0] = "author"; sAuthor[1] = "Author"; sAuthor[2] = "String"; sAuthor[3] = "false"; sAuthor[4] = "false"; sAuthor[5] = "true"; sAuthor[6] = "false"; sAuthor[7] = "";

			// Make allowable to add rows after default values; set before they are added, as Mono's
			// grid only makes its new row when rows change.
			this.myDV.AllowNew = true;
			dataResult.Tables[TableName].Rows.Add(sFilName);
			dataResult.Tables[TableName].Rows.Add(sTitle);
			dataResult.Tables[TableName].Rows.Add(sSummary);
			dataResult.Tables[TableName].Rows.Add(sDescription);
			dataResult.Tables[TableName].Rows.Add(sKeywords);
			dataResult.Tables[TableName].Rows.Add(sAuthor);

			// Bind the grids
			this.gridFields.DataSource = this.dataResult.Tables[TableName];
			// Refreshing myDV keeps it pointing at the table's DefaultView, the same view
			// LoadInitialDataSet set.
			this.myDV = ((System.Data.DataTable)this.gridFields.DataSource).DefaultView;
			this.ResizeGridColumns(this.gridFields);
		}

		//############################################
		// Return the entire grid dataset
		//############################################
		public DataTable getDataTable () 
		{
			// The cast holds because LoadInitialDataSet, run by both constructors, binds the grid
			// to the DataTable rather than the DataSet.
			return (System.Data.DataTable)this.gridFields.DataSource;
		}

		//############################################
		// Return the datarow of a row with given id
		//############################################
		public DataRow getRow(string id)
		{
			// Linear search by exact, case-sensitive match on column 0; the first matching row
			// wins and null means no match. Grid row i is taken as table row i, which holds while
			// sorting is off and no rows are marked deleted.
			for (int i=0; i<((System.Data.DataTable)this.gridFields.DataSource).Rows.Count;i++)
			{
				if((gridFields[i,0].ToString().Equals(id)))
				{
					return ((System.Data.DataTable)this.gridFields.DataSource).Rows[i];
				}
			}
			return null;
		}

		//############################################
		// Resize the data grid - automatically change
		// width and headerwidth to make all columns
		// visible
		//############################################
		private void ResizeGridColumns (System.Windows.Forms.DataGrid dg) 
		{
			try 
			{
				Type dg_type = dg.GetType();
				// ColAutoResize is a non-public DataGrid method found by reflection; when it
				// exists it sizes each column itself.
				MethodInfo m = dg_type.GetMethod("ColAutoResize",BindingFlags.NonPublic | BindingFlags.Instance);
				int rowCount = dg.BindingContext[dg.DataSource, dg.DataMember].Count;
				// col runs from FirstVisibleColumn while it stays below VisibleColumnCount;
				// columns outside that range keep their width.
				for (int col = dg.FirstVisibleColumn; col < dg.VisibleColumnCount; col++)
				{
					if (m != null)
					{
						m.Invoke(dg,new object[] {col});
						continue;
					}
					// Mono's grid has no ColAutoResize: the column takes its widest header or value.
					DataGridColumnStyle style = dg.TableStyles[0].GridColumnStyles[col];
					int width = TextRenderer.MeasureText(style.HeaderText, dg.HeaderFont).Width;
					for (int row = 0; row < rowCount; row++)
					{
						width = Math.Max(width, TextRenderer.MeasureText(dg[row, col].ToString(), dg.Font).Width);
					}
					// Eight pixels of padding; for example a header measuring 60 and a widest
					// value of 140 give a width of 148.
					style.Width = width + 8;
				}
			}
			catch (Exception ex)
			{
				// Any failure, such as reaching TableStyles[0] on a grid without a table style, is
				// traced and the remaining columns keep their widths.
				Trace.Write("Failed Resizing Columns: " + ex.ToString());
			}
		}

		//############################################
		// Resize grid columns if requested
		//############################################
		private void cmdResizeCols_Click(object sender, System.EventArgs e)
		{
			ResizeGridColumns(this.gridFields);
		}
		#endregion

		//############################################
		// Check the target server for valid login
		//############################################
		private void cmdCheckLogin_Click(object sender, System.EventArgs e)
		{
            #region Data Validation
            // Checks run in this order and stop at the first empty field, so the message always
            // names one missing value.
            if (this.txtServer.Text.ToString().Equals(""))
            {
                System.Windows.Forms.MessageBox.Show(this,"Server string must not be null", System.Windows.Forms.Application.ProductName + " Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }

            if (this.txtLogin.Text.ToString().Equals(""))
            {
                System.Windows.Forms.MessageBox.Show(this,"User name string must not be null", System.Windows.Forms.Application.ProductName + " Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }

            if (this.txtPassword.Text.ToString().Equals(""))
            {
                System.Windows.Forms.MessageBox.Show(this,"Password string must not be null", System.Windows.Forms.Application.ProductName + " Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }

            if (this.txtLoaderPath.Text.ToString().Equals(""))
            {
                System.Windows.Forms.MessageBox.Show(this,"Loader Path must not be null", System.Windows.Forms.Application.ProductName + " Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }

            // Only the existence of the loader file is checked, not what it is.
            if (!System.IO.File.Exists(this.txtLoaderPath.Text.ToString()))
            {
                System.Windows.Forms.MessageBox.Show(this,"Loader Path " + this.txtLoaderPath.Text.ToString() + " does not exist",System.Windows.Forms.Application.ProductName + " Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            #endregion
            // If we got here - all required fields are filled in, now we need to test it
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor; //setup a wait cursor
            // The check's outcome is read from dsp_bLoginValidated straight after construction; no
            // other member of the object is called. The decimal timeout spinner value is converted
            // to an int of milliseconds.
            DocuShareLib.ValidateLogin loginObj = new DocuShareLib.ValidateLogin(this.txtServer.Text.ToString(),
                                                                                this.txtProxy.Text.ToString(),
                                                                                this.txtDomain.Text.ToString(),
                                                                                this.txtLogin.Text.ToString(),
                                                                                this.txtPassword.Text.ToString(),
                                                                                this.txtLoaderPath.Text.ToString(),
                                                                                System.Convert.ToInt32(this.cmbTimeout.Value));

            if (loginObj.dsp_bLoginValidated)
            {
				System.Windows.Forms.MessageBox.Show(this,"Login successful", System.Windows.Forms.Application.ProductName + " Login Validation ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(this,"Login failed. Check server, username, password, domain, loader path", System.Windows.Forms.Application.ProductName + " Login Validation Error",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
			loginObj = null;
			System.Windows.Forms.Cursor.Current = Cursors.Default;  // Restore to the default cursor
		}

		private void groupBox1_Enter(object sender, System.EventArgs e)
		{
		}

		private void button3_Click(object sender, System.EventArgs e)
		{
		}

		private void gridFields_Enter(object sender, System.EventArgs e)
		{
		}

		private void gridFields_Click(object sender, System.EventArgs e)
		{
		}

		private void gridFields_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private bool isRootNode(TreeNode n)
		{
			if (n == null)
				return false;

			// Matches any text containing <Root> after its first character, as in "Customers
			// (c868) <Root>"; a text starting with <Root> does not count.
			if (n.Text.IndexOf("<Root>") > 0 )
			{
				return true;
			}
			return false;
		}

		private bool hasRootNode()
		{
			if (treeView.Nodes.Count == 0)
			{
				return false;
			}

			// Searches only the first top-level node and its subtree; FindNodeByTitle trims the
			// leading space and accepts any node whose text contains <root>, ignoring case.
			TreeNode n = FindNodeByTitle(treeView.Nodes[0], " <Root>", true);

			if (n == null)
				return false;

			return true;
		}

		private bool hasDefaultNode()
		{
			if (treeView.Nodes.Count == 0)
			{
				return false;
			}

			TreeNode n = FindNodeByTitle(treeView.Nodes[0], " <Default>", true);

			if (n == null)
				return false;

			return true;
		}

		private bool hasFileNameNode()
		{
			if (treeView.Nodes.Count == 0)
			{
				return false;
			}

			// There is at most one <FileName> node, because cmdTreeMapFile_Click adds one only
			// when this returns false.
			TreeNode n = FindNodeByTitle(treeView.Nodes[0], "<FileName>", true);

			if (n == null)
				return false;

			return true;
		}

		private void cmdTreeRoot_Click(object sender, System.EventArgs e)
		{
			string sOut = "";
			// Only one root is allowed, and it is always added as a top-level node.
			if (hasRootNode())
			{
				return;
			}

			string strTitle = "";
			string strHandle = "";
			CollectionFrm.Show(ref strTitle,ref strHandle);
			if (strTitle.Equals(""))
			{
				return;
			}
			if (strHandle.Equals(""))
			{
				return;
			}
			// Builds the root text from the dialog's title and handle, e.g. "Customers" and "c868"
			// give "Customers (c868) <Root>"; the parsers in cmdTreeEditNode_Click expect this
			// exact layout.
			sOut = strTitle.Trim() + " (" + strHandle.Trim() + ") <Root>";

			treeView.Nodes.Add(new TreeNode(sOut));
			cmdTreeRoot.Enabled = false;
			bDirty = true;
		}

		private void cmdTreeDeleteNode_Click(object sender, System.EventArgs e)
		{
			if (treeView.SelectedNode == null)
			{
				return;
			}
			// Remove takes the node's whole subtree with it.
			treeView.SelectedNode.Remove();

            // Refreshing the buttons re-enables root or default creation when such a node was just
            // removed.
            EnableTreeButtons();

			bDirty = true;
		}

		private void cmdTreeDefault_Click(object sender, System.EventArgs e)
		{
			string sOut = "";

			// Needs any selected node and no existing <Default>; the new node is always placed
			// under the first top-level node, whatever is selected.
			if ((treeView.SelectedNode == null ||
				hasDefaultNode() == true))
			{
				return;
			}

			string strTitle = "";
			string strHandle = "";
			CollectionFrm.Show(ref strTitle, ref strHandle);
			if (strTitle.Equals(""))
			{
				return;
			}
			if (strHandle.Equals(""))
			{
				return;
			}
			sOut = strTitle.Trim() + " (" + strHandle.Trim() + ") <Default>";
			
			this.AddSubNode(sOut, treeView.Nodes[0]);
			cmdTreeDefault.Enabled = false;
			bDirty = true;
			// Records the handle for pDefaultCol, e.g. "Unmapped (c12) <Default>" yields c12.
			SetDefaultCollectionHandle(sOut);
		}

		private void cmdTreeAddSubLevel_Click(object sender, System.EventArgs e)
		{
			string sOut = "";

			if ((treeView.SelectedNode == null))
			{
				return;
			}
			// A plain collection node carries no marker; its text is the typed name as given.
			InputBox.Show("Create a new node", sTreeCollectionComment, ref sOut);
			if (sOut.Equals(""))
			{
				return;
			}
			this.AddSubNode(sOut, treeView.SelectedNode);
			bDirty = true;
		}

		private void cmdTreeSubCol_Click(object sender, System.EventArgs e)
		{
			if ((treeView.SelectedNode == null))
			{
				return;
			}
			string sOut = "";

			// This InputBox overload receives the current property names from column 0 of the
			// grid.
			InputBox.Show(this.pDocushareProperties, sTreeSubCollectionComment, ref sOut);
			
			if (sOut.Equals(""))
			{
				return;
			}
			// The " <SubCol>" suffix is what cmdTreeEditNode_Click looks for to strip and restore
			// it.
			sOut = sOut.Trim() + " <SubCol>";
			this.AddSubNode(sOut, treeView.SelectedNode);
			bDirty = true;
		}

		private void cmdTreePropertyLevel_Click(object sender, System.EventArgs e)
		{
			if ((treeView.SelectedNode == null))
			{
				return;
			}
			string sOut = "";

			InputBox.Show(this.pDocushareProperties, sTreePropertyNodeComment, ref sOut);
			
			if (sOut.Equals(""))
			{
				return;
			}
			// Property nodes are the name in angle brackets, e.g. author becomes <author>; the
			// editor treats any text starting with < as such a node.
			sOut = "<" + sOut.Trim() + ">";
			this.AddSubNode(sOut, treeView.SelectedNode);
			bDirty = true;
		}

		private void cmdTreeMapFile_Click(object sender, System.EventArgs e)
		{
			if ((treeView.SelectedNode == null))
			{
				return;
			}
			// The whole first subtree is searched, so the <FileName> node can exist only once,
			// wherever it sits.
			if ((!hasFileNameNode()))
			{
				this.AddSubNode("<FileName>", treeView.SelectedNode);
                this.EnableTreeButtons();
                bDirty = true;
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(this,"Mapped file node has already been specified");
			}
		}

		private void AddSubNode(string text, TreeNode parentNode)
		{
			System.Windows.Forms.TreeNode n;
			n = new TreeNode(text);
			parentNode.Nodes.Add(n);
			// The parent stays selected so repeated adds keep going under the same node; callers
			// that need the buttons refreshed call EnableTreeButtons themselves.
			parentNode.ExpandAll();
			treeView.SelectedNode = parentNode;
		}

		//###########################
		// Find node by title
		//###########################
		private TreeNode FindNodeByTitle(TreeNode treeNode, string nodeTitle, bool bIgnoreCase)
		{
			// Depth-first search returning the first node that matches nodeTitle, or null. A node
			// matches when its trimmed text equals the title, equals the title minus its last
			// character, equals the title once its own last character is dropped, or contains the
			// title; e.g. "<filename>" matches "<filename", "<filename>" and "x <filename> y". The
			// starting node is always compared in lower case; bIgnoreCase affects only the child
			// comparisons.
			string strTitleToCompare="";
			string strNodeTitleToFind="";
		
			TreeNode tnRet=null;

			// Compare with the current node
			strTitleToCompare = treeNode.Text.Trim().ToLower();
			strNodeTitleToFind = nodeTitle.Trim().ToLower();

			if (strTitleToCompare.Equals(strNodeTitleToFind))
			{
				return treeNode;
			}
			if (strTitleToCompare.Equals(strNodeTitleToFind.Substring(0,strNodeTitleToFind.Length-1)))
			{
				// No attribute, but title = <test
				return treeNode;
			}
			if (strTitleToCompare.Substring(0,strTitleToCompare.Length-1).Equals(strNodeTitleToFind))
			{
				// No attribute, but title = test>
				return treeNode;
			}
			if (strTitleToCompare.IndexOf(strNodeTitleToFind)>=0)
			{
				// the title could contain attribute (name ="..." value="...")
				return treeNode;
			}
		 
			// Compare with its child nodes
			foreach(TreeNode tn in treeNode.Nodes)
			{
				// For each child, a match ends the loop; otherwise the child's own subtree is
				// searched before the next sibling.
				if (bIgnoreCase) 
				{
					strTitleToCompare = tn.Text.Trim().ToLower();
					strNodeTitleToFind = nodeTitle.Trim().ToLower();

					if (strTitleToCompare.Equals(strNodeTitleToFind))
					{
						tnRet = tn;
						break;
					}
					if (strTitleToCompare.Equals(strNodeTitleToFind.Substring(0,strNodeTitleToFind.Length-1)))
					{
						// No attribute, but title = <test
						tnRet = tn;
						break;
					}
					if (strTitleToCompare.Substring(0,strTitleToCompare.Length-1).Equals(strNodeTitleToFind))
					{
						// No attribute, but title = test>
						tnRet = tn;
						break;
					}
					if (strTitleToCompare.IndexOf(strNodeTitleToFind)>=0)
					{
						// the title could contain attribute (name ="..." value="...")
						tnRet = tn;
						break;
					}

				}
				else
				{
					strTitleToCompare = tn.Text.Trim();
					strNodeTitleToFind = nodeTitle.Trim();

					if (strTitleToCompare.Equals(strNodeTitleToFind))
					{
						tnRet = tn;
						break;
					}
					if (strTitleToCompare.Equals(strNodeTitleToFind.Substring(0,strNodeTitleToFind.Length-1)))
					{
						// No attribute, but title = <test
						tnRet = tn;
						break;
					}
					if (strTitleToCompare.Substring(0,strTitleToCompare.Length-1).Equals(strNodeTitleToFind))
					{
						// No attribute, but title = test>
						tnRet = tn;
						break;
					}
					if (strTitleToCompare.IndexOf(strNodeTitleToFind)>=0)
					{
						// the title could contain attribute (name ="..." value="...")
						tnRet = tn;
						break;
					}
				}


				// The recursive call compares tn itself again, then its children, so the first
				// match in depth-first order is returned.
				tnRet = FindNodeByTitle(tn, nodeTitle, bIgnoreCase);
				if (tnRet!=null) 
				{
					break;
				}
			}
			return tnRet;
		}

		private void cmdTreeEditNode_Click(object sender, System.EventArgs e)
		{
			string sComment = "";
			string sText = "";
			string sPrefix = "";
			string sRemove = "";
			string sTitle = "";
			string sHandle = "";
			bool bPropertyNode = false;

			if ((treeView.SelectedNode == null))
			{
				return;
			}

			//############################
			//Set up comments for Root Node
			//############################
			if ((treeView.SelectedNode.Text.IndexOf("<Root>")>0))
			{
				// Root text is split back into title and handle: for "Customers (c868) <Root>",
				// removing " <Root>" leaves "Customers (c868)", IndexOf(" (c") is 9, the title is
				// "Customers" and Substring(11, 4) gives "c868". Text without " (c" makes IndexOf
				// return -1 and Substring throw.
				sComment = sTreeRootNodeComment;
				sRemove = " <Root>";
				sText = treeView.SelectedNode.Text.Replace(sRemove,"");
				int iStart = sText.IndexOf(" (c");
				sTitle = sText.Substring(0, iStart);
				sHandle = sText.Substring(iStart+2, sText.Length - iStart - 3);
				CollectionFrm.Show(ref sTitle, ref sHandle);
				if (sTitle.Equals(""))
				{
					return;
				}
				if (sHandle.Equals(""))
				{
					return;
				}
				sText = sTitle.Trim() + " (" + sHandle.Trim() + ")" + sRemove;
				treeView.SelectedNode.Text = sText;
				bDirty = true;
				return;
			}

			//############################
			//Set up comments for Default Node
			//return after performing the edit
			//############################
			if ((treeView.SelectedNode.Text.IndexOf("<Default>")>0))
			{
				// The <Default> node uses the same title-and-handle layout and parsing as the
				// root.
				sComment = sTreeRootNodeComment;
				sRemove = " <Default>";
				sText = treeView.SelectedNode.Text.Replace(sRemove,"");
				int iStart = sText.IndexOf(" (c");
				sTitle = sText.Substring(0, iStart);
				sHandle = sText.Substring(iStart+2, sText.Length - iStart - 3);
				CollectionFrm.Show(ref sTitle, ref sHandle);
				if (sTitle.Equals(""))
				{
					return;
				}
				if (sHandle.Equals(""))
				{
					return;
				}
				sText = sTitle.Trim() + " (" + sHandle.Trim() + ")" + sRemove;
				treeView.SelectedNode.Text = sText;
				bDirty = true;
				return;
			}
			
			//##################################
			//Set up comments for Sub Col
			//##################################
			if ((treeView.SelectedNode.Text.IndexOf("<SubCol>")>0))
			{
				// For the remaining kinds, sRemove and sPrefix double as the text re-added after
				// editing: a subcollection gets " <SubCol>" back.
				bPropertyNode = true;
				sComment = sTreeSubCollectionComment;
				sRemove = " <SubCol>";
				sText = treeView.SelectedNode.Text.Replace(sRemove,"");
			}
				else
				{
					// The <FileName> node has fixed text and cannot be edited.
					if ((treeView.SelectedNode.Text.Trim().Equals("<FileName>")))
					{
						return;
					}
					else if ((treeView.SelectedNode.Text.Substring(0,1).Equals("<")))
					{
						bPropertyNode = true;
						sComment = sTreePropertyNodeComment;
						sPrefix = "<";
						sRemove = ">";
						// Drops the first and last characters, so "<author>" is edited as "author"
						// and written back as "<author>" through sPrefix and sRemove.
						sText = treeView.SelectedNode.Text.Substring(1, treeView.SelectedNode.Text.Length -2);
					}
					else
					{
					sComment = sTreeCollectionComment;
					sText = treeView.SelectedNode.Text;
					}
				}
			sTitle = sText;
			if (bPropertyNode)
			{
				InputBox.Show(this.pDocushareProperties, sComment, ref sTitle);
			}
			else
			{
				InputBox.Show("Edit Node Value", sComment, ref sTitle);
			}
			if (sTitle.Equals(""))
			{
				return;
			}
			sTitle = sTitle.Trim();
			// An empty answer returned above leaves the node unchanged; otherwise the trimmed text
			// is wrapped in the prefix and suffix of its node kind.
			sTitle = sPrefix + sTitle + sRemove;
			treeView.SelectedNode.Text = sTitle;
			bDirty = true;
		}

		private void cmdSave_Click(object sender, System.EventArgs e)
		{
			if (!ValidateTemplate())
			{
				System.Windows.Forms.MessageBox.Show(this, "Validation Errors found. Please fix and save.", "Validation Errors!",
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				return;
			}
		}

		//###############################
		// Validate the current template prior to save/save as
		// return true = no validation errors
		// return false = validation errors
		//###############################
		private bool ValidateTemplate()
		{
			// Each check stops at the first failure, writes its reason to status bar panel 0 and
			// returns false; success clears the panel. Order: tree present, server, loader path
			// set and existing, user, password, the default-node rule, then the property rows.
			bool bRequired = false;
			bool bInclude = false;
			bool bDisplay = false;
			bool bExpression = false;
			//Validate before saving
			//At least one Root node defined
			if (this.treeView.Nodes.Count == 0)
			{
				this.statusBar1.Panels[0].Text = "A root note for Hierarchy Mapping must be specified. Required";
				return false;
			}
			//Server text box not empty
			if (this.txtServer.Text.Trim().Equals(""))
			{
				this.statusBar1.Panels[0].Text = "Enter the Target Server URL. Required";
				return false;
			}
			// Default Loader Path not empty
			if (this.txtLoaderPath.Text.Trim().Equals(""))
			{
				this.statusBar1.Panels[0].Text = "Enter DsAxess path. Required";
				return false;
			}
			// Loader file exists
			if (!(System.IO.File.Exists(this.txtLoaderPath.Text.Trim().ToString())))
			{
				this.statusBar1.Panels[0].Text = "DsAxess path does not exist. Please change to valid path";
				return false;
			}
			// login no empty
			if (this.txtLogin.Text.Trim().Equals(""))
			{
				this.statusBar1.Panels[0].Text = "User name not specified. Required";
				return false;
			}
			// password no empty
			if (this.txtPassword.Text.Trim().Equals(""))
			{
				this.statusBar1.Panels[0].Text = "Password not specified. Required";
				return false;
			}
			// Hierarchy Default Collection must be entered
			if (chkCreateHierarchy.Checked == false)
			{
				// With hierarchy creation off a <Default> node is required, and with it on one is
				// forbidden; EnableTreeButtons offers the default button only when hierarchy
				// creation is off.
				if (this.hasDefaultNode() == false)
				{
					this.statusBar1.Panels[0].Text = "Create Hierarchy is turned off and no <Default> node defined.";
					return false;
				}
			}
			else
			{	
				if (this.hasDefaultNode() == true)
				{
					this.statusBar1.Panels[0].Text = "Create Hierarchy is turned on and a <Default> node defined. Remove <Default> Node";
					return false;
				}
			}


			string sRequiredFileName = "";
			string sRequiredTitle = "";
			string sRequiredLoadFile = "";
			string sPropertyName = "";
			// Flags are read as cell text: only "false", in any case, counts as unticked, so an
			// empty cell counts as ticked.
			for (int i=0;i<((System.Data.DataTable)this.gridFields.DataSource).Rows.Count;i++)
			{
				sPropertyName = this.gridFields[i,0].ToString().Trim();
				// check docushare property
				if ((this.gridFields[i,3].ToString().Trim().ToLower().Equals("false")))
				{
					bRequired = false;
				}
				else
				{
					bRequired = true;
				}
				if ((this.gridFields[i,4].ToString().Trim().ToLower().Equals("false")))
				{
					bInclude = false;
				}
				else
				{
					bInclude = true;
				}
				if ((this.gridFields[i,5].ToString().Trim().ToLower().Equals("false")))
				{
					bDisplay = false;
				}
				else
				{
					bDisplay = true;
				}
				if ((this.gridFields[i,6].ToString().Trim().ToLower().Equals("false")))
				{
					bExpression = false;
				}
				else
				{
					bExpression = true;
				}

				// Within each row, Required needs Include, Display or Expression, and Display and
				// Expression exclude each other. An exception inside these checks ends that row's
				// checks and moves on to the next row.
				try
				{
					// The name matches are exact and case-sensitive after trimming; the filename
					// row must have Required (column 3) ticked and must not be an expression.
					if ((this.gridFields[i,0].ToString().Trim().Equals("filename")))
					{
						sRequiredFileName = this.gridFields[i,0].ToString();
						if ((this.gridFields[i,3].ToString().ToLower().Equals("false")))
						{
							this.statusBar1.Panels[0].Text = "filename property is Required";
							return false;
						}
						if ((bExpression == true))
						{
							this.statusBar1.Panels[0].Text = "filename property cannot be renamed and should not be an expression";
							return false;
						}
					}
					else if ((this.gridFields[i,0].ToString().Trim().Equals("title")))
					{
						sRequiredTitle = this.gridFields[i,0].ToString();
						// For the title row the Include cell, column 4, is the one checked.
						if ((this.gridFields[i,4].ToString().ToLower().Equals("false")))
						{
							this.statusBar1.Panels[0].Text = "title property is Required";
							return false;
						}
					}
					// The load-file row is found by label, ignoring case, so any row labelled
					// "Load File Name" satisfies the later check.
					if ((this.gridFields[i,1].ToString().Trim().ToLower().Equals("load file name")))
					{
						sRequiredLoadFile = this.gridFields[i,1].ToString();
					}

					// check data are consistent
					if (bRequired & (!bInclude) & (!bDisplay) & (!bExpression))
					{
						this.statusBar1.Panels[0].Text = sPropertyName + " is invalid. Specify Expression or Display";
						return false;
					}
					if (bDisplay)
					{
						if (bExpression)
						{
							this.statusBar1.Panels[0].Text = sPropertyName + " is invalid. Cannot be both Display and Expression";
							return false;
						}
					}
					// If expression, check that expression is valid...
					if ((this.gridFields[i,6].ToString().ToLower().Equals("true")))
					{
						// Expression rows are checked by frmExpressionBuilder.ValidateExpression
						// on the column 7 text; the builder form is disposed on both outcomes.
						frmExpressionBuilder expForm = new frmExpressionBuilder(this.gridFields[i,0].ToString(),
																				this.gridFields[i,7].ToString(),
																				this.pDocushareProperties);
						if (!expForm.ValidateExpression(this.gridFields[i,7].ToString()))
						{
							this.statusBar1.Panels[0].Text = "Error with ExpressionValue for property: " + this.gridFields[i,0].ToString();
							expForm.Dispose();
							expForm = null;
							return false;
						}
						expForm.Dispose();
						expForm = null;
					}
				}
				catch (Exception ex)
				{
				}
			}
			// These three checks fail when no row named filename, named title, or labelled Load
			// File Name was seen.
			if ((sRequiredFileName.Equals("")))
			{
				this.statusBar1.Panels[0].Text = "Template Properties missing required 'filename' Docushare property. Required";
				return false;
			}
			if ((sRequiredLoadFile.Equals("")))
			{
				this.statusBar1.Panels[0].Text = "Template Properties missing required 'Load File Name' (filename) Docushare property. Required";
				return false;
			}
			if ((sRequiredTitle.Equals("")))
			{
				this.statusBar1.Panels[0].Text = "Template Properties missing required 'title' Docushare property. Required";
				return false;
			}

			//If everything passes - message text
			this.statusBar1.Panels[0].Text = "";
			return true;
		}

		//#######################################
		// Select Loader Path
		//#######################################
		private void cmdLoaderPath_Click(object sender, System.EventArgs e)
		{
			// FileName is cleared first so a cancelled dialog leaves it empty and the text box
			// keeps its old path.
			this.openFileDialog1.InitialDirectory = System.Windows.Forms.Application.StartupPath;
			this.openFileDialog1.Title = "Select path to Xerox DsAxess.exe Loader";
			this.openFileDialog1.FileName = "";
			this.openFileDialog1.DefaultExt = "exe";
			this.openFileDialog1.Filter = "Exe (*.exe)|*.exe";
			this.openFileDialog1.ShowDialog();
			if (!this.openFileDialog1.FileName.Equals(""))
			{
				this.txtLoaderPath.Text = this.openFileDialog1.FileName;
			}
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			if (!ValidateTemplate())
			{
				System.Windows.Forms.MessageBox.Show(this, "Validation Errors encountered. Please fix and resave!", "Validation Errors", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				return;
			}
			// Saves to the path shown in lblTemplateName, overwriting that file; validation must
			// pass first.
			SaveTemplate(this.lblTemplateName.Text.ToString());
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			// With unsaved changes, Yes validates and saves to the current path, aborting the open
			// when validation fails; No discards the changes.
			if (bDirty == true )
			{
				System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("Unsaved template changes detected.", "Save current template", 
					System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation);

				if (result == System.Windows.Forms.DialogResult.Yes )
				{
					if (!ValidateTemplate())
					{
						System.Windows.Forms.MessageBox.Show(this, "Validation Errors encountered. Please fix and resave!", "Validation Errors", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
						return;
					}
					SaveTemplate(this.lblTemplateName.Text.ToString());
				}
			}
			this.openFileDialog1.InitialDirectory = System.Windows.Forms.Application.StartupPath;
			this.openFileDialog1.Title = "Select template to open";
			this.openFileDialog1.FileName = "";
			this.openFileDialog1.DefaultExt = ".xml";
			this.openFileDialog1.Filter = "Template (*.xml)|*.xml";
			this.openFileDialog1.ShowDialog();
			if (!this.openFileDialog1.FileName.Equals(""))
			{
				this.lblTemplateName.Text = this.openFileDialog1.FileName;
			}
			else
			{
				return;
			}
            // Repaints so the new file name shows before the load runs.
            this.Refresh();
			LoadTemplate(this.openFileDialog1.FileName);
		}

		private void LoadTemplate(string tplFile)
		{
			this.Cursor = Cursors.WaitCursor;

			try
			{
				// Clears controls, grid rows and the tree so nothing from the previous template
				// survives, apart from the controls InitializeDataSet does not reset.
				InitializeDataSet();
				// Allowed before the rows are added: Mono's grid only makes its new row when rows change.
				this.myDV.AllowNew = true;
				this.lblTemplateName.Text = tplFile;
				XmlDocument doc = new XmlDocument();
				// A null XmlResolver stops the parser from fetching external DTDs or entities the
				// file refers to.
				doc.XmlResolver = null;
				doc.Load(this.lblTemplateName.Text.ToString());
				// The walk starts at <dsLoader> with no tree parent; the <hierarchy> element
				// creates the first tree node.
				treeWalkXML(doc.DocumentElement, null);
				this.treeView.ExpandAll();
				ResizeGridColumns(this.gridFields);
                EnableTreeButtons();
                // Reached only on success; after a failure the form keeps whatever was loaded
                // before the error and stays dirty from the control changes.
                bDirty = false;
			}
			catch (Exception Ex)
			{
				// Errors such as malformed XML or out-of-range numbers are shown with their
				// message; the wait cursor is restored either way.
				System.Windows.Forms.MessageBox.Show(this, Ex.Message, "LoadTemplate");
			}

			this.Cursor = Cursors.Default;

		}

		//###########################
		// Walk through XML and bind the
		// fields to tree nodes and field objects
		TreeNode treeWalkXML(XmlNode n, TreeNode parentNode)
		{
			// Visits n, then each child in order with the same parentNode, which a <hierarchy> or
			// <node> case replaces for its children. Settings elements go into controls,
			// <property> children gather into fields until <expressionvalue> adds a grid row, and
			// <node>/<title> pairs build the tree. The returned node is the last child's result,
			// and LoadTemplate does not use it.
			TreeNode nextParent = parentNode;
			TreeNode returnNode = parentNode;
			if (n.NodeType == XmlNodeType.Element) 
			{
				string[] stemp;
				string t = n.Name;
				switch (t)
				{
					//Pseudo Root
					case "dsLoader":
                        break;
					// The stored template name is ignored; the label keeps the path the file was
					// opened from.
					case "templatename":
                        break;
					case "docushare":
                        break;

					case "properties":
                        break;

					case "server":
						this.txtServer.Text = n.InnerText.Trim();
						break;

					case "proxy":
						this.txtProxy.Text = n.InnerText.Trim();
						break;

                    case "domain":
                        this.txtDomain.Text = n.InnerText.Trim();
                        break;

					case "dsaxess":
						this.txtLoaderPath.Text = n.InnerText.Trim();
						break;

					case "rootpath":
						this.txtDefaultPath.Text = n.InnerText.Trim();
						break;

					case "user":
						this.txtLogin.Text = n.InnerText.Trim();
						break;

					case "password":
						this.txtPassword.Text = n.InnerText.Trim();
						break;

					case "expiration":
						// Convert.ToInt32 throws on non-numeric text, and a value outside a
						// spinner's range makes the Value setter throw; either ends the load in
						// LoadTemplate's catch. Ranges: expiration 0 to 100 (the spinner's default
						// maximum), timeout 3000 to 10000, max versions 1 to 10, load delay 0 to
						// 60000.
						this.cmbExpiration.Value = System.Convert.ToInt32(n.InnerText.Trim());
						break;

					case "timeout":
						this.cmbTimeout.Value = System.Convert.ToInt32(n.InnerText.Trim());
						break;

					case "createhierarchy":
						// Convert.ToBoolean accepts True or False in any case, the form
						// SaveTemplate writes.
						this.chkCreateHierarchy.Checked = System.Convert.ToBoolean(n.InnerText.Trim());
						break;

					case "useversions":
						this.chkVersions.Checked = System.Convert.ToBoolean(n.InnerText.Trim());
						break;

					case "maxversions":
						this.cmbMaxVersions.Value = System.Convert.ToInt32(n.InnerText.Trim());
						break;

					case "defaultext":
						// On a drop-down-only list this selects the item with that text.
						this.cmbFileExt.Text = n.InnerText.Trim();
						break;

					case "loadtype":
						this.chkLoadType.Checked = System.Convert.ToBoolean(n.InnerText.Trim());
						break;

                    case "renamefiles":
                        this.chkRenameFiles.Checked = System.Convert.ToBoolean(n.InnerText.Trim());
                        break;

					case "showreport":
						this.chkShowReport.Checked = System.Convert.ToBoolean(n.InnerText.Trim());
						break;

					case "loaddelay":
						this.cmbLoadDelay.Value = System.Convert.ToInt32(n.InnerText.Trim());
						break;

					case "hierarchy":
						// Creates the one top-level node with the placeholder text "Docushare
						// Root" and makes it the parent for everything below <hierarchy>.
						returnNode = new TreeNode();
						returnNode.Text = "Docushare Root";
						treeView.Nodes.Add(returnNode);
						parentNode = returnNode;
						break;

					case "nodes":
						returnNode = parentNode;
						break;

					case "node":
						// The first <node> reuses the placeholder instead of adding a node, and
						// its <title> child then renames the placeholder, e.g. to "Customers
						// (c868) <Root>". After that the top text differs, so each later <node>
						// adds a new child under the current parent and becomes the parent of its
						// own children.
						if (treeView.Nodes.Count == 1)
						{
							if (treeView.Nodes[0].Text == "Docushare Root")
							{
								returnNode = parentNode;
								break;
							}
						}
						nextParent = new TreeNode();
						parentNode.Nodes.Add(nextParent);
						parentNode = nextParent;
						break;

					case "title":
                        Console.WriteLine(n.InnerText.Trim());
						// nextParent here is the parentNode passed in, which the enclosing <node>
						// set to its own tree node, so the title names that node.
						nextParent.Text = n.InnerText.Trim();
						if (nextParent.Text.IndexOf("<Default>") > 0)
						{
							// A <Default> text with a ) before the marker already has a handle and
							// sets sDefaultCol from it.
							if (nextParent.Text.IndexOf(") <Default>") > 0)
							{
                                SetDefaultCollectionHandle(nextParent.Text);
							}
							else
							{
								// A <Default> text without a handle gets " (c9999)" inserted
								// before the marker, e.g. "Misc <Default>" becomes "Misc (c9999)
								// <Default>", and the user is told to change it.
								nextParent.Text = nextParent.Text.Replace(" <Default>", " (c9999) <Default>");
								this.SetDefaultCollectionHandle(nextParent.Text);
								this.Refresh();
								System.Windows.Forms.MessageBox.Show(this, "<Default> collection hierarchy reformatted to new format. \nDefault collection set to c9999. Update this collection to the \nyour required Default collection handle","Load Template Warning");
							}
						}
						break;

					case "property":
						// A new <property> clears the fields, so one property's values never carry
						// into the next.
						this.strName = "";
						this.strLabel = "";
						this.strDataType = "";
						this.strRequired = "";
						this.strInclude = "";
						this.strDisplay = "";
						this.strExpression = "";
						this.strExpressionValue = "";
						break;

					case "name":
						this.strName = n.InnerText.Trim();
						break;

					case "label":
						this.strLabel = n.InnerText.Trim();
						break;

					case "datatype":
						this.strDataType = n.InnerText.Trim();
						break;

					case "required":
						this.strRequired = n.InnerText.Trim();
						break;

					case "include":
						this.strInclude = n.InnerText.Trim();
						break;

					case "display":
						this.strDisplay = n.InnerText.Trim();
						break;

					case "expression":
						this.strExpression = n.InnerText.Trim();
						break;

					case "expressionvalue":
						// <expressionvalue> must be the last child of each <property>: it adds the
						// row from whatever fields are set at that moment, and a property without
						// it adds no row.
						this.strExpressionValue = n.InnerText.Trim();
						stemp = new string[8];
						stemp[0] = this.strName;
						stemp[1] = this.strLabel;
						stemp[2] = this.strDataType;
						stemp[3] = this.strRequired;
						stemp[4] = this.strInclude;
						stemp[5] = this.strDisplay;
						stemp[6] = this.strExpression;
						stemp[7] = this.strExpressionValue;
						((System.Data.DataTable)this.gridFields.DataSource).Rows.Add(stemp);
						break;

					default:
						System.Console.WriteLine(n.Name +"="+n.InnerText);
						break;
				}
			}

			// Children are visited after the element itself, so a <node>'s new tree node exists
			// before its <title> and <nodes> children are read.
			if (n.HasChildNodes) 
			{
				foreach (XmlNode c in n) 
				{
					returnNode = treeWalkXML(c, parentNode);
				}

			}
			return returnNode;
        }

		private void SaveTemplate(string fn)
		{
			// An empty path only shows a message; nothing is written.
			if ((fn.Trim().Equals("")))
			{
				System.Windows.Forms.MessageBox.Show(this,"Filename must be specified");
				return;
			}
			// FileMode.Create overwrites an existing file; FileShare.Read lets others read it
			// while it is written.
			FileStream fs = new FileStream(fn, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
			StreamWriter mw = new StreamWriter(fs);

			// Closed whatever happens, so that a failed save leaves no file open.
			try
			{
				// Element names and nesting must match the cases of treeWalkXML, which reads this
				// file back; values are wrapped in CDATA so characters such as < and & are written
				// as they are.
				mw.WriteLine("<?xml version='1.0'?>");
				mw.WriteLine("<dsLoader>");
				mw.WriteLine("  <templatename><![CDATA[" + this.lblTemplateName.Text.ToString() + "]]></templatename>");
				mw.WriteLine("  <docushare>");
				mw.WriteLine("    <server><![CDATA[" + this.txtServer.Text.ToString() + "]]></server>");
				mw.WriteLine("    <proxy><![CDATA[" + this.txtProxy.Text.ToString() + "]]></proxy>");
	            mw.WriteLine("    <domain><![CDATA[" + this.txtDomain.Text.ToString() + "]]></domain>");
				mw.WriteLine("    <dsaxess><![CDATA[" + this.txtLoaderPath.Text.ToString() + "]]></dsaxess>");
				mw.WriteLine("    <rootpath><![CDATA[" + this.txtDefaultPath.Text.ToString() + "]]></rootpath>");
				mw.WriteLine("    <user><![CDATA[" + this.txtLogin.Text.ToString() + "]]></user>");
				mw.WriteLine("    <password><![CDATA[" + this.txtPassword.Text.ToString() + "]]></password>");
				mw.WriteLine("    <expiration><![CDATA[" + this.cmbExpiration.Value.ToString() + "]]></expiration>");
				mw.WriteLine("    <timeout><![CDATA[" + cmbTimeout.Value.ToString() + "]]></timeout>");
				// Booleans are written as True or False and spinner values as decimal text such as
				// 3000, both of which treeWalkXML converts back.
				mw.WriteLine("    <createhierarchy><![CDATA[" + this.chkCreateHierarchy.Checked + "]]></createhierarchy>");
				mw.WriteLine("    <useversions><![CDATA[" + this.chkVersions.Checked + "]]></useversions>");
				mw.WriteLine("    <maxversions><![CDATA[" + this.cmbMaxVersions.Value + "]]></maxversions>");
				mw.WriteLine("    <defaultext><![CDATA[" + this.cmbFileExt.Text + "]]></defaultext>");
	            mw.WriteLine("    <loadtype><![CDATA[" + this.chkLoadType.Checked + "]]></loadtype>");
	            mw.WriteLine("    <renamefiles><![CDATA[" + this.chkRenameFiles.Checked + "]]></renamefiles>");
				mw.WriteLine("    <showreport><![CDATA[" + this.chkShowReport.Checked + "]]></showreport>");
	            mw.WriteLine("    <loaddelay><![CDATA[" + this.cmbLoadDelay.Value.ToString() + "]]></loaddelay>");
				mw.WriteLine("  </docushare>");


				string sTemp = "";
				mw.WriteLine("  <properties>");
				for (int i=0;i<((System.Data.DataTable)this.gridFields.DataSource).Rows.Count;i++)
				{
					try
					{
						// One <property> block per table row, columns 0 to 7 in order; a row whose
						// cells cannot be read is left out.
						sTemp = "    <property>\n";
						sTemp = sTemp + "      <name><![CDATA[" + this.gridFields[i,0].ToString() + "]]></name>\n";
						sTemp = sTemp + "      <label><![CDATA[" + this.gridFields[i,1].ToString() + "]]></label>\n";
						sTemp = sTemp + "      <datatype><![CDATA[" + this.gridFields[i,2].ToString() + "]]></datatype>\n";
						sTemp = sTemp + "      <required><![CDATA[" + this.gridFields[i,3].ToString() + "]]></required>\n";
						sTemp = sTemp + "      <include><![CDATA[" + this.gridFields[i,4].ToString() + "]]></include>\n";
						sTemp = sTemp + "      <display><![CDATA[" + this.gridFields[i,5].ToString() + "]]></display>\n";
						sTemp = sTemp + "      <expression><![CDATA[" + this.gridFields[i,6].ToString() + "]]></expression>\n";
						sTemp = sTemp + "      <expressionvalue><![CDATA[" + this.gridFields[i, 7].ToString() + "]]></expressionvalue>\n";
						sTemp = sTemp + "    </property>\n";
						mw.WriteLine(sTemp);
					}
					catch (Exception Ex)
					{
					}
				}
				mw.WriteLine("  </properties>");


				mw.WriteLine("  <hierarchy>");
				mw.WriteLine("    <nodes>");
				mw.WriteLine("      <node>");
				// Only the first top-level node and its subtree are written, so the tree must have
				// a node; ValidateTemplate's first check demands one.
				mw.WriteLine("        <title><![CDATA[" +  this.treeView.Nodes[0].Text.ToString()  + "]]></title>");
				SaveTreeHierarchyNode(mw, this.treeView.Nodes[0], 0);
				mw.WriteLine("      </node>");
				mw.WriteLine("    </nodes>");
				mw.WriteLine("  </hierarchy>");

				mw.WriteLine("</dsLoader>");
			}
			finally
			{
				// The finally block closes both even when a write throws; bDirty is cleared only
				// when the whole file was written.
				mw.Close();
				fs.Close();
			}
			this.bDirty = false;
		}

		//#############################
		// Set the text info
		//#############################
		private void SetDefaultCollectionHandle(string title)
		{
			// Extracts the handle from a <Default> text: "Unmapped (c12) <Default>" loses its
			// marker, " (c" is found at 8, and Substring(10, 3) gives c12. Text without " (c"
			// makes IndexOf return -1 and Substring throw.
			string sTitle = "";
			string sRemove = "";
			string sText = "";
			sRemove = " <Default>";
			sTitle = title.Replace(sRemove, "");
			int iStart = sTitle.IndexOf(" (c");
			string sTitleNew = sTitle.Substring(0, iStart);
			sText = sTitle.Substring(iStart + 2, sTitle.Length - iStart - 3);
			sTitle = sText;
			this.sDefaultCol = sTitle;
		}
		//#############################
		// Save the tree hierarchy
		//##############################
		public void SaveTreeHierarchyNode (StreamWriter mw, TreeNode tn, int level) 
		{
			// Writes tn's children as a <nodes> list, each <node> with its <title> followed by its
			// own children one level deeper, two spaces of indent per level. A node without
			// children writes nothing, which treeWalkXML accepts.
			string strIndent = "";
			for (int i=0;i<level;i++)
			{
				strIndent = strIndent + "  ";
			}
			TreeNodeCollection ctn = tn.Nodes;

			if (ctn.Count>0)
			{
				mw.WriteLine(strIndent + "<nodes>");
				foreach (TreeNode n in ctn) 
				{
					mw.WriteLine(strIndent + "  " + "<node>");
					mw.WriteLine(strIndent + "    " + "<title><![CDATA[" + n.Text.ToString() + "]]></title>");
					SaveTreeHierarchyNode(mw, n, level + 1);
					mw.WriteLine(strIndent + "  " + "</node>");
				}
				mw.WriteLine(strIndent + "</nodes>");
			}
		}
		#endregion

		private void label1_Click(object sender, System.EventArgs e)
		{
		
		}

		//###########################
		// Select default Path for Load Folder
		//###########################
		private void cmdDefaultPath_Click(object sender, System.EventArgs e)
		{
			// Only OK copies the chosen folder; txtDefaultPath is disabled for typing, so this
			// dialog is the way to set it.
			folderBrowserDialog1.Description = "Select root folder containing data folders";
			folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.Desktop;
			folderBrowserDialog1.ShowNewFolderButton = false;
			if (this.folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.txtDefaultPath.Text = this.folderBrowserDialog1.SelectedPath.ToString();
			}
		}

		#region Events
		private void gridFields_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// Any move of the current cell marks the form dirty, edit or not.
			bDirty = true;
			// Open subform for list
			if (this.gridFields[this.gridFields.CurrentRowIndex, 2].ToString() == "List" 
				& this.gridFields.CurrentCell.ColumnNumber == 7) //Build Expression
			{
				//Store List Values
				frmListValues listValuesForm = new frmListValues();
				// Moving into column 7 of a row whose Data Type is List opens the list-values
				// dialog; this takes precedence over the expression builder.
				listValuesForm.ShowDialog();
				// Column 7 is read-only at the table level, so it is unlocked only for this write
				// and locked again.
				this.dataResult.Tables[this.TableName].Columns[7].ReadOnly = false;
				this.gridFields[this.gridFields.CurrentRowIndex, this.gridFields.CurrentCell.ColumnNumber] = listValuesForm.pGetListValues;
				this.dataResult.Tables[this.TableName].Columns[7].ReadOnly = true;
				listValuesForm.Dispose();
				listValuesForm = null;
			}
				// Open subform for building expression
			else if (this.gridFields[this.gridFields.CurrentRowIndex, 6].ToString() == "True" 
					& this.gridFields.CurrentCell.ColumnNumber == 7) //Build Expression
			{
				// Build expression
				frmExpressionBuilder expForm = new frmExpressionBuilder(this.gridFields[this.gridFields.CurrentRowIndex, 0].ToString(),
					this.gridFields[this.gridFields.CurrentRowIndex, this.gridFields.CurrentCell.ColumnNumber].ToString(),
					this.pDocushareProperties);
				// Column 7 of a row whose Expression cell reads True opens the builder with the
				// property name and current expression, and its result replaces the cell.
				expForm.ShowDialog();
				this.dataResult.Tables[this.TableName].Columns[7].ReadOnly = false;
				this.gridFields[this.gridFields.CurrentRowIndex, this.gridFields.CurrentCell.ColumnNumber] = expForm.getExpression();
				this.dataResult.Tables[this.TableName].Columns[7].ReadOnly = true;
				expForm.Dispose();
				expForm = null;
			}

			// Columns are refit after every cell move, so newly written values show in full.
			ResizeGridColumns(this.gridFields);
		}

		/// <summary>
		/// Mono hands the character of a Tab to the grid's text box that the Tab has just left. That
		/// box would take itself for edited and write its old text into the next cell of its column
		/// that is clicked. A hidden text box takes no character, as on .NET.
		/// </summary>
		protected override bool ProcessKeyPreview(ref System.Windows.Forms.Message m)
		{
			// WM_CHAR is the Windows message carrying a typed character.
			const int WM_CHAR = 0x0102;
			Control box = Control.FromHandle(m.HWnd);
			// Returning true marks the message handled so it reaches no control; all other
			// messages go the usual way.
			if (m.Msg == WM_CHAR && box is DataGridTextBox && !box.Visible)
			{
				return true;
			}
			return base.ProcessKeyPreview(ref m);
		}

		
		/// <summary>
		/// Each of these handlers only marks the template dirty; the flag is read by Open, New,
		/// Save As and closing to offer a save.
		/// </summary>
		private void txtServer_TextChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void txtProxy_TextChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void txtLoaderPath_TextChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void txtDefaultPath_TextChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void txtLogin_TextChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void txtPassword_TextChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void cmbExpiration_ValueChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void cmbTimeout_ValueChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void treeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			bDirty = true;
		}

		private void treeView_ParentChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void gridFields_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
		{
		}

		private void frmTemplate_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Committing first drops rows marked deleted, so Rows.Count in ValidateTemplate
			// matches the rows the grid shows.
			dataResult.AcceptChanges();
			if (!(ValidateTemplate()))
			{
				// An invalid template cannot be saved on close: Yes closes and discards, No keeps
				// the form open. This runs even when nothing changed, e.g. on a new empty form.
				System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(this, "Validation errors detected. Ignore changes and cancel template edit?", "Cancel edit", 
					System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation);
				if (result == System.Windows.Forms.DialogResult.Yes)
				{
					e.Cancel = false;
				}
				else
				{
					e.Cancel = true;
				}
				return;
			}
			// A valid, changed template is saved to the current path on Yes; No closes without
			// saving.
			if (this.bDirty)
			{
				System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(this, "Unsaved changes detected. Save changes?", "Save changes", 
					System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation);
				if (result == System.Windows.Forms.DialogResult.Yes)
				{
					this.SaveTemplate(this.lblTemplateName.Text.ToString());
				}
			}
		}

		private void frmTemplate_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			bDirty = true;
		}

		private void frmTemplate_RowDeleting(object sender, System.Data.DataRowChangeEventArgs e)
		{
			// The row is about to be deleted. Accepting its changes first gives it original
			// values, which a newly added row would otherwise lack, so RejectChanges after the
			// deletion has a row to restore.
			System.Windows.Forms.DialogResult answer = System.Windows.Forms.MessageBox.Show(this, "Delete current property row", "Delete row", 
				System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk);
			if (answer == System.Windows.Forms.DialogResult.Yes)
			{
				e.Row.AcceptChanges();
				this.bDirty = true;
			}
			else
			{
				// The deletion goes on after this event, so the row, kept as it is, is restored once deleted.
				e.Row.AcceptChanges();
				// Declining keeps the row: RowDeleted sees bKeepRow and RejectChanges turns the
				// deleted row back into an unchanged one with its values.
				this.bKeepRow = true;
			}
		}

		private void frmTemplate_RowDeleted(object sender, System.Data.DataRowChangeEventArgs e)
		{
			if (this.bKeepRow)
			{
				this.bKeepRow = false;
				e.Row.RejectChanges();
			}
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			CreateNewTemplate();
		}

		#region private functions
		private void CreateNewTemplate()
		{
			// Same dirty prompt as Open: Yes saves after validation and aborts on failure, No
			// discards.
			if (bDirty == true )
			{
				System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("Unsaved template changes detected.", "Template Editor", 
					System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation);
				if (result == System.Windows.Forms.DialogResult.Yes )
				{
					if (!ValidateTemplate())
					{
						System.Windows.Forms.MessageBox.Show(this, "Validation Errors encountered. Please fix and resave!", "Template Editor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
						return;
					}
					SaveTemplate(this.lblTemplateName.Text.ToString());
				}
			}

			string sTitle = "";
			// The name becomes StartupPath\name.xml, e.g. Invoices gives StartupPath\Invoices.xml;
			// an existing file of that name stops the creation.
			InputBox.Show("Input new template name (no spaces)", "New Template", ref sTitle);
			if (sTitle.Equals(""))
			{
				return;
			}
			if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\" + sTitle.ToString() + ".xml"))
			{
				//Template already exists
				System.Windows.Forms.MessageBox.Show(this, "Template " + sTitle.ToString() + ".xml already exists. Template not created.", "Template Create Error", 
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				return;

			}
			// Resets, then binds and adds the six default rows; the template is dirty because
			// nothing has been written yet.
			InitializeDataSet();
			this.lblTemplateName.Text = System.Windows.Forms.Application.StartupPath + "\\" + sTitle.ToString() + ".xml";
			// The grid was set up by the constructor; setting it up again on a shown form loses its column styles.
			LoadInitialDataSet();
			LoadDefaultDataSet();
			ResizeGridColumns(this.gridFields);
			bDirty = true;
		}
		#endregion

		private void cmdTreeClear_Click(object sender, System.EventArgs e)
		{
			if (treeView.Nodes.Count > 0)
			{
				// Clearing leaves only the root button enabled, as root creation must come first.
				treeView.Nodes.Clear();
				bDirty = true;
			}
			cmdTreeRoot.Enabled = true;
			cmdTreeDeleteNode.Enabled = false;
			cmdTreeEditNode.Enabled = false;
			cmdTreeMapFile.Enabled = false;
			cmdTreePropertyLevel.Enabled = false;
			cmdTreeSubCol.Enabled = false;
			cmdTreeDefault.Enabled = false;
			cmdTreeAddSubLevel.Enabled = false;
		}

		private void frmTemplate_Activated(object sender, System.EventArgs e)
		{
			// Refits columns whenever the form becomes active again, such as after one of its
			// dialogs closes.
			ResizeGridColumns(this.gridFields);
		}

		private void chkCreateHierarchy_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only marks dirty; the tree buttons follow the new setting at the next
			// EnableTreeButtons call, e.g. the next selection.
			bDirty = true;
		}

		private void chkVersions_CheckedChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void cmbMaxVersions_ValueChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			EnableTreeButtons();
            
		}
        
        public void EnableTreeButtons()
		{
            // Later blocks override earlier ones. Without a root only root creation is offered; a
            // selection enables delete, edit and the add buttons; <FileName> and <Default>
            // selections disable what cannot apply to them; map-file depends only on whether a
            // <FileName> node exists; the last block alone settles the default button.
            if (this.hasRootNode() == false)
			{
				cmdTreeRoot.Enabled = true;
				cmdTreeDeleteNode.Enabled = false;
				cmdTreeEditNode.Enabled = false;
				cmdTreeMapFile.Enabled = false;
				cmdTreePropertyLevel.Enabled = false;
				cmdTreeSubCol.Enabled = false;
				cmdTreeAddSubLevel.Enabled = false;
				cmdTreeDefault.Enabled = false;
			}
			else
			{
				cmdTreeRoot.Enabled = false;
			}

			if (hasDefaultNode() == false)
			{
				// IF hierarchy off then allow creation of default node
				if (chkCreateHierarchy.Checked == false)
				{
					cmdTreeDefault.Enabled = true;
				}
			}
			else
			{
				cmdTreeDefault.Enabled = false;
			}


			if (treeView.SelectedNode == null)
			{
				cmdTreeDeleteNode.Enabled = false;
				cmdTreeEditNode.Enabled = false;
				cmdTreePropertyLevel.Enabled = false;
				cmdTreeSubCol.Enabled = false;
				cmdTreeAddSubLevel.Enabled = false;
				cmdTreeMapFile.Enabled = false;
			}
			else
			{
				cmdTreeDeleteNode.Enabled = true;
				cmdTreeEditNode.Enabled = true;
				cmdTreePropertyLevel.Enabled = true;
				cmdTreeSubCol.Enabled = true;
				cmdTreeAddSubLevel.Enabled = true;
			}

			if (treeView.SelectedNode != null)
			{
				if (treeView.SelectedNode.Text.Equals("<FileName>"))
				{
					cmdTreeEditNode.Enabled = false;
				}
				else if (treeView.SelectedNode.Text.IndexOf("<Default>") > 0)
				{
					cmdTreeDefault.Enabled = false;
					cmdTreeRoot.Enabled = false;
					cmdTreeSubCol.Enabled = false;
					cmdTreeAddSubLevel.Enabled = false;
					cmdTreeMapFile.Enabled = false;
					cmdTreePropertyLevel.Enabled = false;
				}
			}
			// Map-file is enabled whenever no <FileName> node exists, even with nothing selected;
			// its handler then does nothing.
			if (hasFileNameNode())
			{
				cmdTreeMapFile.Enabled = false;
			}
			else
			{
				cmdTreeMapFile.Enabled = true;
			}
			// The default button ends up enabled only when the root is selected and hierarchy
			// creation is off; e.g. with no tree at all, the earlier block may enable it but
			// isRootNode(null) disables it again, and with a <Default> already present the click
			// handler refuses a second one.
			if (this.isRootNode(treeView.SelectedNode))
			{
				//If Root Node and hierarchy Off, allow default collection node
				if (chkCreateHierarchy.Checked)
				{
					cmdTreeDefault.Enabled = false;
				}
				else
				{
					cmdTreeDefault.Enabled = true;
				}
			}
			else
			{
				cmdTreeDefault.Enabled = false;
            }
		}

		#endregion

		private void cmbFileExt_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void cmbLoadType_CheckedChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		#region Properties
		public string pDefaultPath
		{
			get
			{
				return this.txtDefaultPath.Text.ToString();
			}
		}

		/// <summary>
		/// Empty until a &lt;Default&gt; node is added or loaded.
		/// </summary>
		public string pDefaultCol
		{
			get
			{
				return this.sDefaultCol;
			}
		}

		/// <summary>
		/// Builds a tab-joined string of column 1 and splits it, one entry per row: labels Title
		/// and Author give [Title, Author]. An empty grid yields one empty string, a value
		/// containing a tab splits in two, and a leading empty value is dropped because the next
		/// value replaces it while sResult is still empty.
		/// </summary>
		public string[] pDocushareLabels
		{
			get
			{
				string sResult = "";
				try
				{
					for (int i=0; i<((System.Data.DataTable)this.gridFields.DataSource).Rows.Count; i++)
					{
						if (sResult.Equals(""))
						{
							sResult = this.gridFields[i,1].ToString();
						}
						else
						{
							sResult = sResult + "\t" + this.gridFields[i,1];
						}
					}
				}
				catch (Exception e)
				{
				}
				return sResult.Split('\t');
			}
		}

		/// <summary>
		/// Same joining and splitting for column 0, the property names offered by the tree dialogs
		/// and the expression builder.
		/// </summary>
		public string[] pDocushareProperties
		{
			get
			{
				string sResult = "";
				try
				{
					for (int i=0; i<((System.Data.DataTable)this.gridFields.DataSource).Rows.Count; i++)
					{
						if (sResult.Equals(""))
						{
							sResult = this.gridFields[i,0].ToString();
						}
						else
						{
							sResult = sResult + "\t" + this.gridFields[i,0].ToString();
						}
					}
				}
				catch (Exception e)
				{
				}
				return sResult.Split('\t');
			}
		}

		/// <summary>
		/// Same joining and splitting for column 2, the data types.
		/// </summary>
		public string[] pDocushareTypes
		{
			get
			{
				string sResult = "";
				try
				{
					for (int i=0; i<((System.Data.DataTable)this.gridFields.DataSource).Rows.Count; i++)
					{
						if (sResult.Equals(""))
						{
							sResult = this.gridFields[i,2].ToString();
						}
						else
						{
							sResult = sResult + "\t" + this.gridFields[i,2];
						}
					}
				}
				catch (Exception e)
				{
				}
				return sResult.Split('\t');
			}
		}
		
		/// <summary>
		/// Same joining and splitting for column 3, the Required flags as the cell texts True or
		/// False.
		/// </summary>
		public string[] pDocushareRequired
		{
			get
			{
				string sResult = "";
				try
				{
					for (int i=0; i<((System.Data.DataTable)this.gridFields.DataSource).Rows.Count; i++)
					{
						if (sResult.Equals(""))
						{
							sResult = this.gridFields[i,3].ToString();
						}
						else
						{
							sResult = sResult + "\t" + this.gridFields[i,3].ToString();
						}
					}
				}
				catch (Exception e)
				{
				}
				return sResult.Split('\t');
			}
		}

		/// <summary>
		/// Same joining and splitting for column 5, the Display flags as text.
		/// </summary>
		public string[] pDocushareDisplay
		{
			get
			{
				string sResult = "";
				try
				{
					for (int i=0; i<((System.Data.DataTable)this.gridFields.DataSource).Rows.Count; i++)
					{
						if (sResult.Equals(""))
						{
							sResult = this.gridFields[i,5].ToString();
						}
						else
						{
							sResult = sResult + "\t" + this.gridFields[i,5].ToString();
						}
					}
				}
				catch (Exception e)
				{
				}
				return sResult.Split('\t');
			}
		}

		/// <summary>
		/// Unlike the other lists, every value, empty or not, is followed by a tab, so two rows
		/// with a and b give [a, b, ""], one more entry than rows.
		/// </summary>
		public string[] pListValues
		{
			get
			{
				string sResult = "";
				try
				{
					for (int i=0; i<((System.Data.DataTable)this.gridFields.DataSource).Rows.Count; i++)
					{
						sResult = sResult + this.gridFields[i,7].ToString() + "\t";
					}
				}
				catch (Exception e)
				{
				}
				return sResult.Split('\t');
			}
		}

		//############################################
		// Files settings
		//############################################
		public int pFilenameExtensionIndex 
		{
			// Index into BMP, GIF, JPG, PNG, TIF, PDF; a new template starts at 5.
			get 
			{
				return this.cmbFileExt.SelectedIndex;
			}
		}

		//############################################
		// DsAxess
		//############################################
		public string pLoaderPath 
		{
			get 
			{
				return this.txtLoaderPath.Text.ToString();
			}
		}
       
		public string pLogin 
		{
			get 
			{
				return this.txtLogin.Text.ToString();
			}
		}

		public string pPassword 
		{
			get 
			{
				return this.txtPassword.Text.ToString();
			}
		}

		public string pProxy
		{
			get
			{
				return this.txtProxy.Text.ToString();
			}
		}

        public string pDomain
        {
            get
            {
                return this.txtDomain.Text.ToString();
            }
        }

		public string pServer 
		{
			get 
			{
				return this.txtServer.Text.ToString();
			}
		}

		/// <summary>
		/// Convert.ToInt32 rounds the spinner's decimal value to a whole number; 0 means no
		/// expiration.
		/// </summary>
		public int pExpirationYears
		{
			get 
			{
				return System.Convert.ToInt32(this.cmbExpiration.Value);
			}
		}

		public int pTimeout
		{
			get 
			{
				return System.Convert.ToInt32(this.cmbTimeout.Value);
			}
		}
		public int pMaxVersions
		{
			get
			{
				return System.Convert.ToInt32(this.cmbMaxVersions.Value);
			}
		}

		public bool pCreateHierarchy
		{
			get
			{
				return this.chkCreateHierarchy.Checked;
			}
		}
		public bool pAllowVersions
		{
			get
			{
				return this.chkVersions.Checked;
			}
		}
		public bool pShowReport
		{
			get 
			{
				return this.chkShowReport.Checked;
			}
		}
        public bool pRenameFiles
        {
            get
            {
                return this.chkRenameFiles.Checked;
            }
        }
        public bool pLoadType
		{
			get 
			{
				return this.chkLoadType.Checked;
			}
		}
        /// <summary>
        /// Returned as the spinner's decimal, 0 to 60000 in steps of 1000.
        /// </summary>
        public decimal pLoadDelay
        {
            get 
            {
                return this.cmbLoadDelay.Value;
            }
        }
		#endregion

		#region public functions
		/// <summary>
		/// Returns the form's own TreeView, so callers see and can change the live nodes.
		/// </summary>
		public TreeView getTree()
		{
			return this.treeView;
		}
		#endregion

		private void cmdUpNode_Click(object sender, System.EventArgs e)
		{
			moveNodeUp();
		}

		private void moveNodeUp()
		{
			if (this.treeView.SelectedNode == null)
			{
				return;
			}
			// The first top-level node cannot be moved; other nodes move among their siblings
			// under the same parent.
			if (this.treeView.SelectedNode == this.treeView.Nodes[0])
			{
				return; // cannot move the 'empty' repository...
			}

			TreeNode p = this.treeView.SelectedNode.Parent;
			// The clone carries the whole subtree; the original is removed and the clone inserted
			// one place earlier, e.g. index 2 goes to 1. A first child at index 0 stays put.
			TreeNode n = (TreeNode) this.treeView.SelectedNode.Clone();
			int i = this.treeView.SelectedNode.Index;
			if (i > 0)
			{
				this.treeView.SelectedNode.Remove();
				p.Nodes.Insert(i - 1, n);
				treeView.ExpandAll();
				this.treeView.SelectedNode = n;
				this.bDirty = true;
			}
		}

		private void cmdDownNode_Click(object sender, System.EventArgs e)
		{
			moveNodeDown();
		}

		private void moveNodeDown()
		{
			if (this.treeView.SelectedNode == null)
			{
				return;
			}
			if (this.treeView.SelectedNode == this.treeView.Nodes[0])
			{
				return; // cannot move the 'empty' repository...
			}

			TreeNode p = this.treeView.SelectedNode.Parent;
			TreeNode n = (TreeNode) this.treeView.SelectedNode.Clone();
			int i = this.treeView.SelectedNode.Index;
			// After Remove the siblings shrink by one, so inserting at i+1 puts the node after its
			// old next sibling: A, B, C with B moved gives A, C, B. Moving the last one, C at 2,
			// inserts at Min(3, 2) = 2 and leaves it last.
			this.treeView.SelectedNode.Remove();
			// Past the last node it stays last, as .NET does; Mono throws instead.
			p.Nodes.Insert(Math.Min(i+1, p.Nodes.Count), n);
			treeView.ExpandAll();
			// Selecting the clone keeps the moved node selected, so repeated clicks keep moving
			// it.
			this.treeView.SelectedNode = n;
			this.bDirty = true;

		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			// Unlike Open, No here cancels Save As; Yes only validates, and the save happens below
			// under the new name. A form without changes saves without validating.
			if (bDirty == true )
			{
				System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("Unsaved template changes detected.", "Template Editor", 
					System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation);

				if (result == System.Windows.Forms.DialogResult.Yes )
				{
					if (!ValidateTemplate())
					{
						System.Windows.Forms.MessageBox.Show(this, "Validation Errors encountered. Please fix and resave!", "Template Editor", 
							System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
						return;
					}
				}
				else
				{
					return;
				}
			}

			string sTitle = "";
			InputBox.Show("Input new template name (no spaces)", "Save As Template", ref sTitle);
			if (sTitle.Equals(""))
			{
				return;
			}
			// Save As always writes StartupPath\name.xml and overwrites an existing file without
			// asking.
			this.lblTemplateName.Text = System.Windows.Forms.Application.StartupPath + "\\" + sTitle.ToString() + ".xml";
			this.SaveTemplate(this.lblTemplateName.Text);
			this.bDirty = false;
		}

		private void txtDomain_TextChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void gridFields_Leave(object sender, System.EventArgs e)
		{
			// Commits pending row changes and removes rows marked deleted, so the table's Rows
			// match the grid rows that the index loops read.
			dataResult.AcceptChanges();
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Opening the Template menu commits the rows too, before New, Open, Save or Save As
			// read the table.
			dataResult.AcceptChanges();
		}

		private void menuItem2_Select(object sender, System.EventArgs e)
		{
			// Highlighting New commits the rows as well, before CreateNewTemplate checks them.
			dataResult.AcceptChanges();
		}

		private void cmbLoadDelay_ValueChanged(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

	}
}
