using System.IO;

namespace module81
{
	/// <summary>
	/// 读取ini配置文件
	/// </summary>
	public class GetParam
	{
		private string path;

		public GetParam(string path)
		{
			this.path = path;
		}

		/// <summary>
		/// Returns "" when the file, the section or the key is missing. Names match without regard
		/// to case, as in Windows ini files.
		/// </summary>
		public string IniReadValue(string section, string key)
		{
			if (!File.Exists(path))
				return "";
			bool inSection = false;
			foreach (string text in File.ReadAllLines(path))
			{
				string line = text.Trim();
				int equals = line.IndexOf('=');
				if (line.StartsWith("[") && line.EndsWith("]"))
					inSection = string.Compare(line.Substring(1, line.Length - 2).Trim(), section, true) == 0;
				else if (inSection && equals > 0 && string.Compare(line.Substring(0, equals).Trim(), key, true) == 0)
					return line.Substring(equals + 1).Trim();
			}
			return "";
		}
	}
}
