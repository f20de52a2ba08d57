/*
 * Gives the UI access to the user and role lists held by BPXMDUserMgr and BPXMDRoleMgr. Lookups by
 * IDX, user ID or role name store their match in aXMDUser or aXMDRole. Saves go straight to the BP
 * managers, and deletes report their outcome in a message box.
 */
using System;


using System.Collections.ObjectModel;

using GaldeLin.CoreVM;
using GaldeLin.CoreBT;

using System.Windows;

namespace GaldeLin
{
    /// <summary>
    /// 管理主MD列表數據
    /// </summary>
    public class MDUserRoleMgr
    {
        /// <summary>
        /// Starts as an empty collection, so a lookup before Init returns null instead of throwing;
        /// Init replaces it with the manager's own list.
        /// </summary>
        public static ObservableCollection<XMDUser> aXMDUserList = new ObservableCollection<XMDUser>();
        public static String ServiceError = "";
        public static XMDUser aXMDUser = null;

        public static ObservableCollection<XMDRole> aXMDRoleList = new ObservableCollection<XMDRole>();
        public static XMDRole aXMDRole = null;
        public MDUserRoleMgr()
        {
        }

        public static void Init()
        {
            aXMDUserList = BPXMDUserMgr.aXMDUserList;
            aXMDRoleList = BPXMDRoleMgr.aXMDRoleList;
        }
        /// <summary>
        /// Uses case-sensitive string equality and returns the first match; a miss leaves aXMDUser
        /// unchanged.
        /// </summary>
        public static XMDUser FindMDUserByUserID(String sUserID)
        {
            foreach (XMDUser aUser in aXMDUserList)
            {
                if (aUser.UserID == sUserID)
                {
                    aXMDUser = aUser;
                    return aUser;
                }
            }
            return null;
        }
        public static XMDUser FindMDUser(int iIDX)
        {
            foreach (XMDUser aUser in aXMDUserList)
            {
                if (aUser.IDX == iIDX)
                {
                    aXMDUser = aUser;
                    return aUser;
                }
            }
            return null;
        }

        public static XMDRole FindMDRole(int iIDX)
        {
            foreach (XMDRole aRole in aXMDRoleList)
            {
                if (aRole.IDX == iIDX)
                {
                    aXMDRole = aRole;
                    return aRole;
                }
            }
            return null;
        }
        public static XMDRole FindMDRoleByName(String sName)
        {
            foreach (XMDRole aRole in aXMDRoleList)
            {
                if (aRole.Name == sName)
                {
                    aXMDRole = aRole;
                    return aRole;
                }
            }
            return null;
        }
        public static void SaveMDRole(XMDRole aRole)
        {
            BPXMDRoleMgr.Save(aRole);
        }
        public static void SaveMDUser(XMDUser aUser)
        {
            BPXMDUserMgr.Save(aUser);
        }
        /// <summary>
        /// Deletes by the role's IDX and reports success or failure with the role's IDX and name; a
        /// null role throws before anything is deleted.
        /// </summary>
        public static void DeleteMDRole(XMDRole aRole)
        {
            if (BPXMDRoleMgr.Delete(aRole.IDX, true))
                MessageBox.Show("Role: " + aRole.IDX.ToString() + ": " + aRole.Name + "\r\n Succesfully Deleted");
            else
                MessageBox.Show("Role: " + aRole.IDX.ToString() + ": " + aRole.Name + "\r\n Deletion Failed");
        }
        public static void DeleteMDUser(XMDUser aUser)
        {
            if (BPXMDUserMgr.Delete(aUser.IDX, true))
                MessageBox.Show("User: " + aUser.IDX.ToString() + ": " + aUser.GetFullName() + "\r\n Succesfully Deleted");
            else
                MessageBox.Show("User: " + aUser.IDX.ToString() + ": " + aUser.GetFullName() + "\r\n Deletion Failed");
        }
    }
}
