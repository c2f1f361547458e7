/*
 * Sends the typed activation code, trimmed, with the software id and this machine's CPU id to the
 * registration client, and reports the outcome in a message box.
 */
using System;
using System.Windows.Forms;

namespace module81
{
	/// <summary>
	/// 输入激活码激活软件
	/// </summary>
	public class frmCodeReg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtCode;
		private System.Windows.Forms.Button btnReg;

		public frmCodeReg()
		{
			InitializeComponent();
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtCode = new System.Windows.Forms.TextBox();
			this.btnReg = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(54, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "激活码：";
			// 
			// txtCode
			// 
			this.txtCode.Location = new System.Drawing.Point(72, 16);
			this.txtCode.Name = "txtCode";
			this.txtCode.Size = new System.Drawing.Size(200, 21);
			this.txtCode.TabIndex = 1;
			this.txtCode.Text = "";
			// 
			// btnReg
			// 
			this.btnReg.Location = new System.Drawing.Point(208, 48);
			this.btnReg.Name = "btnReg";
			this.btnReg.Size = new System.Drawing.Size(64, 23);
			this.btnReg.TabIndex = 2;
			this.btnReg.Text = "激活";
			this.btnReg.Click += new System.EventHandler(this.btnReg_Click);
			// 
			// frmCodeReg
			// 
			this.AcceptButton = this.btnReg;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(284, 81);
			this.Controls.Add(this.btnReg);
			this.Controls.Add(this.txtCode);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCodeReg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "软件激活";
			this.ResumeLayout(false);
		}
		#endregion

		private void btnReg_Click(object sender, System.EventArgs e)
		{
			int intRet;
			try
			{
				intRet = new NTSoftReg.SoftWareRegister().CodeRegist(SoftInfo.SoftId, new NTSoftReg.HardWareInfo().GetCpuID(), this.txtCode.Text.Trim());
			}
			catch
			{
				// Any exception from the registration client counts as a refused code.
				intRet = -1;
			}

			if (intRet >= 0)
			{
				MessageBox.Show("激活成功", "消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
				// The form closes only on success, so after a refusal it stays open for another
				// try.
				this.Close();
			}
			else
				MessageBox.Show("激活失败", "消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
