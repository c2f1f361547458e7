/*
 * Lets the user pick one number from a list: the caller sets dvDataSource before the form is
 * shown, Load binds the list to that view's first column, and OK, Enter or a double-click copies
 * the selected text into DeclNo, while Cancel or Escape clears it.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace module81
{
	/// <summary>
	/// 从多个报检序号中选择一个
	/// </summary>
	public class fmSeleDeclNo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lstNo;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// The numbers to choose from, in the first column.
		/// </summary>
		public DataView dvDataSource;
		/// <summary>
		/// The chosen number, "" when nothing was chosen.
		/// </summary>
		public string DeclNo = "";

		public fmSeleDeclNo()
		{
			InitializeComponent();
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.lstNo = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstNo
			// 
			this.lstNo.ItemHeight = 12;
			this.lstNo.Location = new System.Drawing.Point(8, 8);
			this.lstNo.Name = "lstNo";
			this.lstNo.Size = new System.Drawing.Size(232, 208);
			this.lstNo.TabIndex = 0;
			this.lstNo.DoubleClick += new System.EventHandler(this.btnOK_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(104, 224);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(64, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "确  定";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(176, 224);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "取  消";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// fmSeleDeclNo
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(248, 255);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lstNo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "fmSeleDeclNo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "选择报检序号";
			this.Load += new System.EventHandler(this.fmSeleDeclNo_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void fmSeleDeclNo_Load(object sender, System.EventArgs e)
		{
			this.lstNo.DataSource = this.dvDataSource;
			// Binding to the first column makes lstNo.Text return that column's value for the
			// selected row.
			this.lstNo.DisplayMember = this.dvDataSource.Table.Columns[0].ColumnName;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// With nothing selected, DeclNo keeps its earlier value.
			if (this.lstNo.SelectedIndex >= 0)
				this.DeclNo = this.lstNo.Text;
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DeclNo = "";
			this.Close();
		}
	}
}
