using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GaldeLin.CoreVM;

namespace GaldeLin.CoreBT.XLog
{
    /// <summary>
    /// The program's log file. Write before Open and Close without Open do nothing. The access log
    /// is the LOG table of the open store (BPAppMgr.bt).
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
        //-------------------------
        /// <summary>
        /// Appends one LOG row with the next LogID, stamped now.
        /// </summary>
        public static void WriteLog(string sTitle, string sMessage)
        {
            List<XLOG> aRows = BPAppMgr.bt.Load<XLOG>("LOG");
            int id = aRows.Count > 0 ? aRows.Max(x => x.LogID) + 1 : 1;
            aRows.Add(new XLOG { LogID = id, Title = sTitle, Message = sMessage, Timestamp = DateTime.Now });
            BPAppMgr.bt.Write("LOG", aRows);
        }
        //-------------------------
        /// <summary>
        /// The LOG rows with this Title in any case, as a login's ID matches, newest first, at most nTop.
        /// </summary>
        public static List<XLOG> FindLog(string sTitle, int nTop)
        {
            return BPAppMgr.bt.Load<XLOG>("LOG").Where(x => string.Equals(x.Title, sTitle, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(x => x.Timestamp).ThenByDescending(x => x.LogID).Take(nTop).ToList();
        }
    }
}
