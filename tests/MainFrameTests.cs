/*
 * Checks MainFrame against seeded local databases. Each test passes SQL to Host.Databases, opens
 * the frame with Host.Start, then reads private controls and fields by name through Host.Field and
 * drives handlers with Host.Click or Host.Call. Dialogs raised on the way are handled by Reply
 * objects given to Host.Answer or Host.Start, and the list Host.Answer returns is compared with
 * the expected message texts. Areas and Registrations are also seed data for SearchTests. Dispose
 * closes every open form so no window outlives its test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using module0;
using module81;
using Xunit;

namespace tests
{
	// The jobs that rest on the local databases, the licence stand-in and the host.
	public class MainFrameTests : IDisposable
	{
		/// <summary>
		/// Four areas; the start test expects only the three 44 codes in cmbArea, so 310000 is the
		/// row the list must leave out.
		/// </summary>
		public const string Areas = "INSERT INTO CiqS_T_Org_Info VALUES('440100','广州局'),('440110','广州机场'),('440300','深圳局'),('310000','上海局');";
		/// <summary>
		/// Two registrations of one company in different areas; the start test expects both numbers
		/// in cmbRegNo and 440300, the area of the first row, in txtArea.
		/// </summary>
		public const string Registrations = "INSERT INTO OriS_Multi_DefaultInfo VALUES('4400600001','甲公司','440300',2),('4400600002','甲公司','440100',1);";

		public void Dispose()
		{
			// ToList copies the forms first, since each Close takes a form out of
			// Application.OpenForms while the loop runs.
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				form.Close();
		}

		/// <summary>
		/// Items of a combo bound to a DataTable are DataRowView objects; any other item type makes
		/// Cast throw.
		/// </summary>
		public static string[] Column(IEnumerable rows, string name)
		{
			return rows.Cast<DataRowView>().Select(row => row[name].ToString()).ToArray();
		}

		[Fact]
		public void StartFillsTheAreaAndRegistrationLists()
		{
			Host.Databases(Areas, Registrations);
			MainFrame frame = Host.Start();

			DataTable areas = (DataTable)Host.Field<ComboBox>(frame, "cmbArea").DataSource;
			Assert.Equal(new[] { "440100", "440110", "440300" }, areas.Select().Select(row => row["Org_Code"].ToString()));
			Assert.Equal(new[] { "4400600001", "4400600002" }, Column(Host.Field<ComboBox>(frame, "cmbRegNo").Items, "REG_NO"));
			Assert.Equal("440300", Host.Field<TextBox>(frame, "txtArea").Text);
		}

		[Fact]
		public void StartFallsBackToTheDefaultInfoTable()
		{
			// Dropping the multi-registration table makes start-up read the key-value rows
			// instead; txtArea then gets 123456, the digits inside the cert_reg_config value.
			Host.Databases(Areas, "DROP TABLE OriS_Multi_DefaultInfo;" +
				"INSERT INTO OriS_DefaultInfo VALUES('cert_reg_no','4400600009'),('cert_reg_config','Agency(123456)'),('cert_corp_cn','乙公司');");
			MainFrame frame = Host.Start();

			Assert.Equal(new[] { "4400600009" }, Column(Host.Field<ComboBox>(frame, "cmbRegNo").Items, "REG_NO"));
			Assert.Equal("123456", Host.Field<TextBox>(frame, "txtArea").Text);
		}

		[Fact]
		public void LicenceRefusedStopsSearchAndActivation()
		{
			Host.Databases(Areas, Registrations);
			MainFrame frame = Host.Start();
			Assert.Equal(-1, Host.Field<int>(frame, "softstate"));

			List<string> said = Host.Answer(() =>
			{
				Host.Click(frame, "BTT_Search");
				Host.Wait(frame);
			}, Reply.Close("消息"));
			Assert.Equal(new[] { "注册服务器连接失败，无法完成查询！" }, said);
			Assert.Null(Host.Field<DataSet>(frame, "ds"));
			Assert.Empty(Host.Field<ListView>(frame, "CertList").Items);

			// The activation dialog gets a code typed and its button pressed; the second message
			// collected is the failure text.
			said = Host.Answer(() => Host.Click(frame, "button1"),
				new Reply("软件激活", form =>
				{
					Host.Control<TextBox>(form).Text = "0123-4567";
					Host.Button(form, "激活").PerformClick();
					form.Close();
				}),
				Reply.Close("消息"));
			Assert.Equal("激活失败", said[1]);
		}

		[Fact]
		public void DeclarationModeShowsTheEnterpriseRegistrationNumber()
		{
			// Kind 1 is inserted last, yet declaration mode shows its number; after that row is
			// deleted, leaving and re-entering the mode shows the 无 placeholder, so the box is
			// refilled on each switch into the mode.
			Host.Databases(Areas + "INSERT INTO CiqS_Ent_Info VALUES(2,'4400900002','乙'),(1,'4400900001','甲');", Registrations);
			MainFrame frame = Host.Start();
			TextBox regNo = Host.Field<TextBox>(frame, "txtDeclNo");

			Host.Click(frame, "rb_Decl");
			Assert.Equal(5, Host.Field<ListView>(frame, "CertList").Columns.Count);
			Assert.Equal("4400900001", regNo.Text);

			Host.Sql(Path.Combine(Host.Folder, "module10", "database.mdb"), "DELETE FROM CiqS_Ent_Info WHERE Ent_Kind=1");
			Host.Click(frame, "rb_Orinet");
			Host.Click(frame, "rb_Decl");
			Assert.Equal("无", regNo.Text);
		}

		// Enter in the number box looks the typed part up: no match, one match, or a choice.
		private static void LookUp(MainFrame frame, string caption, string noneMessage, string one, string oneFound)
		{
			TextBox number = Host.Field<TextBox>(frame, "cB_CertNo");
			Action enter = () => Host.Call(frame, "cB_CertNo_KeyDown", number, new KeyEventArgs(Keys.Enter));

			// 'X' matches no number, '10' occurs only in B100 and replaces the text, and '00'
			// occurs in all four numbers, so a choice dialog opens and index 1 must be A002.
			number.Text = "X";
			Assert.Equal(new[] { noneMessage }, Host.Answer(enter, Reply.Close("提示")));

			number.Text = one;
			enter();
			Assert.Equal(oneFound, number.Text);

			number.Text = "00";
			Host.Answer(enter, new Reply(caption, form =>
			{
				Host.Control<ListBox>(form).SelectedIndex = 1;
				Host.Button(form, "确  定").PerformClick();
			}));
			Assert.Equal("A002", number.Text);
		}

		[Fact]
		public void CertificateNumberLookUp()
		{
			Host.Databases(Areas, Registrations + "INSERT INTO ori_certgsp VALUES('A001');" +
				"INSERT INTO ori_certfe VALUES('A002'),('B100');INSERT INTO ori_certco VALUES('A003');");
			MainFrame frame = Host.Start();
			LookUp(frame, "选择证书号", "没有证书号可以选择！", "10", "B100");
		}

		[Fact]
		public void DeclarationNumberLookUp()
		{
			Host.Databases(Areas + "INSERT INTO ciq_in_apl VALUES('A001');" +
				"INSERT INTO ciq_out_apl VALUES('A002'),('B100');INSERT INTO ciq_pack_apl VALUES('A003');", Registrations);
			MainFrame frame = Host.Start();
			Host.Click(frame, "rb_Decl");
			LookUp(frame, "选择报检序号", "没有报检序号可以选择！", "10", "B100");
		}

		[Fact]
		public void AreaCodeFiltersTheAreaList()
		{
			Host.Databases(Areas, Registrations);
			MainFrame frame = Host.Start();

			Host.Field<TextBox>(frame, "txtArea").Text = "4401";
			Assert.Equal(new[] { "440100", "440110" }, Column(Host.Field<ComboBox>(frame, "cmbArea").Items, "Org_Code"));
		}

		[Fact]
		public void ExplainShowsTheDescriptionAtStartAndFromTheLink()
		{
			string[] expected = File.ReadAllLines(Path.Combine(Host.Folder, "module81", "软件说明.txt"));
			List<string[]> shown = new List<string[]>();
			Action<Form> read = form =>
			{
				shown.Add(Host.Control<TextBox>(form).Lines);
				form.Close();
			};
			Host.Databases(Areas, Registrations);
			// Ini("1") makes the description show at start; the finally block resets it so later
			// tests start without that dialog.
			Host.Ini("1");
			MainFrame frame;
			try
			{
				frame = Host.Start(new Reply("证书回执查询系统 V1.0 软件说明", read));
			}
			finally
			{
				Host.Ini("0");
			}

			Host.Answer(() => Host.Click(frame, "label8"), new Reply("证书回执查询系统 V1.0 软件说明", read));
			Assert.Equal(2, shown.Count);
			// Only as many lines as the file has are compared, so text the dialog adds after them
			// does not fail the test.
			Assert.All(shown, lines => Assert.Equal(expected, lines.Take(expected.Length)));
		}

		[Fact]
		public void CloseResetsTheHostEntry()
		{
			Host.Databases(Areas, Registrations);
			MainFrame frame = Host.Start();
			java.util.Vector modules = GlobalParam.getModuleList();
			// The frame is expected to be the newest entry in the global module list.
			ModuleInfoStruct entry = (ModuleInfoStruct)modules.elementAt(modules.size() - 1);
			Assert.Same(frame, entry.FrameWindow);

			frame.Close();
			Assert.False(entry.FrameStartup);
			Assert.Null(entry.FrameWindow);
		}
	}
}
