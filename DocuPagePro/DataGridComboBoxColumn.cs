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

		public DataGridComboBoxColumn(System.Windows.Forms.ComboBoxStyle style)
		{
			this.cbValues = new System.Windows.Forms.ComboBox();
			this.cbValues.DropDownStyle = style;
			this.cbValues.Visible = false;
			this.cbValues.SelectedIndexChanged += new System.EventHandler(this.cbValues_SelectedIndexChanged);
		}

		/// <summary>
		/// The combo box takes the place of the text box over the cell.
		/// </summary>
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
			if (this.cbValues.Parent != this.TextBox.Parent)
			{
				this.TextBox.Parent.Controls.Add(this.cbValues);
				// Binds the combo box to its DataSource, now that it has a parent.
				this.cbValues.BindingContext = this.TextBox.Parent.BindingContext;
			}
			this.TextBox.Visible = false;
			this.cbValues.Visible = false;
			this.cbValues.Bounds = bounds;
			object val = this.GetColumnValueAtRow(source, rowNum);
			this.cbValues.SelectedIndex = this.cbValues.FindStringExact(val == null ? "" : val.ToString());
			this.cbValues.Visible = cellIsVisible && !readOnly;
			this.cbValues.BringToFront();
		}

		/// <summary>
		/// The value chosen in the combo box is written to the row when the cell is left.
		/// </summary>
		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			if (this.cbValues.Visible)
			{
				this.cbValues.Visible = false;
				object val = this.GetColumnValueAtRow(dataSource, rowNum);
				if (this.cbValues.SelectedIndex != -1 && !this.cbValues.Text.Equals(val == null ? "" : val.ToString()))
				{
					this.SetColumnValueAtRow(dataSource, rowNum, this.cbValues.Text);
				}
				// The text box under the combo box holds the same value, so that it writes nothing else.
				this.TextBox.Text = this.GetColumnValueAtRow(dataSource, rowNum).ToString();
			}
			return base.Commit(dataSource, rowNum);
		}

		protected override void Abort(int rowNum)
		{
			this.cbValues.Visible = false;
			base.Abort(rowNum);
		}

		protected override void ConcedeFocus()
		{
			this.cbValues.Visible = false;
			base.ConcedeFocus();
		}

		/// <summary>
		/// A value chosen by the user starts the edit, so that the grid commits it.
		/// </summary>
		private void cbValues_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.cbValues.Visible)
			{
				this.ColumnStartedEditing(this.cbValues);
			}
		}
	}
}
