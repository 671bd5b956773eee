namespace DocuPagePro
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// A DataGrid column that edits its cell with the combo box cbValues and shows the value as
	/// text.
	/// </summary>
	public class DataGridComboBoxColumn : System.Windows.Forms.DataGridTextBoxColumn
	{
		/// <summary>
		/// The editing combo box; bind its DataSource and members to fill it.
		/// </summary>
		public System.Windows.Forms.ComboBox cbValues;
		private System.Windows.Forms.CurrencyManager cmEdit;
		private int iEditRow = -1;

		public DataGridComboBoxColumn(System.Windows.Forms.ComboBoxStyle style)
		{
			this.cbValues = new System.Windows.Forms.ComboBox();
			this.cbValues.DropDownStyle = style;
			this.cbValues.Visible = false;
			this.cbValues.SelectionChangeCommitted += new System.EventHandler(this.cbValues_SelectionChangeCommitted);
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
			this.cmEdit = source;
			this.iEditRow = rowNum;
			if (this.cbValues.Parent != this.TextBox.Parent)
			{
				this.TextBox.Parent.Controls.Add(this.cbValues);
			}
			this.TextBox.Visible = false;
			this.cbValues.Bounds = bounds;
			object val = this.GetColumnValueAtRow(source, rowNum);
			this.cbValues.SelectedIndex = this.cbValues.FindStringExact(val == null ? "" : val.ToString());
			this.cbValues.Visible = cellIsVisible && !readOnly;
			this.cbValues.BringToFront();
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			this.cbValues.Visible = false;
			return base.Commit(dataSource, rowNum);
		}

		protected override void Abort(int rowNum)
		{
			this.cbValues.Visible = false;
			base.Abort(rowNum);
		}

		/// <summary>
		/// A chosen value is written to the row at once.
		/// </summary>
		private void cbValues_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if (this.cmEdit != null && this.iEditRow >= 0 && this.iEditRow < this.cmEdit.Count)
			{
				this.SetColumnValueAtRow(this.cmEdit, this.iEditRow, this.cbValues.Text);
				this.TextBox.Text = this.cbValues.Text;
			}
		}
	}
}
