using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using module0;
using module81;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
	// A window the program opens, and what the test does with it.
	public class Reply
	{
		public string Caption;
		public Action<Form> Action;

		public Reply(string caption, Action<Form> action)
		{
			Caption = caption;
			Action = action;
		}

		public static Reply Close(string caption)
		{
			return new Reply(caption, form => form.Close());
		}
	}

	// Lays out the folder the program runs from (module81 reads it through Application.StartupPath)
	// and drives MainFrame as the host does.
	public static class Host
	{
		public static readonly string Folder = Application.StartupPath;
		public static readonly int Port;

		static Host()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			Ini("0");
			// As on .NET under a debugger: a control touched from another thread than its window's throws.
			System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = true;
		}

		public static void Ini(string explainVisible)
		{
			File.WriteAllText(Path.Combine(Folder, "module81", "module81.ini"),
				"[WEBSERVICE]\r\nURL=http://127.0.0.1:" + Port + "/Receipt.asmx\r\n[Explain]\r\nVisible=" + explainVisible + "\r\n");
		}

		// New module10 and module20 databases from the shipped schemas, with the rows of the SQL given.
		public static void Databases(string module10Sql, string module20Sql)
		{
			Database("module10", module10Sql);
			Database("module20", module20Sql);
		}

		public static void Database(string module, string sql)
		{
			string file = Path.Combine(Folder, module, "database.mdb");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			Store(file, File.ReadAllText(Path.Combine(Folder, "schema", module, "database.sql")) + sql);
		}

		// Empties the file in place, as the program may still hold it open, then runs the SQL.
		public static void Store(string file, string sql)
		{
			using (SqliteConnection conn = new SqliteConnection("Data Source=" + file))
			{
				conn.Open();
				SqliteDataReader tables = new SqliteCommand("SELECT name FROM sqlite_master WHERE type='table'", conn).ExecuteReader();
				while (tables.Read())
					sql = "DROP TABLE " + tables.GetString(0) + ";" + sql;
				tables.Close();
				new SqliteCommand(sql, conn).ExecuteNonQuery();
			}
		}

		public static void Sql(string file, string sql)
		{
			using (SqliteConnection conn = new SqliteConnection("Data Source=" + file))
			{
				conn.Open();
				new SqliteCommand(sql, conn).ExecuteNonQuery();
			}
		}

		// Starts the receipt service stand-in on the ini's port over a new store with the rows of the SQL given.
		public static Process Service(string sql)
		{
			Store(Path.Combine(Folder, "receipts.db"), File.ReadAllText(Path.Combine(Folder, "receipts.sql")) + sql);
			Process service = Process.Start(new ProcessStartInfo("mono", "ReceiptService.exe http://127.0.0.1:" + Port + "/ receipts.db") { UseShellExecute = false, WorkingDirectory = Folder });
			for (DateTime until = DateTime.Now.AddSeconds(20); ; Thread.Sleep(100))
				try
				{
					new TcpClient("127.0.0.1", Port).Close();
					return service;
				}
				catch (SocketException)
				{
					if (DateTime.Now > until)
						throw;
				}
		}

		// Creates and shows MainFrame as module0 does, then waits for the registration thread,
		// closing the licence stand-in's refusal.
		public static MainFrame Start(params Reply[] more)
		{
			MainFrame frame = new MainFrame();
			ModuleInfoStruct info = new ModuleInfoStruct();
			info.ModuleID = frame.getID();
			info.FrameStartup = true;
			info.FrameWindow = frame;
			GlobalParam.getModuleList().addElement(info);
			// Load starts the registration thread; here it runs GetRegistData once Load is done, as with
			// a slow registration server: under Mono, while Load runs, Invoke from another thread runs
			// the call on that thread instead of the window's.
			ManualResetEvent loaded = new ManualResetEvent(false);
			ThreadStart registration = (ThreadStart)Delegate.CreateDelegate(typeof(ThreadStart), frame, "GetRegistData");
			SetField(frame, "t", new Thread(() => { loaded.WaitOne(); registration(); }));
			frame.Show();
			loaded.Set();
			Answer(() => Wait(frame), new[] { Reply.Close("消息") }.Concat(more).ToArray());
			return frame;
		}

		// Waits for the frame's worker thread (registration or query), handling the window's events,
		// as the worker hands its changes to the window's thread.
		public static void Wait(MainFrame frame)
		{
			Thread worker = Field<Thread>(frame, "t");
			for (int slice = 0; !worker.Join(10); slice++)
			{
				Assert.True(slice < 5000, "the worker thread is still running");
				Application.DoEvents();
			}
			Application.DoEvents();
		}

		// Runs act on this thread while another answers the windows it opens, in order: it waits for
		// a visible form with each caption, keeps what the form says, and posts the reply to it.
		public static List<string> Answer(Action act, params Reply[] replies)
		{
			List<string> said = new List<string>();
			Exception error = null;
			Thread watcher = new Thread(() =>
			{
				List<Form> answered = new List<Form>();
				foreach (Reply reply in replies)
				{
					Form form = null;
					for (DateTime until = DateTime.Now.AddSeconds(30); form == null; Thread.Sleep(20))
					{
						if (DateTime.Now > until)
						{
							error = new TimeoutException("no window " + reply.Caption);
							return;
						}
						try
						{
							form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == reply.Caption && f.Visible && !answered.Contains(f));
						}
						catch (InvalidOperationException)
						{
						}
					}
					answered.Add(form);
					FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					said.Add(message != null ? (string)message.GetValue(form) : form.Text);
					form.BeginInvoke(reply.Action, form);
				}
			});
			watcher.Start();
			act();
			while (watcher.IsAlive)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			if (error != null)
				throw error;
			return said;
		}

		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}

		public static void SetField(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}

		public static void Call(object target, string name, params object[] args)
		{
			target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
		}

		// Clicks a control of the frame: a radio button is checked, then the control's Click handler
		// runs (Mono's PerformClick may pass over a control while another thread's dialog closes).
		public static void Click(MainFrame frame, string name)
		{
			RadioButton radio = Field<object>(frame, name) as RadioButton;
			if (radio != null)
				radio.Checked = true;
			Call(frame, name + "_Click", null, EventArgs.Empty);
		}

		public static T Control<T>(Form form) where T : Control
		{
			return form.Controls.OfType<T>().First();
		}

		public static Button Button(Form form, string text)
		{
			return form.Controls.OfType<Button>().First(b => b.Text == text);
		}
	}
}
