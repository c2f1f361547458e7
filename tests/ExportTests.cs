using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using module81;
using Xunit;

namespace tests
{
	// Exporting the last search's receipts, the save dialog answered with a path that holds a ':'
	// (the export takes a name without one for a cancelled dialog).
	public partial class SearchTests
	{
		/// <summary>
		/// A subfolder literally named "C:" under the program folder; every export is saved there.
		/// </summary>
		private static readonly string Folder = Path.Combine(Host.Folder, "C:");

		/// <summary>
		/// Every descendant control of parent, depth first, so the save dialog's nested combo box
		/// and buttons can be found.
		/// </summary>
		private static IEnumerable<Control> All(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));
		}

		/// <summary>
		/// Puts the full path into the file-name box that shows the suggested name, then presses
		/// Save; First throws if no box holds that name.
		/// </summary>
		private static Reply SaveAs(string suggested, string path)
		{
			return new Reply("Save As", form =>
			{
				All(form).OfType<ComboBox>().First(box => box.Text == suggested).Text = path;
				All(form).OfType<Button>().First(button => button.Text == "Save").PerformClick();
			});
		}

		private static string[] Export(MainFrame frame, string suggested)
		{
			Directory.CreateDirectory(Folder);
			// For "回执信息" this gives Folder/C:/回执信息.xls; deleting it first ensures the lines read
			// afterwards come only from this export.
			string path = Path.Combine(Folder, suggested + ".xls");
			File.Delete(path);
			// said[0] is the dialog caption "Save As"; said[1] is the text of the message box
			// captioned 导出成功.
			List<string> said = Host.Answer(() => Host.Click(frame, "BTT_Export"), SaveAs(suggested, path), Reply.Close("导出成功"));
			Assert.Equal("EXCEL文档导出成功！", said[1]);
			return File.ReadAllLines(path);
		}

		[Fact]
		public void CertificateExportWritesTheListedReceipts()
		{
			MainFrame frame = Start(Certificates);
			Search(frame);
			// An Excel that the user has open stays open.
			string excel = Path.Combine(Host.Folder, "EXCEL");
			// A copy of sleep named EXCEL stands for an Excel process the user already runs; the
			// argument 20 keeps it alive through the export.
			File.Copy("/bin/sleep", excel, true);
			Process usersExcel = Process.Start(excel, "20");

			Assert.Equal(new[]
			{
				"证书回执信息",
				"",
				"证书号\t种类\t证书状态\t接收时间\t签证时间\t发证时间\t审核人\t联系电话\t审核状态",
				"C1\tFORM A\t新证\t2026-03-05 14:30:00\t2026-03-06 09:00:00\t2026-03-07 10:00:00\t张三\t020-1\t通过",
				"C2\tCO\t更改证\t2026-03-06 08:00:00\t2026-03-06 09:30:00\t\t李四\t020-2\t不通过",
				"C3\tCO\t重发证\t2026-03-07 08:00:00\t2026-03-07 09:30:00\t2026-03-08 10:00:00\t王五\t020-3\t缓证",
				"C4\tFORM A\t新证\t2026-03-10 23:00:00\t2026-03-10 23:30:00\t\t赵六\t020-4\t待审",
			}, Export(frame, "证书回执信息"));
			Assert.False(usersExcel.HasExited);
			usersExcel.Kill();
		}

		[Fact]
		public void DeclarationExportWritesTheListedReceipts()
		{
			MainFrame frame = Start(Declarations);
			Host.Click(frame, "rb_Decl");
			Host.Field<ComboBox>(frame, "cmbArea").SelectedValue = "440100";
			Search(frame);

			Assert.Equal(new[]
			{
				"回执信息",
				"",
				"录入序号\t接收日期\t回执日期\t回执\t回执信息",
				"D1\t2026年03月05日\t2026年03月05日\t审核通过\t回执信息一",
				"D2\t2026年03月06日\t2026年03月06日\t退单\t回执信息二",
			}, Export(frame, "回执信息"));
		}

		[Fact]
		public void ExportWritesNothingWhenCancelledOrBeforeASearch()
		{
			MainFrame frame = Start(Certificates);
			Directory.CreateDirectory(Folder);
			foreach (string file in Directory.GetFiles(Folder))
				File.Delete(file);

			Assert.Equal(new[] { "数据集为空，无法导出！" }, Host.Answer(() => Host.Click(frame, "BTT_Export"), Reply.Close("消息")));

			Search(frame);
			Assert.Equal(new[] { "Save As" }, Host.Answer(() => Host.Click(frame, "BTT_Export"),
				new Reply("Save As", form => All(form).OfType<Button>().First(button => button.Text == "Cancel").PerformClick())));
			// A cancelled dialog must leave no file behind.
			Assert.Empty(Directory.GetFiles(Folder));
		}
	}
}
