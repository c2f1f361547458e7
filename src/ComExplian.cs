/*
 * Looks up the enterprise's registration number, agency code and company name in a local Jet
 * (Access) database, and writes query results to Excel workbooks. Each CiqRegNo lookup first reads
 * the multi-registration table OriS_Multi_DefaultInfo. If that throws for any reason, it falls
 * back to key/value rows in OriS_DefaultInfo selected by X_CODE. ConnString holds the shared
 * static connection strings and the web service URL read from an ini file below the startup
 * folder; every query here opens its own connection from DeclConnStr. DataToExcel drives Excel
 * through COM: it asks for a target path, lays out a title, headers and data rows from a
 * DataTable, saves a copy, quits Excel, then ends only EXCEL processes that were not running when
 * the export started.
 */
using System;
using System.Windows.Forms;
using NTSoftReg;
using System.Data.OleDb;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using Microsoft.Win32;
using module81.localhost;
using System.Drawing.Imaging;


namespace module81
{
    /// <summary>
    /// Holds no state; every method builds a new connection from ConnString.DeclConnStr, so
    /// instances keep nothing between calls.
    /// </summary>
    public class CiqRegNo
    {
        public CiqRegNo()
        {

        }
        /// <summary>
        /// 获取登记号 新版本
        /// </summary>
        /// <returns></returns>
        public DataTable GetEntRegNo()
        {
            // Any exception in the first query, such as a missing OriS_Multi_DefaultInfo table,
            // sends control to the catch block. That block returns the single value stored under
            // X_CODE 'cert_reg_no', aliased as REG_NO, so callers get the same one-column table
            // shape either way.
            try
            {
                DataTable dt = new DataTable("RegNo");
                string strSQL = "SELECT REG_NO FROM OriS_Multi_DefaultInfo ";
                string strConn = ConnString.DeclConnStr;
                // The using block disposes the connection even when Fill throws, before control
                // moves on to the fallback query.
                using (OleDbConnection ObjConn = new OleDbConnection(strConn))
                {
                    OleDbDataAdapter ObjDA = new OleDbDataAdapter(strSQL, ObjConn);
                    ObjConn.Open();
                    // The table gets one REG_NO row per stored registration; with no rows it is
                    // returned empty rather than null.
                    ObjDA.Fill(dt);
                }
                return dt;
            }
            catch
            {
                DataTable dt = new DataTable("RegNo");
                string strSQL = "SELECT X_NAME AS REG_NO FROM OriS_DefaultInfo where X_CODE='cert_reg_no'";
                string strConn = ConnString.DeclConnStr;
                OleDbConnection ObjConn = new OleDbConnection(strConn);
                // Errors from this fallback are not caught here: the finally only disposes the
                // connection, and the exception reaches the caller.
                try
                {
                    OleDbDataAdapter ObjDA = new OleDbDataAdapter(strSQL, ObjConn);
                    ObjConn.Open();
                    ObjDA.Fill(dt);
                }
                finally
                {
                    if (ObjConn != null)
                        ObjConn.Dispose();
                }
                return dt;
            }
        }
        /// <summary>
        /// 获取检验检疫机构代码 新版本
        /// </summary>
        /// <param name="RegNo">登记号</param>
        /// <returns></returns>
        public string GetEntRegAreaCode(string RegNo)
        {
            // Looks up the agency code for the given registration number; a null RegNo is sent as
            // an empty string. If no row matches, ExecuteScalar yields null and ToString throws.
            // Like a missing table, that lands in the fallback, which ignores RegNo.
            try
            {
                string strData = "";
                // OLE DB parameters are positional for the ? placeholder, so the "@REG_NO" name
                // given below plays no part in matching; only the order of added parameters
                // matters.
                string strSQL = "SELECT REG_CONFIG_CODE FROM OriS_Multi_DefaultInfo WHERE REG_NO=?";
                string strConn = ConnString.DeclConnStr;
                using (OleDbConnection ObjConn = new OleDbConnection(strConn))
                {
                    ObjConn.Open();
                    OleDbCommand Objcommand = new OleDbCommand(strSQL, ObjConn);
                    Objcommand.Parameters.AddWithValue("@REG_NO", RegNo == null ? "" : RegNo);
                    strData = Objcommand.ExecuteScalar().ToString();
                }
                return strData;

            }
            catch
            {
                string strData = "";
                string strSQL = "SELECT X_NAME FROM OriS_DefaultInfo where X_CODE='cert_reg_config'";
                string strConn = ConnString.DeclConnStr;
                OleDbConnection ObjConn = new OleDbConnection(strConn);
                try
                {
                    ObjConn.Open();
                    OleDbCommand Objcommand = new OleDbCommand(strSQL, ObjConn);
                    strData = Objcommand.ExecuteScalar().ToString();
                    // The fallback value holds the code after an opening parenthesis. For
                    // "Name(123456)", IndexOf gives 4, so Substring(5, 6) returns "123456".
                    // Without '(' IndexOf is -1 and the first six characters are taken. A value
                    // too short for six characters throws, and that exception leaves the method
                    // after the finally disposes the connection.
                    strData = strData.Substring(strData.IndexOf('(') + 1, 6);
                }
                finally
                {
                    if (ObjConn != null)
                        ObjConn.Dispose();
                }
                return strData;

            }
        }
        /// <summary>
        /// Reports the registration as "configCode:regNo" plus the company name. Returns false only
        /// when both the table lookup and the fallback fail, and then both out values are empty
        /// strings.
        /// </summary>
        public bool GetEntRegNo(out string Reg_No, out string Corp_CN)
        {
            try
            {
                // TOP 1 with ORDER BY Modeule_Flag picks the row with the lowest flag value when
                // several registrations exist. Columns are read by position below: 0 is REG_NO, 1
                // Corp_CN, 2 Reg_Config_Code.
                string strSQL = "SELECT TOP 1 REG_NO,Corp_CN,Reg_Config_Code FROM OriS_Multi_DefaultInfo ORDER BY Modeule_Flag";
                string strConn = ConnString.DeclConnStr;
                using (OleDbConnection ObjConn = new OleDbConnection(strConn))
                {
                    OleDbCommand ObjCommand = new OleDbCommand(strSQL, ObjConn);
                    ObjConn.Open();
                    OleDbDataReader ObjReader = ObjCommand.ExecuteReader();
                    if (ObjReader.Read())
                    {
                        // The config code comes first, so Reg_Config_Code "123456" and REG_NO
                        // "7890" give "123456:7890".
                        Reg_No = ObjReader[2].ToString() + ":" + ObjReader[0].ToString();
                        Corp_CN = ObjReader[1].ToString();
                    }
                    else
                    {
                        // An empty table still counts as success: the method returns true with
                        // both values empty and does not try the fallback table.
                        Reg_No = "";
                        Corp_CN = "";
                    }
                    ObjReader.Close();
                }
                return true;
            }
            catch
            {
                // The fallback runs three single-value queries on one open connection, reusing the
                // command by swapping CommandText. It builds the same "code:number" format from
                // the 'cert_reg_config' and 'cert_reg_no' rows.
                try
                {
                    string strSQLCode = "SELECT X_NAME FROM OriS_DefaultInfo where X_CODE='cert_reg_config'";
                    string strSQLRegNo = "SELECT X_NAME FROM OriS_DefaultInfo where X_CODE='cert_reg_no'";
                    string strSQLCompany = "SELECT X_NAME FROM OriS_DefaultInfo where X_CODE='cert_corp_cn'";
                    string strConn = ConnString.DeclConnStr;
                    OleDbConnection ObjConn = new OleDbConnection(strConn);
                    try
                    {
                        OleDbCommand ObjCommand = new OleDbCommand(strSQLCode, ObjConn);
                        ObjConn.Open();
                        // A missing key row makes ExecuteScalar return null and ToString throw,
                        // which the outer catch turns into empty outputs and false.
                        Reg_No = ObjCommand.ExecuteScalar().ToString();
                        ObjCommand.CommandText = strSQLRegNo;
                        Reg_No = Reg_No + ":" + ObjCommand.ExecuteScalar().ToString();
                        ObjCommand.CommandText = strSQLCompany;
                        Corp_CN = ObjCommand.ExecuteScalar().ToString();
                    }
                    finally
                    {
                        if (ObjConn != null)
                            ObjConn.Dispose();
                    }
                    return true;
                }
                catch
                {
                    // Out parameters must be assigned on every path before returning, so this
                    // branch sets both even though nothing was read.
                    Reg_No = "";
                    Corp_CN = "";
                    return false;
                }
            }
        }
        /// <summary>
        /// Reads only the OriS_DefaultInfo key/value row for 'cert_reg_no'. On any error it shows
        /// the message in a dialog and returns an empty string instead of throwing.
        /// </summary>
        public string GetEntRegNoPY()
        {
            string strData = "";
            string strSQL = "SELECT X_NAME FROM OriS_DefaultInfo where X_CODE='cert_reg_no'";
            string strConn = ConnString.DeclConnStr;
            OleDbConnection ObjConn = new OleDbConnection(strConn);
            OleDbCommand Objcommand = new OleDbCommand(strSQL, ObjConn);
            try
            {
                ObjConn.Open();
                strData = Objcommand.ExecuteScalar().ToString();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
            finally
            {
                ObjConn.Close();
            }
            return strData;
        }
        /// <summary>
        /// Runs the same query as the first step of GetEntRegNo(), but has no fallback table. On
        /// error the message is shown and the table is returned as filled so far, possibly empty.
        /// </summary>
        public DataTable GetEntRegNoDG()
        {
            DataTable dt = new DataTable("RegNo");
            string strSQL = "SELECT REG_NO FROM OriS_Multi_DefaultInfo ";
            string strConn = ConnString.DeclConnStr;
            OleDbConnection ObjConn = new OleDbConnection(strConn);
            OleDbDataAdapter ObjDA = new OleDbDataAdapter(strSQL, ObjConn);
            try
            {
                ObjConn.Open();
                ObjDA.Fill(dt);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误");
            }
            finally
            {
                ObjConn.Close();
            }
            return dt;
        }

    }
    /// <summary>
    /// 读取配置文件中的服务器URL
    /// </summary>
    public class ConnString
    {
        /// <summary>
        /// This is an instance field, so the ini file is read again each time a ConnString is
        /// constructed; the static members below need no instance.
        /// </summary>
        public string Explain = new GetParam(Application.StartupPath + @"\module81\module81.ini").IniReadValue("Explain", "Visible");
        public ConnString()
        {
        }
        /// <summary>
        /// Static, so the [WEBSERVICE] URL key is read once for the process rather than per use;
        /// later edits to the ini file are not seen while the program runs.
        /// </summary>
        public static string URL = new GetParam(Application.StartupPath + @"\module81\module81.ini").IniReadValue("WEBSERVICE", "URL");
        /// <summary>
        /// Every CiqRegNo query uses this connection string, which points at the database file
        /// under module20 beside the executable.
        /// </summary>
        public static string DeclConnStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Application.StartupPath + @"\module20\database.mdb;Jet OLEDB:Database Password=YOUR_DB_PASSWORD";//保存的目标数据库,申报模块
        public static string DeclConnStr1 = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Application.StartupPath + @"\module10\database.mdb;Jet OLEDB:Database Password=YOUR_DB_PASSWORD";//保存的目标数据库，登记模块



    }
    /// <summary>
    /// Both export methods are static and share one sheet layout. Row 1 is a merged title, row 2 is
    /// merged from column 2 and left blank, row 3 holds headers, and data starts at row 4.
    /// </summary>
    public class DataToExcel
    {
        public DataToExcel()
        {
        }

        /// <summary>
        /// Writes certificate receipt rows to a new .xls file, exporting only the first
        /// Columns.Count - 2 table columns. With 12 columns, indexes 0 to 9 fill sheet columns 1 to
        /// 10, matching the ten widths set below. The title merge and border ranges use the same
        /// width.
        /// </summary>
        public static void OrinetDataToExcel(DataTable datatable)
        {
            // The EXCEL processes already running are the user's own, and the cleanup leaves them.
            Process[] runningExcel = Process.GetProcessesByName("EXCEL");
            // 设置Excel标头
            try
            {
                string[] headers = { "证书号", "种类", "证书状态", "接收时间", "签证时间", "发证时间", "审核人", "联系电话", "审核状态", "回执信息" };
                #region Excel 导出操作
                string filename = "";
                bool fileSaved = false;
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.DefaultExt = "xls";
                dlg.Filter = "Excel文件|*.xls";
                dlg.FileName = "证书回执信息";
                dlg.ShowDialog();
                filename = dlg.FileName;
                // A full path contains a drive colon; anything else, such as a bare preset name,
                // ends the export before Excel is started.
                if (filename.IndexOf(":") < 0) return;

                Excel.Application xlApp;
                Excel.Workbooks workbooks;
                Excel.Workbook workbook;
                Excel.Worksheet worksheet;
                xlApp = new Excel.ApplicationClass();
                if (xlApp == null)
                {
                    MessageBox.Show("无法创建Excel对象，可能您的电脑未安装Excel");
                    return;
                }

                workbooks = xlApp.Workbooks;
                // xlWBATWorksheet creates a workbook with a single worksheet, which Worksheets[1]
                // then picks. These COM collections are 1-based, as are Cells rows and columns.
                workbook = workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
                worksheet = (Excel.Worksheet)workbook.Worksheets[1];//取得sheet1
                //合并 设置标题栏
                worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[1, datatable.Columns.Count - 2]).MergeCells = true;
                worksheet.get_Range(worksheet.Cells[2, 2], worksheet.Cells[2, datatable.Columns.Count - 2]).MergeCells = true;
                worksheet.Cells[1, 1] = "证书回执信息";
                worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[1, 1]).Font.Bold = true;//粗体
                worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[1, 1]).Font.Size = 16;//字体
                worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[1, 1]).HorizontalAlignment = 2;
                worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[1, 1]).VerticalAlignment = 2;
                // 设置列宽
                worksheet.get_Range(worksheet.Cells[3, 1], worksheet.Cells[3, 1]).ColumnWidth = 11;
                worksheet.get_Range(worksheet.Cells[3, 2], worksheet.Cells[3, 2]).ColumnWidth = 4.8;
                worksheet.get_Range(worksheet.Cells[3, 3], worksheet.Cells[3, 3]).ColumnWidth = 6.75;
                worksheet.get_Range(worksheet.Cells[3, 4], worksheet.Cells[3, 4]).ColumnWidth = 12;
                worksheet.get_Range(worksheet.Cells[3, 5], worksheet.Cells[3, 5]).ColumnWidth = 12;
                worksheet.get_Range(worksheet.Cells[3, 6], worksheet.Cells[3, 6]).ColumnWidth = 12;
                worksheet.get_Range(worksheet.Cells[3, 7], worksheet.Cells[3, 7]).ColumnWidth = 8;
                worksheet.get_Range(worksheet.Cells[3, 8], worksheet.Cells[3, 8]).ColumnWidth = 10;
                worksheet.get_Range(worksheet.Cells[3, 9], worksheet.Cells[3, 9]).ColumnWidth = 8;
                worksheet.get_Range(worksheet.Cells[3, 10], worksheet.Cells[3, 10]).ColumnWidth = 30;
                // 写标题栏
                for (int i = 0; i <= headers.Length - 2; i++)
                {
                    worksheet.Cells[3, i + 1] = headers[i];
                    worksheet.get_Range(worksheet.Cells[3, i + 1], worksheet.Cells[3, i + 1]).Font.Bold = true;//粗体
                    worksheet.get_Range(worksheet.Cells[3, i + 1], worksheet.Cells[3, i + 1]).Font.Size = 9;//字体
                }
                for (int i = 0; i <= datatable.Rows.Count - 1; i++)
                {
                    worksheet.get_Range(worksheet.Cells[i + 4, 1], worksheet.Cells[i + 4, 1]).Font.Size = 9;//字体
                    // j + 1 maps the table column index to the sheet column. i + 4 puts table row
                    // 0 on sheet row 4, below the title rows and headers.
                    for (int j = 0; j <= datatable.Columns.Count - 3; j++)
                    {
                        // Coded columns are turned into text. PASS values 0 to 4 each map to a
                        // label, with 2 mapping to an empty string. Any other code matches no
                        // case, so the cell is never written and stays blank.
                        if (datatable.Columns[j].ColumnName == "PASS")
                        {
                            switch (datatable.Rows[i][j].ToString())
                            {
                                case "0":
                                    worksheet.Cells[i + 4, j + 1] = "不通过";
                                    break;
                                case "1":
                                    worksheet.Cells[i + 4, j + 1] = "通过";
                                    break;
                                case "2":
                                    worksheet.Cells[i + 4, j + 1] = "";
                                    break;
                                case "3":
                                    worksheet.Cells[i + 4, j + 1] = "缓证";
                                    break;
                                case "4":
                                    worksheet.Cells[i + 4, j + 1] = "待审";
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (datatable.Columns[j].ColumnName == "CERT_STATE")
                        {
                            // CERT_STATE values 0, 1 and 2 map to a label; other values leave the
                            // cell blank.
                            switch (datatable.Rows[i][j].ToString())
                            {
                                case "0":
                                    worksheet.Cells[i + 4, j + 1] = "新证";
                                    break;
                                case "1":
                                    worksheet.Cells[i + 4, j + 1] = "更改证";
                                    break;
                                case "2":
                                    worksheet.Cells[i + 4, j + 1] = "重发证";
                                    break;
                                default:
                                    break;
                            }

                        }
                        else if (datatable.Columns[j].ColumnName == "CERT_KIND")
                            worksheet.Cells[i + 4, j + 1] = (datatable.Rows[i][j].ToString() == "G" ? "FORM A" : "CO");
                        else if ((datatable.Columns[j].ColumnName == "REC_DATE") || ((datatable.Columns[j].ColumnName == "ACTION_DATE")) || ((datatable.Columns[j].ColumnName == "ISSUER_DATE")))
                            worksheet.Cells[i + 4, j + 1] = (datatable.Rows[i][j].ToString() != new DateTime(1900, 1, 1).ToString() ? String.Format("{0:yyyy-MM-dd HH:mm:ss}", datatable.Rows[i][j]) : "");
                        else
                            worksheet.Cells[i + 4, j + 1] = datatable.Rows[i][j].ToString();
                        worksheet.get_Range(worksheet.Cells[i + 4, j + 1], worksheet.Cells[i + 4, j + 1]).Font.Size = 9;//字体
                    }
                } // 添加边框
                // The border covers rows 1 to Rows.Count + 3, so with 5 data rows the grid spans
                // rows 1 to 8, title and blank row included.
                worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[datatable.Rows.Count + 3, datatable.Columns.Count - 2]).Borders.LineStyle = 1;
                // 保存EXCEL
                if (filename != "")
                {
                    //存在一个问题当用C#直接new Excel 时，并且打开生成的Excel，
                    //当选择Excel未保存就关闭的时候会出现“Excel遇到问题需要关闭，我们对此引起的不便表示歉意”
                    //但是当自己选择一个Exce目录进行Save的时候却是正常的，原因还没找到，不过解决的办法是调用一个SAVEAS方法，每次都正常保存
                    try
                    {
                        xlApp.Visible = true;
                        // Marking the workbook saved before SaveCopyAs keeps Quit from prompting,
                        // and SaveCopyAs writes the file without binding the open workbook to that
                        // path. fileSaved is set first and cleared again in the catch if the write
                        // fails.
                        workbook.Saved = true;
                        fileSaved = true;
                        workbook.SaveCopyAs(filename);
                    }
                    catch (Exception e)
                    {
                        fileSaved = false;
                        MessageBox.Show("导出文件时出错,文件可能正被打开！\n" + e.Message);
                    }
                }
                else
                    fileSaved = false;
                // Set again so the Quit below raises no save prompt, also on the path where no
                // file was written.
                workbook.Saved = true;
                xlApp.Quit();
                GC.Collect();
                xlApp = null;
                // This closes or kills the EXCEL processes started since the export began.
                KillProcess("EXCEL", runningExcel);
                // The success message appears only after Excel has been shut down, and only when
                // SaveCopyAs did not throw.
                if (fileSaved)
                    MessageBox.Show("EXCEL文档导出成功！", "导出成功", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
                #endregion
            }
            catch (Exception)
            {
                // Any failure, including COM errors while building the sheet, ends here. New EXCEL
                // processes are cleaned up, and a fixed message is shown instead of the exception
                // detail.
                KillProcess("EXCEL", runningExcel);
                MessageBox.Show("导出错误，请检查是否存在流程信息！");
            }
        }
        /// <summary>
        /// Writes declaration receipt rows with the same layout, exporting all but the last table
        /// column. With 6 columns, indexes 0 to 4 fill sheet columns 1 to 5 under the five headers
        /// and widths.
        /// </summary>
        public static void DeclDataToExcel(DataTable datatable)
        {
            // The EXCEL processes already running are the user's own, and the cleanup leaves them.
            Process[] runningExcel = Process.GetProcessesByName("EXCEL");
            // 设置Excel标头
            try
            {
                string[] headers = { "录入序号", "接收日期", "回执日期", "回执", "回执信息" };
                #region Excel 导出操作
                string filename = "";
                bool fileSaved = false;
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.DefaultExt = "xls";
                dlg.Filter = "Excel文件|*.xls";
                dlg.FileName = "回执信息";
                dlg.ShowDialog();
                filename = dlg.FileName;
                // As in the other export, a path without a drive colon stops here, before any
                // Excel object exists.
                if (filename.IndexOf(":") < 0) return;

                Excel.Application xlApp;
                Excel.Workbooks workbooks;
                Excel.Workbook workbook;
                Excel.Worksheet worksheet;
                xlApp = new Excel.ApplicationClass();
                if (xlApp == null)
                {
                    MessageBox.Show("无法创建Excel对象，可能您的电脑未安装Excel");
                    return;
                }

                workbooks = xlApp.Workbooks;
                workbook = workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
                worksheet = (Excel.Worksheet)workbook.Worksheets[1];//取得sheet1
                //合并 设置标题栏
                worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[1, datatable.Columns.Count - 1]).MergeCells = true;
                worksheet.get_Range(worksheet.Cells[2, 2], worksheet.Cells[2, datatable.Columns.Count - 1]).MergeCells = true;
                worksheet.Cells[1, 1] = "回执信息";
                worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[1, 1]).Font.Bold = true;//粗体
                worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[1, 1]).Font.Size = 16;//字体
                worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[1, 1]).HorizontalAlignment = 2;
                worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[1, 1]).VerticalAlignment = 2;
                // 设置列宽
                worksheet.get_Range(worksheet.Cells[3, 1], worksheet.Cells[3, 1]).ColumnWidth = 25;
                worksheet.get_Range(worksheet.Cells[3, 2], worksheet.Cells[3, 2]).ColumnWidth = 15;
                worksheet.get_Range(worksheet.Cells[3, 3], worksheet.Cells[3, 3]).ColumnWidth = 15;
                worksheet.get_Range(worksheet.Cells[3, 4], worksheet.Cells[3, 4]).ColumnWidth = 20;
                worksheet.get_Range(worksheet.Cells[3, 5], worksheet.Cells[3, 5]).ColumnWidth = 40;
                // 写标题栏
                for (int i = 0; i <= headers.Length - 1; i++)
                {
                    worksheet.Cells[3, i + 1] = headers[i];
                    worksheet.get_Range(worksheet.Cells[3, i + 1], worksheet.Cells[3, i + 1]).Font.Bold = true;//粗体
                    worksheet.get_Range(worksheet.Cells[3, i + 1], worksheet.Cells[3, i + 1]).Font.Size = 9;//字体
                }
                for (int i = 0; i <= datatable.Rows.Count - 1; i++)
                {
                    worksheet.get_Range(worksheet.Cells[i + 4, 1], worksheet.Cells[i + 4, 1]).Font.Size = 9;//字体
                    for (int j = 0; j <= datatable.Columns.Count - 2; j++)
                    {
                        // The two response times are written as year, month and day with Chinese
                        // unit characters, dropping the time of day; other columns go through
                        // ToString unchanged.
                        if ((datatable.Columns[j].ColumnName == "RSP_GEN_TIME") || ((datatable.Columns[j].ColumnName == "RSP_SEND_TIME")))
                            worksheet.Cells[i + 4, j + 1] = String.Format("{0:yyyy年MM月dd日}", datatable.Rows[i][j]);
                        else
                            worksheet.Cells[i + 4, j + 1] = datatable.Rows[i][j].ToString();
                        worksheet.get_Range(worksheet.Cells[i + 4, j + 1], worksheet.Cells[i + 4, j + 1]).Font.Size = 9;//字体
                    }
                }
                // 添加边框
                worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[datatable.Rows.Count + 3, datatable.Columns.Count - 1]).Borders.LineStyle = 1;
                // 保存EXCEL
                if (filename != "")
                {
                    //存在一个问题当用C#直接new Excel 时，并且打开生成的Excel，
                    //当选择Excel未保存就关闭的时候会出现“Excel遇到问题需要关闭，我们对此引起的不便表示歉意”
                    //但是当自己选择一个Exce目录进行Save的时候却是正常的，原因还没找到，不过解决的办法是调用一个SAVEAS方法，每次都正常保存
                    try
                    {
                        xlApp.Visible = true;
                        workbook.Saved = true;
                        fileSaved = true;
                        workbook.SaveCopyAs(filename);
                    }
                    catch (Exception e)
                    {
                        fileSaved = false;
                        MessageBox.Show("导出文件时出错,文件可能正被打开！\n" + e.Message);
                    }
                }
                else
                    fileSaved = false;
                // Marked saved again so Quit never prompts, whether or not SaveCopyAs succeeded.
                workbook.Saved = true;
                xlApp.Quit();
                GC.Collect();
                xlApp = null;
                // The EXCEL processes started since the export began are closed or killed here.
                KillProcess("EXCEL", runningExcel);
                if (fileSaved)
                    MessageBox.Show("EXCEL文档导出成功！", "导出成功", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
                #endregion
            }
            catch (Exception)
            {
                // Any failure while building or saving the sheet ends here, after the same process
                // cleanup as the normal path.
                KillProcess("EXCEL", runningExcel);
                MessageBox.Show("导出错误，请检查是否存在流程信息！");
            }
        }
        /// <summary> 
        /// 关闭Excel进程 
        /// </summary> 
        /// <param name="processName">进程名称</param> 
        /// <param name="running">the processes of that name to leave running</param>
        private static void KillProcess(string processName, Process[] running)
        {
            // Any exception, for example from a process that exits during the loop, ends the loop
            // silently, and the remaining processes are left as they are.
            try
            {
                // A process is spared when its Id appears in the snapshot taken before the export.
                // Others are first asked to close their main window, and Kill runs only when
                // CloseMainWindow returns false, as it does for a process with no main window.
                foreach (Process thisproc in Process.GetProcessesByName(processName))
                    if (!Array.Exists(running, other => other.Id == thisproc.Id) && !thisproc.CloseMainWindow())
                        thisproc.Kill();
            }
            catch (Exception)
            {

            }
        }
    }

}
