/*
 * A fixed read-only window showing, with vertical scrolling, the text ReadLisence().ReadTXT
 * returns, closed by a button that returns OK.
 */
using System.Windows.Forms;

namespace module81
{
	/// <summary>
	/// 软件说明
	/// </summary>
	public class frmExplain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtExplain;
		private System.Windows.Forms.Button btnClose;

		public frmExplain()
		{
			InitializeComponent();
			// ReadTXT ends every line with "\n"; the text box breaks lines at "\r\n".
			this.txtExplain.Text = new ReadLisence().ReadTXT().Replace("\n", "\r\n");
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.txtExplain = new System.Windows.Forms.TextBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtExplain
			// 
			this.txtExplain.Location = new System.Drawing.Point(8, 8);
			this.txtExplain.Multiline = true;
			this.txtExplain.Name = "txtExplain";
			this.txtExplain.ReadOnly = true;
			this.txtExplain.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtExplain.Size = new System.Drawing.Size(476, 280);
			this.txtExplain.TabIndex = 1;
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(420, 296);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(64, 23);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "关  闭";
			// 
			// frmExplain
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(492, 327);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.txtExplain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmExplain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "证书回执查询系统 V1.0 软件说明";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
