using System.Collections.ObjectModel;
using System.Linq;
using GaldeLin.CoreVM;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// Staff roles; a user's XParent_IDX is its role's IDX.
    /// </summary>
    public static class BPXMDRoleMgr
    {
        public static readonly ObservableCollection<XMDRole> aXMDRoleList = new ObservableCollection<XMDRole>();
        //-------------------------
        /// <summary>
        /// With fChild each role's aMDUser holds the loaded users whose XParent_IDX is the role's IDX.
        /// </summary>
        public static void LoadAll(bool fChild)
        {
            BPAppMgr.bt.LoadInto("XMDRole", aXMDRoleList);
            if (fChild) LoadUsers();
        }
        //-------------------------
        /// <summary>
        /// Rebuilds each role's aMDUser from BPXMDUserMgr's current users; LoadAll with fChild and
        /// the Roles page (on open and Reload) call it.
        /// </summary>
        public static void LoadUsers()
        {
            foreach (XMDRole r in aXMDRoleList)
            {
                r.aMDUser = new ObservableCollection<XMDUser>(BPXMDUserMgr.aXMDUserList.Where(u => u.XParent_IDX == r.IDX));
            }
        }
        //-------------------------
        public static XMDRole Find(int idx)
        {
            return XBTStore.Find(aXMDRoleList, idx);
        }
        //-------------------------
        public static int Save(XMDRole a)
        {
            return BPAppMgr.bt.Save("XMDRole", aXMDRoleList, a);
        }
        //-------------------------
        public static bool Delete(int idx, bool fChild)
        {
            return BPAppMgr.bt.Delete("XMDRole", aXMDRoleList, idx);
        }
    }
}
