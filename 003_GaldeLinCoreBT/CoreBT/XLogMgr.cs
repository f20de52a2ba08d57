using System;
using System.IO;

namespace GaldeLin.CoreBT.XLog
{
    /// <summary>
    /// The program's log file. Write before Open and Close without Open do nothing.
    /// </summary>
    public static class XLogMgr
    {
        private static StreamWriter sw = null;
        //-------------------------
        /// <summary>
        /// Appends to the file at path from now on.
        /// </summary>
        public static void Open(string path)
        {
            Close();
            sw = new StreamWriter(path, true) { AutoFlush = true };
        }
        //-------------------------
        public static void Write(string s)
        {
            if (sw == null) return;
            sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + s);
        }
        //-------------------------
        public static void Close()
        {
            if (sw == null) return;
            sw.Close();
            sw = null;
        }
    }
}
