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
        //-------------------------
        /// <summary>
        /// The form a password is stored in: a salted BCrypt hash, never the password itself.
        /// </summary>
        public static string HashPassword(string pwd)
        {
            return BCrypt.Net.BCrypt.HashPassword(pwd);
        }
        //-------------------------
        /// <summary>
        /// True when pwd is the user's password. A row stored before passwords were hashed holds
        /// the password itself, and is still read.
        /// </summary>
        public static bool CheckPassword(XMDUser a, string pwd)
        {
            if (a == null || a.Password == null) return false;
            return IsHashed(a.Password) ? BCrypt.Net.BCrypt.Verify(pwd, a.Password) : a.Password == pwd;
        }
        //-------------------------
        public static bool IsHashed(string sPassword)
        {
            return sPassword != null && sPassword.Length == 60 && sPassword.StartsWith("$2");
        }
        //-------------------------
        /// <summary>
        /// What a form saves from its password box: a box that still holds a stored hash keeps
        /// it, any other text is hashed.
        /// </summary>
        public static string PasswordFromBox(string sBox)
        {
            return IsHashed(sBox) ? sBox : HashPassword(sBox);
        }
    }
}
