// Stand-in for module0, the suite's host program (not served): the module interface, the
// shared module list, and a Main that loads module81 and runs its window.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace module0
{
	public interface ModuleInfoInterface
	{
		string getID();
		string getName();
		string getKindID();
		string getRights();
		void postMessage(string strMsg);
		void refreshInterface();
	}

	public class ModuleInfoStruct
	{
		public string ModuleID;
		public bool FrameStartup;
		public Form FrameWindow;
	}

	public class GlobalParam
	{
		private static java.util.Vector moduleList = new java.util.Vector();

		public static java.util.Vector getModuleList()
		{
			return moduleList;
		}
	}

	public class Host
	{
		[STAThread]
		static void Main()
		{
			Assembly module = Assembly.LoadFrom(Path.Combine(Application.StartupPath, "module81.dll"));
			Form frame = (Form)module.CreateInstance("module81.MainFrame");
			ModuleInfoStruct info = new ModuleInfoStruct();
			info.ModuleID = ((ModuleInfoInterface)frame).getID();
			info.FrameStartup = true;
			info.FrameWindow = frame;
			GlobalParam.getModuleList().addElement(info);
			Application.Run(frame);
		}
	}
}
