using System.Data.OleDb;

namespace module81
{
	/// <summary>
	/// 企业备案信息，读取登记模块数据库的CiqS_Ent_Info
	/// </summary>
	public class EntRegNo
	{
		public EntRegNo()
		{
		}

		/// <summary>
		/// True with the Reg_No and Ent_Name of the row of that kind, or with "" and "" when there is
		/// no such row; false with "" and "" when the query fails.
		/// </summary>
		public bool GetEntInfo(int EntKind, out string RegNo, out string EntName)
		{
			RegNo = "";
			EntName = "";
			try
			{
				using (OleDbConnection ObjConn = new OleDbConnection(ConnString.DeclConnStr1))
				{
					OleDbCommand ObjCommand = new OleDbCommand("SELECT Reg_No,Ent_Name FROM CiqS_Ent_Info WHERE Ent_Kind=?", ObjConn);
					ObjCommand.Parameters.AddWithValue("@Ent_Kind", EntKind);
					ObjConn.Open();
					OleDbDataReader ObjReader = ObjCommand.ExecuteReader();
					if (ObjReader.Read())
					{
						RegNo = ObjReader[0].ToString();
						EntName = ObjReader[1].ToString();
					}
					ObjReader.Close();
				}
				return true;
			}
			catch
			{
				RegNo = "";
				EntName = "";
				return false;
			}
		}

		/// <summary>
		/// 获取企业备案号，没有时返回""
		/// </summary>
		public string GetEntRegNo()
		{
			string RegNo;
			string EntName;
			GetEntInfo(1, out RegNo, out EntName);
			return RegNo;
		}
	}
}
