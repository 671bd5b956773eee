/*
 * Dialog for editing one expression string. The token list holds the fixed date, time and user
 * tokens plus {name} for each non-empty property passed in, and Insert or a double-click puts the
 * chosen token at the caret. OK copies the text into strExpression, while Cancel leaves the
 * constructor's value, which getExpression returns. ValidateExpression checks braces against the
 * same list, so it only gives useful answers after the constructor has filled it.
 */
namespace DocuPagePro
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Edits a property's expression: text and {TOKEN}s, the tokens that frmMain's
	/// UpdateExpressions expands and {name} for each property of the template.
	/// </summary>
	public class frmExpressionBuilder : System.Windows.Forms.Form
	{
		#region Private Members
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtExpression;
		private System.Windows.Forms.ListBox lstTokens;
		private System.Windows.Forms.Button cmdInsert;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private string strExpression;
		private static readonly string[] sTokens = {"{DATE}", "{TIME}", "{MONTH}", "{DAY}", "{YEAR}", "{USERNAME}"};
		#endregion

		#region Constructor
		public frmExpressionBuilder(string property, string expression, string[] properties)
		{
			InitializeComponent();
			this.Text = "Expression Builder: " + property;
			this.strExpression = expression;
			this.txtExpression.Text = expression;
			this.lstTokens.Items.AddRange(sTokens);
			foreach (string p in properties)
			{
				if (!p.Equals(""))
				{
					this.lstTokens.Items.Add("{" + p + "}");
				}
			}
		}
		#endregion

		#region Public functions
		/// <summary>
		/// The edited expression, or the one given after Cancel.
		/// </summary>
		public string getExpression()
		{
			return this.strExpression;
		}

		/// <summary>
		/// True when every {...} is a known token and no brace is left unclosed.
		/// </summary>
		public bool ValidateExpression(string expr)
		{
			// Looks up each span from a "{" to the next "}" as a whole. Example: "A{DATE}B{x"
			// passes {DATE}, then finds no "}" after the second "{" and returns false; "{a{DATE}"
			// fails because the span "{a{DATE}" is not a list item, and a "}" with no "{" before
			// it is never examined.
			int start = expr.IndexOf('{');
			while (start >= 0)
			{
				int end = expr.IndexOf('}', start);
				if (end < 0 || !this.lstTokens.Items.Contains(expr.Substring(start, end - start + 1)))
				{
					return false;
				}
				start = expr.IndexOf('{', end);
			}
			return true;
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtExpression = new System.Windows.Forms.TextBox();
			this.lstTokens = new System.Windows.Forms.ListBox();
			this.cmdInsert = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(360, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Expression:";
			// 
			// txtExpression
			// 
			this.txtExpression.Location = new System.Drawing.Point(8, 28);
			this.txtExpression.Name = "txtExpression";
			this.txtExpression.Size = new System.Drawing.Size(360, 20);
			this.txtExpression.TabIndex = 1;
			// 
			// lstTokens
			// 
			this.lstTokens.Location = new System.Drawing.Point(8, 56);
			this.lstTokens.Name = "lstTokens";
			this.lstTokens.Size = new System.Drawing.Size(272, 134);
			this.lstTokens.TabIndex = 2;
			this.lstTokens.DoubleClick += new System.EventHandler(this.cmdInsert_Click);
			// 
			// cmdInsert
			// 
			this.cmdInsert.Location = new System.Drawing.Point(288, 56);
			this.cmdInsert.Name = "cmdInsert";
			this.cmdInsert.Size = new System.Drawing.Size(80, 24);
			this.cmdInsert.TabIndex = 3;
			this.cmdInsert.Text = "Insert";
			this.cmdInsert.Click += new System.EventHandler(this.cmdInsert_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(200, 200);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(80, 24);
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(288, 200);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 24);
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Text = "Cancel";
			// 
			// frmExpressionBuilder
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(376, 232);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdCancel,
																		  this.cmdOK,
																		  this.cmdInsert,
																		  this.lstTokens,
																		  this.txtExpression,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmExpressionBuilder";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		#region Events
		private void cmdInsert_Click(object sender, System.EventArgs e)
		{
			if (this.lstTokens.SelectedIndex == -1)
			{
				return;
			}
			// Replaces any selected text, or inserts at the caret when nothing is selected.
			this.txtExpression.SelectedText = this.lstTokens.SelectedItem.ToString();
			this.txtExpression.Focus();
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// Only OK stores the text; Cancel closes through its DialogResult without touching
			// strExpression.
			this.strExpression = this.txtExpression.Text;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
		#endregion
	}
}
