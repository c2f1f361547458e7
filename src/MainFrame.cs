/*
 * Queries a receipt web service for certificate rows (mode 0, rb_Orinet) or declaration rows (mode
 * 1, rb_Decl), lists them in CertList and shows the selected row's receipt text in TB_ReceiptInfo.
 * On load, a worker thread runs GetRegistData, which sets softstate and then enables the search
 * controls. Each search starts a new worker thread running Search, which checks softstate and
 * calls SetDataToList to wait for the web service. Both workers hand control updates back to the
 * window's thread through Invoke. SetListCertList rebuilds the columns on a mode change and drops
 * the previous DataSet, and two database lookups fill the number box from a partial number.
 * Closing aborts the latest worker and clears this module's entry in the shared module list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using module0;

using System.Data;
using System.Data.OleDb;

namespace module81
{
	public partial class MainFrame : System.Windows.Forms.Form ,module0.ModuleInfoInterface
	{
		/// <summary>
		/// Result of the latest search. SetDataToList writes it on the search thread,
		/// SetListCertList sets it to null on each mode change, and BTT_Export_Click reads it. It
		/// is null after a failed web service call.
		/// </summary>
		private System.Data.DataSet ds = new System.Data.DataSet();
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.TextBox TB_ReceiptInfo;
		private System.Windows.Forms.Button BTT_Export;
		private System.Windows.Forms.Button BTT_Search;
		private System.Windows.Forms.RadioButton rb_Decl;
		private System.Windows.Forms.RadioButton rb_Orinet;
		private System.Windows.Forms.DateTimePicker dtpLast;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.DateTimePicker dtpFirst;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox cB_CertNo;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cmbRegNo;
		private System.Windows.Forms.Label lblUseEndTime;
		private System.Windows.Forms.Button button1;

        private System.Windows.Forms.ListView CertList;
		/// <summary>
		/// Set by GetUseSoftState, and set to -2 whenever the registration check fails. Search
		/// queries only for 0 or 1, reports expiry for 2 and a connection failure for any other
		/// value. GetRegistData registers the software when it reads -1.
		/// </summary>
		private int softstate;//软件的状态

		private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbArea;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtArea;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.StatusBarPanel sbp1;
        private System.Windows.Forms.StatusBarPanel sbp2;
        private System.Windows.Forms.StatusBar stbQuan;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtDeclNo;


        /// <summary>
        /// The worker thread created most recently: first the registration thread from the
        /// constructor, then a new thread for each search from BTT_Search_Click. MainFrame_Closed
        /// aborts only the thread held here at that moment.
        /// </summary>
        private System.Threading.Thread t;

		private System.ComponentModel.Container components = null;
		
		public MainFrame()
		{
			InitializeComponent();
			// Only created here; MainFrame_Load starts it. GetRegistData reaches the controls
			// through Invoke, which needs the window's handle to exist.
			t = new System.Threading.Thread(new System.Threading.ThreadStart(this.GetRegistData));			
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region ModuleInfoInterface成员

		/// <summary>
		/// MainFrame_Closed compares this ID with each ModuleID in the shared module list to find
		/// this window's entry.
		/// </summary>
		public string getID()
		{
			return "module81";
		}

		public string getName()
		{
			return "产地证回执查询";
		}

		public string getKindID()
		{
			return "控制中心";
		}

		public string getRights()
		{
			return "";
		}

		public void postMessage(string strMsg)
		{
		}

		public void refreshInterface()
		{
		}		
		#endregion
		

		#region 添加函数 

		//设置CertList的数据显示
		private void SetListCertList(int Flag)
		{
			//产地证数据绑定
			this.CertList.Columns.Clear();
			
			// Each mode switch starts from an empty state: the number box, status text, receipt
			// box and list are cleared and ds is dropped. After a switch, Export therefore shows
			// its empty-data message.
			this.cB_CertNo.Text="";
			this.stbQuan.Panels[0].Text="准备就绪。";
			this.stbQuan.Panels[1].Text="";
			this.TB_ReceiptInfo.Text="";
			this.ds = null;
			if(this.CertList.Items.Count>0)
				this.CertList.Items.Clear();
			// This header becomes the first column of either layout; each later column gets its
			// own new ColumnHeader.
			ColumnHeader myColumns = new ColumnHeader();
			switch(Flag)
			{
				case 0:
					myColumns.Text = "证书号";
					myColumns.Width = 100;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);					

					myColumns = new ColumnHeader();
					myColumns.Text = "类型";
					myColumns.Width = 50;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);					

					myColumns = new ColumnHeader();
					myColumns.Text = "状态";
					myColumns.Width =50;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);					

					myColumns = new ColumnHeader();
					myColumns.Text = "接收时间";
					myColumns.Width = 120;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);		

					myColumns = new ColumnHeader();
					myColumns.Text = "签证时间";
					myColumns.Width = 120;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);

					myColumns = new ColumnHeader();
					myColumns.Text = "发证时间";
					myColumns.Width = 120;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);

					myColumns = new ColumnHeader();
					myColumns.Text = "审核人";
					myColumns.Width = 60;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);

					myColumns = new ColumnHeader();
					myColumns.Text = "联系电话";
					myColumns.Width = 85;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);	

					myColumns = new ColumnHeader();
					myColumns.Text = "审核状态";
					myColumns.Width = 75;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);	

					myColumns = new ColumnHeader();
					myColumns.Text = "回执信息";
					// Width 0 hides this last column, which holds msg_text. SetReceiptInfoToUi
					// reads the cell at Columns.Count-1, so this column must stay last in the mode
					// 0 layout (index 9 of 10).
					myColumns.Width = 0;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);	

					//更改标签
					this.label1.Text = "证 书 号：";
                    
					this.cmbRegNo.Visible=true;
					this.txtDeclNo.Visible=false;
					this.label4.Text="产地证号：";
					// The handler ignores its arguments. It refills txtArea from the selected
					// registration number, which in turn filters cmbArea.
					cmbRegNo_SelectedValueChanged(null,null);
					break;
				case 1:
					myColumns.Text = "录入序号";
					myColumns.Width = 250;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);

					myColumns = new ColumnHeader();
					myColumns.Text = "接收时间";
					myColumns.Width = 145;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);

					myColumns = new ColumnHeader();
					myColumns.Text = "回执时间";
					myColumns.Width = 145;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);

					myColumns = new ColumnHeader();
					myColumns.Text = "回执";
					myColumns.Width = 200;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);

					myColumns = new ColumnHeader();
					myColumns.Text = "回执信息";
					// Hidden receipt column for mode 1 (index 4 of 5), filled from rsp_info and
					// read by SetReceiptInfoToUi just as in mode 0.
					myColumns.Width = 0;
					myColumns.TextAlign = HorizontalAlignment.Left;
					this.CertList.Columns.Add(myColumns);

					//更改标签
					this.label1.Text = "录入序号：";

					this.cmbRegNo.Visible=false;
					this.txtDeclNo.Visible=true;
					this.label4.Text="注 册 号：";
					// Mode 1 shows the registration number from EntRegNo in a read-only box, with
					// a fixed text when that number is empty. SetDataToList fetches the number
					// again rather than reading this box.
					this.txtDeclNo.Text = new EntRegNo().GetEntRegNo();
                    // Emptying txtArea fires txtArea_TextChanged, and its empty prefix lets every
                    // area row show in cmbArea again.
                    this.txtArea.Text="";
                    if (this.txtDeclNo.Text == "")
                        this.txtDeclNo.Text = "无";
					break;
			}			
		}

		//设置数据
		private void SetDataToList(int Flag)
		{
            //清空列表
			// Search runs this on its own thread, and the web service is waited for there. The list,
			// the receipt box and the messages belong to the window's thread.
			this.Invoke(new MethodInvoker(delegate
			{
			this.CertList.Items.Clear();
			this.TB_ReceiptInfo.Text = "";
			}));
            //判断申请时间是否正常
			if(dtpFirst.Value >dtpLast.Value)
				this.Invoke(new MethodInvoker(delegate { MessageBox.Show("查询条件不正确，开始时间应小于结束时间！","消息",MessageBoxButtons.OK,MessageBoxIcon.Information); }));
			else if(this.cmbArea.Text=="")
				this.Invoke(new MethodInvoker(delegate { MessageBox.Show("请选择正确的地区！","消息",MessageBoxButtons.OK,MessageBoxIcon.Information); }));
			else
			{
                //得到查询的参数
				DateTime dtFirstTime = this.dtpFirst.Value;
				// The end date moves one day later so that the last picked day is included. For
				// example, first 1 March 09:00 and last 3 March 09:00 send 1 March 09:00 to 4
				// March 09:00, a span of 3 days. Both values keep the pickers' time of day.
				DateTime dtLastTime = this.dtpLast.Value.AddDays(1);
				TimeSpan tsTime = dtLastTime-dtFirstTime;

				// Without a certificate number, the span may be at most 31 days after the extra
				// day is added. 1 to 30 January at the same time of day gives exactly 31 and
				// passes; 1 to 31 January gives 32 and is refused. A typed number lifts the limit.
				if(tsTime.TotalDays >31 && this.cB_CertNo.Text=="")
					this.Invoke(new MethodInvoker(delegate { MessageBox.Show("时间间隔必须小于31天！","消息",MessageBoxButtons.OK,MessageBoxIcon.Information); }));
				else
				{
                    // SelectedValue is the Org_Code column bound in GetOrinetAreaData. Single
                    // quotes are doubled before the value is sent on.
                    string sArea = this.cmbArea.SelectedValue.ToString().Replace("'", "''");

				    switch(Flag)
				    {
				    	case 0:
                            string  sCertNo = this.cB_CertNo.Text.Replace("'", "''");
                            string sRegNo = this.cmbRegNo.Text.Replace("'", "''");
				    		// Blocks the search thread until the web service answers. ds is
				    		// assigned here, off the window's thread, before the list is filled
				    		// inside Invoke.
				    		ds = this.GetOrinetDataFromWebService(sCertNo,sRegNo,dtFirstTime,dtLastTime,sArea);
				    		this.Invoke(new MethodInvoker(delegate
				    		{
				    		// Null means the call threw, because GetOrinetDataFromWebService turns
				    		// every exception into null. The user then sees only the generic query
				    		// error.
				    		if(ds!=null)
				    		{
				    			foreach(DataRow dr in ds.Tables["Orinet"].Rows)
				    			{
                                    // Each row becomes one item whose cells follow the mode 0
                                    // columns in order. cert_kind "G" shows FORM A, and every
                                    // other kind shows CO.
                                    ListViewItem item1 = new ListViewItem(dr["cert_no"].ToString(), 0);
				    				if(dr["cert_kind"].ToString()=="G")
				    					item1.SubItems.Add("FORM A");
				    				else
				    					item1.SubItems.Add("CO");

				    				switch(dr["cert_state"].ToString())
				    				{
				    					case "0":
				    						item1.SubItems.Add("新证");
				    						break;
				    					case "1":
				    						item1.SubItems.Add("更改证");
				    						break;
				    					case "2":
				    						item1.SubItems.Add("重发证");
				    						break;
				    				}
				    				
				    				item1.SubItems.Add(dr["rec_date"].ToString());
				    				item1.SubItems.Add(dr["action_date"].ToString());
				    				// 1900-1-1 marks a certificate not yet issued, and such rows
				    				// show an empty cell. Both sides are printed by ToString in the
				    				// current culture, as GetRegistData compares its end date.
				    				if(dr["issuer_date"].ToString()!=new DateTime(1900,1,1).ToString())
                                        item1.SubItems.Add(dr["issuer_date"].ToString());
				    				else
				    					item1.SubItems.Add("");                                  

				    				item1.SubItems.Add(dr["name"].ToString());
				    				item1.SubItems.Add(dr["telephone"].ToString());
				    				
				    				switch (dr["pass"].ToString())
				    				{
				    					case "0":
				    						item1.SubItems.Add("不通过");
				    						break;
				    					case "1":
				    						item1.SubItems.Add("通过");
				    						break;
				    					case "2":
				    						item1.SubItems.Add("");
				    						break;
				    					case "3":
				    						item1.SubItems.Add("缓证");
				    						break;
				    					case "4":
				    						item1.SubItems.Add("待审");
				    						break;
				    				}

				    				item1.SubItems.Add(dr["msg_text"].ToString());

				    				CertList.Items.Add(item1);
				    			}
				    		}
				    		else
				    			MessageBox.Show("查询出现错误！","消息",MessageBoxButtons.OK,MessageBoxIcon.Information);
				    		}));
				    		break;
				    	case 1:
				    		sCertNo = this.cB_CertNo.Text.Replace("'", "''");
				    		
				    		
				    		// Mode 1 sends the registration number from EntRegNo, not the combo's
				    		// value. Quotes are doubled as for the other arguments.
				    		sRegNo = new EntRegNo().GetEntRegNo().Replace("'", "''");
				    		
				    		ds=this.GetDeclDataFromWebService(sCertNo, sRegNo, dtFirstTime ,dtLastTime,sArea);
				    		this.Invoke(new MethodInvoker(delegate
				    		{
				    		if(ds!=null)
				    		{
				    			foreach(DataRow dr in ds.Tables["Decl"].Rows)
				    			{
                                    ListViewItem item1 = new ListViewItem(dr["decl_no"].ToString(), 0);
				    				
				    				item1.SubItems.Add(dr["rsp_gen_time"].ToString());
				    				item1.SubItems.Add(dr["rsp_send_time"].ToString());
				    				item1.SubItems.Add(dr["msg_text"].ToString());
				    				item1.SubItems.Add(dr["rsp_info"].ToString());

				    				CertList.Items.Add(item1);
				    			}
				    		}
				    		else
				    			MessageBox.Show("查询出现错误！","消息",MessageBoxButtons.OK,MessageBoxIcon.Information);
				    		}));
				    		break;
				    	default:
				    		break;
				    }
				}
			}
		}

		private void SetReceiptInfoToUi(int Flag)
		{
			
			try
			{
				// With nothing selected the method returns before clearing, so the box keeps the
				// previous row's text.
				if(this.CertList.SelectedItems.Count==0)
					return;
				this.TB_ReceiptInfo.Text = "";

				switch(Flag)
				{
					case 0:
						// Both modes read the hidden last column that SetListCertList adds at the
						// end of each layout. An index past the row's cells is caught below and
						// only written to the console.
						this.TB_ReceiptInfo.Text = this.CertList.SelectedItems[0].SubItems[this.CertList.Columns.Count-1].Text;
						break;
					case 1:
						this.TB_ReceiptInfo.Text = this.CertList.SelectedItems[0].SubItems[this.CertList.Columns.Count-1].Text;
						break;
				}
			}
			catch(Exception ex)
			{
				Console.Write(ex.Message);
			}
		}
		
		#endregion		

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.txtArea = new System.Windows.Forms.TextBox();
            this.lblUseEndTime = new System.Windows.Forms.Label();
            this.cmbRegNo = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbArea = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.cB_CertNo = new System.Windows.Forms.TextBox();
            this.BTT_Export = new System.Windows.Forms.Button();
            this.BTT_Search = new System.Windows.Forms.Button();
            this.rb_Decl = new System.Windows.Forms.RadioButton();
            this.rb_Orinet = new System.Windows.Forms.RadioButton();
            this.dtpLast = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.dtpFirst = new System.Windows.Forms.DateTimePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.CertList = new System.Windows.Forms.ListView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.TB_ReceiptInfo = new System.Windows.Forms.TextBox();
            this.stbQuan = new System.Windows.Forms.StatusBar();
            this.sbp1 = new System.Windows.Forms.StatusBarPanel();
            this.sbp2 = new System.Windows.Forms.StatusBarPanel();
            this.txtDeclNo = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sbp1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbp2)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtDeclNo);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.txtArea);
            this.panel1.Controls.Add(this.lblUseEndTime);
            this.panel1.Controls.Add(this.cmbRegNo);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.cmbArea);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.cB_CertNo);
            this.panel1.Controls.Add(this.BTT_Export);
            this.panel1.Controls.Add(this.BTT_Search);
            this.panel1.Controls.Add(this.rb_Decl);
            this.panel1.Controls.Add(this.rb_Orinet);
            this.panel1.Controls.Add(this.dtpLast);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.dtpFirst);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(872, 104);
            this.panel1.TabIndex = 0;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Enabled = false;
            this.label8.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.ForeColor = System.Drawing.Color.Navy;
            this.label8.Location = new System.Drawing.Point(656, 75);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(35, 17);
            this.label8.TabIndex = 19;
            this.label8.Text = "说 明";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label8.Click += new System.EventHandler(this.label8_Click);
            // 
            // txtArea
            // 
            this.txtArea.Enabled = false;
            this.txtArea.Location = new System.Drawing.Point(297, 10);
            this.txtArea.Name = "txtArea";
            this.txtArea.Size = new System.Drawing.Size(63, 21);
            this.txtArea.TabIndex = 17;
            this.txtArea.Text = "44";
            this.txtArea.TextChanged += new System.EventHandler(this.txtArea_TextChanged);
            // 
            // lblUseEndTime
            // 
            this.lblUseEndTime.AutoSize = true;
            this.lblUseEndTime.Location = new System.Drawing.Point(432, 44);
            this.lblUseEndTime.Name = "lblUseEndTime";
            this.lblUseEndTime.Size = new System.Drawing.Size(54, 17);
            this.lblUseEndTime.TabIndex = 13;
            this.lblUseEndTime.Text = "使用期限";
            // 
            // cmbRegNo
            // 
            this.cmbRegNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRegNo.Location = new System.Drawing.Point(98, 41);
            this.cmbRegNo.Name = "cmbRegNo";
            this.cmbRegNo.Size = new System.Drawing.Size(124, 20);
            this.cmbRegNo.TabIndex = 11;
            this.cmbRegNo.SelectedValueChanged += new System.EventHandler(this.cmbRegNo_SelectedValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(32, 44);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 17);
            this.label4.TabIndex = 12;
            this.label4.Text = "产地证号：";
            // 
            // cmbArea
            // 
            this.cmbArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbArea.Enabled = false;
            this.cmbArea.Location = new System.Drawing.Point(432, 10);
            this.cmbArea.MaxDropDownItems = 20;
            this.cmbArea.Name = "cmbArea";
            this.cmbArea.Size = new System.Drawing.Size(208, 20);
            this.cmbArea.TabIndex = 15;
            // 
            // button1
            // 
            this.button1.Enabled = false;
            this.button1.Location = new System.Drawing.Point(580, 69);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(64, 23);
            this.button1.TabIndex = 14;
            this.button1.Text = "激  活";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // cB_CertNo
            // 
            this.cB_CertNo.Location = new System.Drawing.Point(297, 40);
            this.cB_CertNo.Name = "cB_CertNo";
            this.cB_CertNo.Size = new System.Drawing.Size(124, 21);
            this.cB_CertNo.TabIndex = 10;
            this.cB_CertNo.Text = "";
            this.cB_CertNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cB_CertNo_KeyDown);
            this.cB_CertNo.DoubleClick += new System.EventHandler(this.cB_CertNo_DoubleClick);
            // 
            // BTT_Export
            // 
            this.BTT_Export.Enabled = false;
            this.BTT_Export.Location = new System.Drawing.Point(508, 69);
            this.BTT_Export.Name = "BTT_Export";
            this.BTT_Export.Size = new System.Drawing.Size(64, 23);
            this.BTT_Export.TabIndex = 9;
            this.BTT_Export.Text = "导  出";
            this.BTT_Export.Click += new System.EventHandler(this.BTT_Export_Click);
            // 
            // BTT_Search
            // 
            this.BTT_Search.Enabled = false;
            this.BTT_Search.Location = new System.Drawing.Point(436, 69);
            this.BTT_Search.Name = "BTT_Search";
            this.BTT_Search.Size = new System.Drawing.Size(64, 23);
            this.BTT_Search.TabIndex = 8;
            this.BTT_Search.Text = "查  询";
            this.BTT_Search.Click += new System.EventHandler(this.BTT_Search_Click);
            // 
            // rb_Decl
            // 
            this.rb_Decl.Location = new System.Drawing.Point(152, 6);
            this.rb_Decl.Name = "rb_Decl";
            this.rb_Decl.Size = new System.Drawing.Size(60, 24);
            this.rb_Decl.TabIndex = 7;
            this.rb_Decl.Text = "报检单";
            this.rb_Decl.Click += new System.EventHandler(this.rb_Decl_Click);
            // 
            // rb_Orinet
            // 
            this.rb_Orinet.Checked = true;
            this.rb_Orinet.Location = new System.Drawing.Point(80, 6);
            this.rb_Orinet.Name = "rb_Orinet";
            this.rb_Orinet.Size = new System.Drawing.Size(60, 24);
            this.rb_Orinet.TabIndex = 6;
            this.rb_Orinet.TabStop = true;
            this.rb_Orinet.Text = "产地证";
            this.rb_Orinet.Click += new System.EventHandler(this.rb_Orinet_Click);
            // 
            // dtpLast
            // 
            this.dtpLast.Location = new System.Drawing.Point(297, 70);
            this.dtpLast.Name = "dtpLast";
            this.dtpLast.Size = new System.Drawing.Size(124, 21);
            this.dtpLast.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(230, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(66, 17);
            this.label3.TabIndex = 4;
            this.label3.Text = "结束时间：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtpFirst
            // 
            this.dtpFirst.Location = new System.Drawing.Point(98, 70);
            this.dtpFirst.Name = "dtpFirst";
            this.dtpFirst.Size = new System.Drawing.Size(124, 21);
            this.dtpFirst.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(368, 14);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(66, 17);
            this.label5.TabIndex = 16;
            this.label5.Text = "查询地区：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(32, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "起始时间：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(230, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "证 书 号：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(230, 14);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(66, 17);
            this.label7.TabIndex = 18;
            this.label7.Text = "地区编码：";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.CertList);
            this.panel2.Controls.Add(this.splitter1);
            this.panel2.Controls.Add(this.TB_ReceiptInfo);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 104);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(872, 407);
            this.panel2.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Beige;
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.label6.Location = new System.Drawing.Point(240, 104);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(318, 71);
            this.label6.TabIndex = 1;
            this.label6.Text = "程序正在连接注册服务器，请稍候...";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CertList
            // 
            this.CertList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CertList.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.CertList.FullRowSelect = true;
            this.CertList.GridLines = true;
            this.CertList.Location = new System.Drawing.Point(0, 0);
            this.CertList.MultiSelect = false;
            this.CertList.Name = "CertList";
            this.CertList.Size = new System.Drawing.Size(757, 407);
            this.CertList.TabIndex = 0;
            this.CertList.View = System.Windows.Forms.View.Details;
            this.CertList.SelectedIndexChanged += new System.EventHandler(this.CertList_SelectedIndexChanged);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.Location = new System.Drawing.Point(757, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 407);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // TB_ReceiptInfo
            // 
            this.TB_ReceiptInfo.Dock = System.Windows.Forms.DockStyle.Right;
            this.TB_ReceiptInfo.Location = new System.Drawing.Point(760, 0);
            this.TB_ReceiptInfo.Multiline = true;
            this.TB_ReceiptInfo.Name = "TB_ReceiptInfo";
            this.TB_ReceiptInfo.ReadOnly = true;
            this.TB_ReceiptInfo.Size = new System.Drawing.Size(112, 407);
            this.TB_ReceiptInfo.TabIndex = 2;
            this.TB_ReceiptInfo.Text = "";
            // 
            // stbQuan
            // 
            this.stbQuan.Location = new System.Drawing.Point(0, 511);
            this.stbQuan.Name = "stbQuan";
            this.stbQuan.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.sbp1,
            this.sbp2});
            this.stbQuan.ShowPanels = true;
            this.stbQuan.Size = new System.Drawing.Size(872, 22);
            this.stbQuan.TabIndex = 5;
            // 
            // sbp1
            // 
            this.sbp1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.sbp1.MinWidth = 100;
            // 
            // sbp2
            // 
            this.sbp2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.sbp2.MinWidth = 100;
            // 
            // txtDeclNo
            // 
            this.txtDeclNo.Location = new System.Drawing.Point(98, 40);
            this.txtDeclNo.Name = "txtDeclNo";
            this.txtDeclNo.ReadOnly = true;
            this.txtDeclNo.Size = new System.Drawing.Size(124, 21);
            this.txtDeclNo.TabIndex = 20;
            this.txtDeclNo.Text = "";
            // 
            // MainFrame
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(872, 533);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.stbQuan);
            this.Controls.Add(this.panel1);
            this.Name = "MainFrame";
            this.Text = "回执查询";
            this.Load += new System.EventHandler(this.MainFrame_Load);
            this.Closed += new System.EventHandler(this.MainFrame_Closed);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sbp1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbp2)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		

		#region WinForm 事件
		private void MainFrame_Closed(object sender, System.EventArgs e)
		{
			// Aborts only the thread held in t. Both worker methods catch ThreadAbortException and
			// show nothing. The loop then clears FrameStartup and FrameWindow on every list entry
			// whose ModuleID equals getID().
			t.Abort();
			java.util.Vector vec = module0.GlobalParam.getModuleList();
			int intsize = vec.size();
			for(int i=0;i<intsize;i++)
			{
				ModuleInfoStruct tmpStruct = (ModuleInfoStruct)vec.elementAt(i);
				// 根据模块名确定需要停止的模块
				if( tmpStruct.ModuleID.Equals(this.getID()) )
				{
					tmpStruct.FrameStartup = false;
					tmpStruct.FrameWindow = null;
				}
			}
		}

		private void rb_Orinet_Click(object sender, System.EventArgs e)
		{
			this.SetListCertList(0);
		}

		private void rb_Decl_Click(object sender, System.EventArgs e)
		{
			this.SetListCertList(1);
		}

		//获取检验检疫的地区
		private void GetOrinetAreaData()
		{			
			try
			{
				
				DataTable dtblArea = new DataTable("Area");
				// The 44 prefix is written into the SQL literally, so only Org_Code values
				// starting with it are loaded. txtArea later narrows this table further with a
				// RowFilter.
				string sql = "SELECT Org_Code,Org_Cname FROM CiqS_T_Org_Info WHERE  Org_Code LIKE '"+44+"%'";				
				using(OleDbConnection nconn = new OleDbConnection(ConnString.DeclConnStr1))
				{
					OleDbDataAdapter ndta = new OleDbDataAdapter(sql,nconn);
					nconn.Open();
					ndta.Fill(dtblArea);
					// SelectedValue returns Org_Code and the drop-down shows Org_Cname. Any
					// failure is swallowed and leaves cmbArea without a data source; SetDataToList
					// then refuses to search because the area text is empty.
					this.cmbArea.DataSource = dtblArea;
					this.cmbArea.DisplayMember = "Org_Cname";
					this.cmbArea.ValueMember = "Org_Code";
				}
			}
			catch
			{}	
			
		}


		//获取注册码
		private void GetRegistData()
		{
			try
			{
				softstate = -2;//未知状态		
				string strEnterNo="";//企业备案号
				string strEnterName="";//企业名称
				System.DateTime UseEndTime=new System.DateTime(1900,1,1);
				
				//获取企业的基本信息
				bool bRet = new EntRegNo().GetEntInfo(1,out strEnterNo, out strEnterName);

      

                // When GetEntInfo returns an empty number, the lookup goes to CiqRegNo instead,
                // and that call's result replaces bRet.
                if (strEnterNo.ToString() == "")   //如果没有备案号,就是以出入境检验检疫局身份登录的软件
                {
                    bRet = new CiqRegNo().GetEntRegNo(out strEnterNo,out strEnterName);

                }
           

				if(bRet)
				{
					// The enterprise number, CPU ID and software ID are passed together to
					// GetSoftState and EntRegist.
					string CpuCode = new NTSoftReg.HardWareInfo().GetCpuID();
					string SoftId = "HZCX001";
					string SoftName = "回执查询系统";

                    //判断软件的状态
                    GetUseSoftState(strEnterNo,CpuCode,SoftId,out UseEndTime);

					// A -1 from the first check leads to one registration attempt and a second
					// check, with no further retry. softstate then holds whatever the second check
					// returns.
					if(softstate ==-1)
					{
						RegistSoftWare(strEnterNo,strEnterName,CpuCode,SoftId,SoftName);
                        GetUseSoftState(strEnterNo,CpuCode,SoftId,out UseEndTime);
					}
					// An end date that prints the same as 1 January 1900 leaves the label
					// unchanged. Otherwise the label is set on the window's thread.
					if(UseEndTime.ToString()!=new DateTime(1900,1,1).ToString())
						this.Invoke(new MethodInvoker(delegate { this.lblUseEndTime.Text = "您的软件使用期限为："+UseEndTime.ToString("yyyy年MM月dd日")+"。"; }));
				}
				else
				{
					//程序不能启动;
					softstate = -2;
					
				}	

				// The controls are enabled even when registration failed. Search checks softstate
				// before querying. This thread hands the controls and the description dialog to the
				// window's thread.
				this.Invoke(new MethodInvoker(delegate
				{
				this.BTT_Search.Enabled = true;
				this.BTT_Export.Enabled = true;
				this.button1.Enabled = true;
				this.txtArea.Enabled = true;
				this.cmbArea.Enabled = true;
				this.label6.Visible = false;
                this.label8.Enabled = true;  //启用 说 明
                this.stbQuan.Panels[0].Text = "准备就绪。";


                // When Explain is "1", the description dialog opens modally inside this Invoke, so
                // the registration thread waits until it closes. While it is open, Owner makes it
                // one of OwnedForms, which label8_Click searches.
                string explain = new ConnString().Explain;
                if (explain == "1")
                {
                    frmExplain frmE = new frmExplain();

                    frmE.Owner = this;

                    frmE.ShowDialog();

                    frmE.Owner = null;
                }
				}));
			}
			catch(System.Threading.ThreadAbortException)
			{
				// MainFrame_Closed aborts the thread: the window is going, so nothing is shown.
			}
			catch(Exception)
			{
				softstate = -2;
				this.Invoke(new MethodInvoker(delegate
				{
				this.label6.Text = "注册服务器连接失败！";
				MessageBox.Show("注册服务器连接失败！","消息",MessageBoxButtons.OK,MessageBoxIcon.Information);

				this.stbQuan.Panels[0].Text ="注册失败。";
				}));
			}		
			finally
			{}		

		}
		private void MainFrame_Load(object sender, System.EventArgs e)
		{
			// The start date defaults to three days before the end picker's value. Once
			// SetDataToList adds its extra day, that is a span of four days.
			this.dtpFirst.Value = this.dtpLast.Value.AddDays(-3);

            //进入注册服务器多线程
			t.Start();
		
			// The area table loads before cmbRegNo is bound, because selecting a registration
			// number writes txtArea, whose handler filters that table. The registration thread
			// started above runs alongside these steps.
			this.GetOrinetAreaData();
			
			// Setting DataSource before ValueMember can raise SelectedValueChanged while
			// SelectedValue is still a whole row; cmbRegNo_SelectedValueChanged skips that case.
			this.cmbRegNo.DataSource = new CiqRegNo().GetEntRegNo();
						
			this.cmbRegNo.DisplayMember = "REG_NO";
			this.cmbRegNo.ValueMember = "REG_NO";
            if (this.cmbRegNo.Items.Count > 0)
			    this.cmbRegNo.SelectedIndex = 0;
			// Builds the mode 0 columns to match rb_Orinet, which is checked by default, and sets
			// ds to null.
			this.SetListCertList(0);
		}


		#endregion		

		#region 事件方法

		//调用查询的多线程方法进行查询
		private void Search()
		{
			try
			{
                //获取开始时间
				System.DateTime dtStartTime = System.DateTime.Now;
				
				if(softstate ==0 || softstate==1)
				{
					int typeflag;
					// The radio buttons were disabled by BTT_Search_Click, so the mode read here
					// stays fixed for the whole search.
					if (this.rb_Orinet.Checked==true)
						typeflag = 0;
					else
						typeflag = 1;
					this.SetDataToList(typeflag);
				}
				else if(softstate==2)
				{
					this.Invoke(new MethodInvoker(delegate
					{
					MessageBox.Show("软件已过期目前无法使用，请联系销售商！","消息",MessageBoxButtons.OK,MessageBoxIcon.Information);
					this.stbQuan.Panels[0].Text = "软件已过期目前无法使用，请联系销售商！";
					this.stbQuan.Panels[1].Text = "";
					}));
				}
				else
				{
					this.Invoke(new MethodInvoker(delegate
					{
					MessageBox.Show("注册服务器连接失败，无法完成查询！","消息",MessageBoxButtons.OK,MessageBoxIcon.Information);
					this.stbQuan.Panels[0].Text = "注册服务器连接失败，无法完成查询！";
					this.stbQuan.Panels[1].Text = "";
					}));
				}

				// Runs on every path that did not throw, the refused ones included, and re-enables
				// what BTT_Search_Click disabled. Invoke waits for each of SetDataToList's Invoke
				// calls, so the count is the number of rows just listed. The elapsed time includes
				// the web service wait.
				this.Invoke(new MethodInvoker(delegate
				{
				this.label6.Text ="";
				this.label6.Visible = false;
				this.BTT_Search.Enabled = true;
				this.rb_Orinet.Enabled = true;
				this.rb_Decl.Enabled = true;
				
				DateTime dtEndTime = System.DateTime.Now;
				TimeSpan tsTime = dtEndTime-dtStartTime;

				this.stbQuan.Panels[0].Text = "数量： "+CertList.Items.Count;
				// Hours, minutes, seconds and hundredths, for example "00:00:01.23".
				this.stbQuan.Panels[1].Text = "用时： "+tsTime.ToString(@"hh\:mm\:ss\.ff");
				}));
			}
			catch(System.Threading.ThreadAbortException)
			{
				// MainFrame_Closed aborts the thread: the window is going, so nothing is shown.
			}
			catch(Exception ex)
			{
				Console.Write(ex.Message);
				// A failed search says so in label6 and turns searching and the mode buttons back on.
				this.Invoke(new MethodInvoker(delegate
				{
					this.label6.Text = "查询出现错误！";
					this.BTT_Search.Enabled = true;
					this.rb_Orinet.Enabled = true;
					this.rb_Decl.Enabled = true;
				}));
			}
		}

		private void BTT_Search_Click(object sender, System.EventArgs e)
		{
			this.label6.Text = "正在查询，请稍后...";
			this.label6.Visible = true;
			// These stay off until Search turns them back on, after success or failure, so the
			// list layout cannot change under a running search.
			this.BTT_Search.Enabled = false;
			this.rb_Orinet.Enabled = false;
			this.rb_Decl.Enabled = false;

			// Each click replaces t with a new thread, so MainFrame_Closed aborts this search
			// rather than the registration thread.
			t = new System.Threading.Thread(new System.Threading.ThreadStart(this.Search));
			t.Start();
			
		}

		private void CertList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int typeflag;
			if(this.rb_Orinet.Checked==true)
				typeflag = 0;
			else
				typeflag = 1;
			SetReceiptInfoToUi(typeflag);
		}
		
		private void BTT_Export_Click(object sender, System.EventArgs e)
		{
			// The table name follows the current mode. A mode switch sets ds to null, so this
			// branch is skipped until a new search fills it.
			if(ds!=null)
			{
				if(this.rb_Orinet.Checked==true)
					DataToExcel.OrinetDataToExcel(ds.Tables["Orinet"]);
				else
					DataToExcel.DeclDataToExcel(ds.Tables["Decl"]);
			}
			else
				MessageBox.Show("数据集为空，无法导出！","消息",MessageBoxButtons.OK,MessageBoxIcon.Information);
			
		}

		//通过WEB,SERVICE获取查询到的产地证数据
		private DataSet  GetOrinetDataFromWebService(string CertNo,string EntRegNo,DateTime FTime,DateTime LTime,string AreaCode)
		{
			try
			{
                // 根据本程序，重新指定新的webservice路径

                localhost.Receipt objRef = new localhost.Receipt(ConnString.URL);
		
				// Begin followed by a wait on AsyncWaitHandle blocks the calling search thread
				// until the reply arrives. End then returns the DataSet or throws the service's
				// error.
				IAsyncResult ar = objRef.BeginGetOrinetData(CertNo,EntRegNo,FTime,LTime,AreaCode,null,null);
				ar.AsyncWaitHandle.WaitOne();

				return objRef.EndGetOrinetData(ar);
			}
			catch(Exception)
			{
				// Any failure, from building the proxy to the End call, comes back as null, and
				// SetDataToList reports it as a query error.
				return null;
			}
		}

		//通过WEB,SERVICE获取查询到的报检数据		
		private DataSet  GetDeclDataFromWebService(string DeclNo,string EntRegNo,DateTime FTime,DateTime LTime,string AreaCode)
		{
			try
			{
				localhost.Receipt objRef = new localhost.Receipt(ConnString.URL);
				// Same blocking pattern as the certificate query, with the declaration arguments
				// passed in the same order.
				IAsyncResult ar = objRef.BeginGetDeclData(DeclNo,EntRegNo,FTime,LTime,AreaCode,null,null);
				ar.AsyncWaitHandle.WaitOne();

				return objRef.EndGetDeclData(ar);
			}
			catch 
			{
				return null;
			}
		}

		//注册软件
		private void RegistSoftWare(string EntNo,string EntName,string CpuCode,string SoftId,string SoftName)
		{	
			try
			{
				NTSoftReg.SoftWareRegister reg = new NTSoftReg.SoftWareRegister();
				int intRet = reg.EntRegist(EntNo,EntName,CpuCode,SoftId,SoftName);

				// Only -2 from EntRegist is reported; other return values pass silently. Either
				// way, GetRegistData checks the state again afterwards.
				if(intRet ==-2)
					this.Invoke(new MethodInvoker(delegate { MessageBox.Show("软件在注册过程中发生了错误，请您重新进入！","消息",MessageBoxButtons.OK,MessageBoxIcon.Information); }));
			}
			catch(System.Threading.ThreadAbortException)
			{
				// MainFrame_Closed aborts the thread: the window is going, so nothing is shown.
			}
			catch
			{
				this.Invoke(new MethodInvoker(delegate { MessageBox.Show("软件在注册过程中发生了错误，请您重新进入！","消息",MessageBoxButtons.OK,MessageBoxIcon.Information); }));
			}
		}

		//获取软件的状态
		private void GetUseSoftState(string EntNo,string CpuCode,string SoftId,out DateTime UseEndTime)
		{
			// Writes softstate directly, which is how GetRegistData sees the result; the end date
			// comes back through UseEndTime.
			softstate = new NTSoftReg.SoftWareRegister().GetSoftState(EntNo,CpuCode,SoftId,out UseEndTime);
		}

		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			// Opens the code registration dialog modally. The button is only enabled once
			// GetRegistData has got through without an exception.
			frmCodeReg frmCR = new frmCodeReg();
			frmCR.ShowDialog();
		}

        //显示证书号的信息
        //参数：证书号
       
        public string CertNo(string CertNoPart)
        {
	
            string strCertNo = "";

            try
            {
                DataTable dtblData = new DataTable("CertData");

                // The typed text is trimmed and wrapped for a contains match, so "123 " becomes
                // "%123%".
                string sCertNoPart = "%" + CertNoPart.Trim() + "%";
          		
                //执行查询
                string strsql = "select cert_no from ori_certgsp where cert_no like ?" +
                     " union select cert_no from ori_certfe  where cert_no like ?" +
                     " union select cert_no from ori_certco  where cert_no like ?";

                OleDbConnection conn = new OleDbConnection();

                conn.ConnectionString = ConnString.DeclConnStr;

                if (conn.State != ConnectionState.Open)
                    conn.Open();

                OleDbDataAdapter dadtl = new OleDbDataAdapter(strsql, conn);
                // OLE DB placeholders are positional, so these names are ignored and the three
                // values fill the three ? marks in order. UNION returns a number found in several
                // tables only once.
                dadtl.SelectCommand.Parameters.AddWithValue("@CertNo1", sCertNoPart);
                dadtl.SelectCommand.Parameters.AddWithValue("@CertNo2", sCertNoPart);
                dadtl.SelectCommand.Parameters.AddWithValue("@CertNo3", sCertNoPart);
                dadtl.Fill(dtblData);
                conn.Close();

                int iRowCount = dtblData.Rows.Count;

                // No match shows a message and returns "" without touching the box. One match is
                // taken directly. Several open a picker, and an empty choice from it also leaves
                // the box unchanged.
                if (iRowCount <= 0)
                {

                    MessageBox.Show("没有证书号可以选择！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return "";
                }
                else
                {
                    if (iRowCount == 1)   //只有一个结果，则直接使用
                    {
                        strCertNo = dtblData.Rows[0]["cert_no"].ToString();
                    }
                    else if (iRowCount > 1)
                    {
                        fmSeleCertNo frmCertNoSele = new fmSeleCertNo();

                        frmCertNoSele.dvDataSource = dtblData.DefaultView;
                        frmCertNoSele.ShowDialog();

                        if (frmCertNoSele.DeclNo == "")
                            return "";
                        else
                            strCertNo = frmCertNoSele.DeclNo;
                    }
                }

			    // Only a chosen number reaches the box. Any exception on the way returns "" and
			    // leaves the box as it was.
			    this.cB_CertNo.Text=strCertNo;

            }
            catch(Exception)
            {
                 strCertNo = "";
            }

			return strCertNo;

        }
	

        //显示报检序号的信息
        //参数：部分报检序号
        public string DeclNo(string DeclNoPart)
        {
	
            string strDeclNo = "";

            try
            {
                DataTable dtblData = new DataTable("DeclNoData");

                // Same lookup as CertNo, over Inv_no in three application tables, using the
                // DeclConnStr1 connection that also serves the area list.
                string sDeclNoPart = "%" + DeclNoPart.Trim() + "%";
              
				//执行查询
				string strsql = "select Inv_no from ciq_in_apl where Inv_no like ?" +
				" union select Inv_no from ciq_out_apl  where Inv_no like ?" +
				" union select Inv_no from ciq_pack_apl  where Inv_no like ?";

                OleDbConnection conn = new OleDbConnection();

                conn.ConnectionString = ConnString.DeclConnStr1;

                if (conn.State != ConnectionState.Open)
                    conn.Open();

                OleDbDataAdapter dadtl = new OleDbDataAdapter(strsql, conn);
                dadtl.SelectCommand.Parameters.AddWithValue("@DeclNo1", sDeclNoPart);
                dadtl.SelectCommand.Parameters.AddWithValue("@DeclNo2", sDeclNoPart);
                dadtl.SelectCommand.Parameters.AddWithValue("@DeclNo3", sDeclNoPart);
                dadtl.Fill(dtblData);
                conn.Close();

                int iRowCount = dtblData.Rows.Count;

                if (iRowCount <= 0)
                {

                    MessageBox.Show("没有报检序号可以选择！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return "";
                }
                else
                {
                    if (iRowCount == 1)   //只有一个结果，则直接使用
                    {
                        strDeclNo = dtblData.Rows[0]["Inv_no"].ToString();
                    }
                    else if (iRowCount > 1)
                    {
                        fmSeleDeclNo frmDeclNoSele = new fmSeleDeclNo();

                        frmDeclNoSele.dvDataSource = dtblData.DefaultView;
                        frmDeclNoSele.ShowDialog();

                        if (frmDeclNoSele.DeclNo == "")
                            return "";
                        else
                            strDeclNo = frmDeclNoSele.DeclNo;
                    }
                }

			    // The declaration number is written into the same cB_CertNo box that SetDataToList
			    // reads as the search number.
			    this.cB_CertNo.Text=strDeclNo;

            }
            catch(Exception)
            {
                 strDeclNo = "";
            }

			return strDeclNo;

        }
		private void cB_CertNo_DoubleClick(object sender, System.EventArgs e)
		{
            // Double-click and Enter both run the lookup for the selected mode, with the box's
            // current text as the partial number.
            if (this.rb_Orinet.Checked == true)
                this.CertNo(this.cB_CertNo.Text);
            else if(this.rb_Decl.Checked==true)
                this.DeclNo(this.cB_CertNo.Text);
		}

		private void cB_CertNo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Other keys pass through, so typing in the box is unaffected.
			if(e.KeyCode == Keys.Enter)
				cB_CertNo_DoubleClick(null,null);
		}

		private void txtArea_TextChanged(object sender, System.EventArgs e)
		{
            DataTable dtblArea = (DataTable)this.cmbArea.DataSource;
			// RowFilter uses DataView expression syntax, so quotes are doubled there too. The
			// filter is a prefix match on Org_Code, and an empty box shows every row. Without the
			// area table (its query failed at load) there is nothing to filter.
			if(dtblArea != null)
				dtblArea.DefaultView.RowFilter =  "Org_Code like '"+this.txtArea.Text.Replace("'","''")+"%'";
			
		}

		private void cmbRegNo_SelectedValueChanged(object sender, System.EventArgs e)
		{
			try
			{
                // A SelectedValue that prints as the row type name is a whole row seen during
                // binding, so it is skipped. A null SelectedValue, such as with an empty list,
                // throws here and is only written to the console. Otherwise the area code for the
                // number becomes txtArea's text.
                if (this.cmbRegNo.SelectedValue.ToString() != "System.Data.DataRowView")
                    this.txtArea.Text = new CiqRegNo().GetEntRegAreaCode(this.cmbRegNo.SelectedValue.ToString());
			}
            catch (System.Exception ex)
            {
                Console.Write(ex.Message);
            }
		}

        private void label8_Click(object sender, System.EventArgs e)
        {
            // Returns if any owned form already carries the description title. Otherwise it opens
            // a new description dialog modally, without setting its Owner.
            foreach (Form Tm_Form in this.OwnedForms)
            {
                if (Tm_Form.Text == "证书回执查询系统 V1.0 软件说明")
                {
                    return;
                }
            }

            frmExplain frmE = new frmExplain();

            frmE.ShowDialog();
        }
	}
}
