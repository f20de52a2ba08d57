using System.Collections.ObjectModel;
using GaldeLin.CoreVM;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// Staff accounts, matched by Login.
    /// </summary>
    public static class BPXMDUserMgr
    {
        public static readonly ObservableCollection<XMDUser> aXMDUserList = new ObservableCollection<XMDUser>();
        //-------------------------
        public static void LoadAll(bool fChild)
        {
            BPAppMgr.bt.LoadInto("XMDUser", aXMDUserList);
        }
        //-------------------------
        public static int Save(XMDUser a)
        {
            return BPAppMgr.bt.Save("XMDUser", aXMDUserList, a);
        }
        //-------------------------
        public static bool Delete(int idx, bool fChild)
        {
            return BPAppMgr.bt.Delete("XMDUser", aXMDUserList, idx);
        }
    }
}
