/*
 * Reads a UTF-8 text file from the module81 folder under the application's startup directory and
 * returns its whole content as one string, rebuilt line by line.
 */
using System.Text;
using System.Windows.Forms;


namespace module81
{
    public class ReadLisence
    {
        public ReadLisence()
        {
        }

        /// <summary>
        /// 读取txt文件
        /// </summary>
        public string ReadTXT()
        {
            string lisence = "";
            //读取txt文件
            string strPath = System.Windows.Forms.Application.StartupPath + "\\module81\\软件说明.txt";
            System.IO.FileStream fs = new System.IO.FileStream(strPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.StreamReader sr = new System.IO.StreamReader(fs, System.Text.Encoding.UTF8);
            sr.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            for (string line = sr.ReadLine(); line != null; line = sr.ReadLine())
            {
                // ReadLine strips line endings and each line gets "\n" appended, so "a\r\nb"
                // becomes "a\nb\n"; an empty file yields "".
                lisence = lisence + line + "\n";
            }
            sr.Close();
            return lisence;
        }
    }

}
