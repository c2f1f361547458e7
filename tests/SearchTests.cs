/*
 * Drives receipt searches end to end. Start launches the service process with seed SQL, opens the
 * frame over seeded local databases, forces softstate past the licence and sets the date pickers;
 * Search clicks the button and waits, returning the message texts; Rows reads CertList back as
 * arrays of cell text. Certificate mode is the default, and rb_Decl switches to declaration
 * receipts filtered by the enterprise number. Dispose kills the service process if it is still
 * running and closes all forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using module81;
using Xunit;

namespace tests
{
	// Searching receipts through the receipt service stand-in, behind the licence: each test sets
	// softstate to 1 once the registration thread has ended.
	public partial class SearchTests : IDisposable
	{
		/// <summary>
		/// C1 to C4 match the registration, area 440300 and date range; X1 has another number, X2
		/// another area, X3 starts at midnight after the last picked day and X4 one second before
		/// the first, so the range covers the whole last day, as C4 at 23:00 shows.
		/// </summary>
		public const string Certificates =
			"INSERT INTO ORI_RECEIPT VALUES('C1','G','0','2026-03-05 14:30:00','2026-03-06 09:00:00','2026-03-07 10:00:00','张三','020-1','1','回执一','440300','4400600001');" +
			"INSERT INTO ORI_RECEIPT VALUES('C2','C','1','2026-03-06 08:00:00','2026-03-06 09:30:00','1900-01-01 00:00:00','李四','020-2','0','回执二','440300','4400600001');" +
			"INSERT INTO ORI_RECEIPT VALUES('C3','C','2','2026-03-07 08:00:00','2026-03-07 09:30:00','2026-03-08 10:00:00','王五','020-3','3','回执三','440300','4400600001');" +
			"INSERT INTO ORI_RECEIPT VALUES('C4','G','0','2026-03-10 23:00:00','2026-03-10 23:30:00','1900-01-01 00:00:00','赵六','020-4','4','回执四','440300','4400600001');" +
			"INSERT INTO ORI_RECEIPT VALUES('X1','G','0','2026-03-05 14:30:00','2026-03-06 09:00:00','2026-03-07 10:00:00','张三','020-1','1','别的注册号','440300','4400600002');" +
			"INSERT INTO ORI_RECEIPT VALUES('X2','G','0','2026-03-05 14:30:00','2026-03-06 09:00:00','2026-03-07 10:00:00','张三','020-1','1','别的地区','440100','4400600001');" +
			"INSERT INTO ORI_RECEIPT VALUES('X3','G','0','2026-03-11 00:00:00','2026-03-11 09:00:00','2026-03-11 10:00:00','张三','020-1','1','之后','440300','4400600001');" +
			"INSERT INTO ORI_RECEIPT VALUES('X4','G','0','2026-02-28 23:59:59','2026-03-01 09:00:00','2026-03-01 10:00:00','张三','020-1','1','之前','440300','4400600001');";
		/// <summary>
		/// Only D1 and D2 belong to 4400900001, the kind-1 enterprise Start seeds; X1 is another
		/// enterprise's receipt and must not be listed.
		/// </summary>
		public const string Declarations =
			"INSERT INTO DECL_RECEIPT VALUES('D1','2026-03-05 14:30:00','2026-03-05 15:00:00','审核通过','回执信息一','440100','4400900001');" +
			"INSERT INTO DECL_RECEIPT VALUES('D2','2026-03-06 08:00:00','2026-03-06 08:10:00','退单','回执信息二','440100','4400900001');" +
			"INSERT INTO DECL_RECEIPT VALUES('X1','2026-03-06 08:00:00','2026-03-06 08:10:00','退单','别的企业','440100','4400900002');";

		/// <summary>
		/// Kept so Dispose can kill the process a test started; null when Start never ran.
		/// </summary>
		private Process service;

		public void Dispose()
		{
			if (service != null && !service.HasExited)
				service.Kill();
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				form.Close();
		}

		// Starts the service and the frame behind the licence, asking for 2026-3-1 to 2026-3-10.
		public MainFrame Start(string receipts)
		{
			service = Host.Service(receipts);
			Host.Databases(MainFrameTests.Areas + "INSERT INTO CiqS_Ent_Info VALUES(1,'4400900001','甲公司');", MainFrameTests.Registrations);
			MainFrame frame = Host.Start();
			Host.SetField(frame, "softstate", 1);
			Host.Field<DateTimePicker>(frame, "dtpFirst").Value = new DateTime(2026, 3, 1);
			Host.Field<DateTimePicker>(frame, "dtpLast").Value = new DateTime(2026, 3, 10);
			return frame;
		}

		public static List<string> Search(MainFrame frame, params Reply[] replies)
		{
			// An empty list means the search raised no message, which the tests take as success.
			return Host.Answer(() =>
			{
				Host.Click(frame, "BTT_Search");
				Host.Wait(frame);
			}, replies);
		}

		public static string[][] Rows(MainFrame frame)
		{
			return Host.Field<ListView>(frame, "CertList").Items.Cast<ListViewItem>()
				.Select(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text).ToArray()).ToArray();
		}

		/// <summary>
		/// Uses the current culture's default text, so expected cells match the list only when it
		/// formats times the same way.
		/// </summary>
		private static string Time(int month, int day, int hour, int minute)
		{
			return new DateTime(2026, month, day, hour, minute, 0).ToString();
		}

		private static void ReadReceipt(MainFrame frame, int row, string expected)
		{
			// The selection change handler is called directly after selecting, and the receipt box
			// must then show that row's receipt text.
			Host.Field<ListView>(frame, "CertList").Items[row].Selected = true;
			Host.Call(frame, "CertList_SelectedIndexChanged", null, EventArgs.Empty);
			Assert.Equal(expected, Host.Field<TextBox>(frame, "TB_ReceiptInfo").Text);
		}

		[Fact]
		public void CertificateSearchListsTheReceiptsOfTheRegistrationAreaAndDates()
		{
			MainFrame frame = Start(Certificates);
			Assert.Empty(Search(frame));

			// Codes become text: G is FORM A, C is CO, the third field 0/1/2 and the ninth 1/0/3/4
			// become the texts in these rows, and the placeholder time in C2 and C4 leaves an
			// empty cell.
			Assert.Equal(new[]
			{
				new[] { "C1", "FORM A", "新证", Time(3, 5, 14, 30), Time(3, 6, 9, 0), Time(3, 7, 10, 0), "张三", "020-1", "通过", "回执一" },
				new[] { "C2", "CO", "更改证", Time(3, 6, 8, 0), Time(3, 6, 9, 30), "", "李四", "020-2", "不通过", "回执二" },
				new[] { "C3", "CO", "重发证", Time(3, 7, 8, 0), Time(3, 7, 9, 30), Time(3, 8, 10, 0), "王五", "020-3", "缓证", "回执三" },
				new[] { "C4", "FORM A", "新证", Time(3, 10, 23, 0), Time(3, 10, 23, 30), "", "赵六", "020-4", "待审", "回执四" },
			}, Rows(frame));
			Assert.Equal("数量： 4", Host.Field<StatusBar>(frame, "stbQuan").Panels[0].Text);
			ReadReceipt(frame, 1, "回执二");
		}

		[Fact]
		public void DeclarationSearchListsTheReceiptsOfTheEnterprise()
		{
			MainFrame frame = Start(Declarations);
			Host.Click(frame, "rb_Decl");
			// Declaration receipts are seeded in 440100, so the area is switched from the 440300
			// start-up value.
			Host.Field<ComboBox>(frame, "cmbArea").SelectedValue = "440100";
			Assert.Empty(Search(frame));

			Assert.Equal(new[]
			{
				new[] { "D1", Time(3, 5, 14, 30), Time(3, 5, 15, 0), "审核通过", "回执信息一" },
				new[] { "D2", Time(3, 6, 8, 0), Time(3, 6, 8, 10), "退单", "回执信息二" },
			}, Rows(frame));
			ReadReceipt(frame, 0, "回执信息一");
		}

		[Fact]
		public void SearchRefusesWrongDatesNoAreaAndLongSpansWithoutANumber()
		{
			MainFrame frame = Start(Certificates);
			DateTimePicker first = Host.Field<DateTimePicker>(frame, "dtpFirst");

			first.Value = new DateTime(2026, 3, 11);
			Assert.Equal(new[] { "查询条件不正确，开始时间应小于结束时间！" }, Search(frame, Reply.Close("消息")));

			// Moving the start back makes a 38-day span, over the 31-day limit.
			first.Value = new DateTime(2026, 1, 31);
			Assert.Equal(new[] { "时间间隔必须小于31天！" }, Search(frame, Reply.Close("消息")));

			first.Value = new DateTime(2026, 3, 1);
			// 99 matches no area, and the refusal leaves ds unset.
			Host.Field<TextBox>(frame, "txtArea").Text = "99";
			Assert.Equal(new[] { "请选择正确的地区！" }, Search(frame, Reply.Close("消息")));
			Assert.Null(Host.Field<DataSet>(frame, "ds"));

			// With a number, a span over 31 days is sent.
			Host.Field<TextBox>(frame, "txtArea").Text = "440300";
			first.Value = new DateTime(2026, 1, 31);
			Host.Field<TextBox>(frame, "cB_CertNo").Text = "C3";
			Assert.Empty(Search(frame));
			Assert.Equal(new[] { "C3" }, Rows(frame).Select(row => row[0]));
		}

		[Fact]
		public void SearchSaysQueryErrorWhenTheServiceFailsOrIsStopped()
		{
			MainFrame frame = Start(Certificates);

			// Without its store the service answers HTTP 500.
			System.IO.File.Delete(System.IO.Path.Combine(Host.Folder, "receipts.db"));
			Assert.Equal(new[] { "查询出现错误！" }, Search(frame, Reply.Close("消息")));

			// A stopped service gives the same message as a failing one, and the list is left
			// empty.
			service.Kill();
			service.WaitForExit();
			Assert.Equal(new[] { "查询出现错误！" }, Search(frame, Reply.Close("消息")));
			Assert.Empty(Rows(frame));
		}
	}
}
