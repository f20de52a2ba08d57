using GaldeLin.CoreBT;

namespace Com.Torvilio.TCMLibrary
{
    /// <summary>
    /// The TCM reference store (BTDir\TCM), kept like BPAppMgr's. MainWindow closes it right after
    /// LoadAll, so the managers serve from memory and Save opens it again where it was.
    /// </summary>
    public static class BPTcmMgr
    {
        private static XBTStore bt = null;
        private static string sDir = null;
        private static string sName = null;
        //-------------------------
        public static void OpenBT(string dir, string name)
        {
            sDir = dir;
            sName = name;
            bt = new XBTStore(dir, name);
        }
        //-------------------------
        public static void CloseBT()
        {
            bt = null;
        }
        //-------------------------
        /// <summary>
        /// The open store, or the last one opened, opened again.
        /// </summary>
        public static XBTStore GetBT()
        {
            return bt ?? new XBTStore(sDir, sName);
        }
        //-------------------------
        /// <summary>
        /// Reloads every list, each cleared first; the chapters gather their items last.
        /// </summary>
        public static void LoadAll(bool fChild)
        {
            bt.LoadInto("SubjectXX", BPTCMSubjectMgr.aSubjectXXList);
            bt.LoadInto("TcmHerbX", BPTCMHerbMgr.aTcmHerbXList);
            bt.LoadInto("TcmPrescribeX", BPTCMPrescribeMgr.aTcmPrescribeXList);
            bt.LoadInto("TcmHerbChapterX", BPTCMHerbChapterMgr.aTcmHerbChapterXList);
            bt.LoadInto("TcmPrescribeChapterX", BPTCMPrescribeChapterMgr.aTcmPrescribeChapterXList);
            BPTCMHerbChapterMgr.LinkAll();
            BPTCMPrescribeChapterMgr.LinkAll();
        }
    }
}
