/*
 * A login window checks a user ID and password against the stored user list, and on success writes
 * the session into shared static state on GlobalVarX and MainWindow before closing. The login
 * button and the Return key both go through TryLogin, which calls CheckUser and then
 * BPValidateUser. BPValidateUser opens the BT store, loads the users and finds the first
 * case-insensitive ID match whose password passes CheckPassword. It then loads that user's role
 * and closes the store again. isLogin holds the outcome once the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT;
using GaldeLin.CoreBT.XLog;
using GaldeLin.UILibraryWPF;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login : Window
    {
        /// <summary>
        /// Stays false after a cancel or a failed attempt; it is set true only by a successful
        /// TryLogin.
        /// </summary>
        public bool isLogin = false;
        public string userID;
        public string userPWD;

        public Login()
        {
            InitializeComponent();

            Title = RS_ChineseMDS.RS_Login;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // Dispatches on the control's Name, so these cases must match the names given in
            // Login.xaml; any other name does nothing.
            switch (btn.Name)
            {
                case "btnCancel":
                    {
                        isLogin = false;
                        Close();

                        break;
                    }
                case "btnLogin":
                    {
                        // Both inputs are trimmed, so spaces around the ID or password are
                        // ignored; the Return-key handler trims the same way.
                        TryLogin(tbUserID.Text.Trim(), tbUserPWD.Password.Trim());
                        break;
                    }
            }
        }

        private void tbLogin_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                TryLogin(tbUserID.Text.Trim(), tbUserPWD.Password.Trim());
            }
        }

        private void TryLogin(string sUserID, string sUserPWD)
        {
            if (CheckUser(sUserID, sUserPWD))
            {
                // On success the globals are overwritten: cUserName receives the ID rather than a
                // full name, and the privilege is always set to 8 here.
                isLogin = true;

                GaldeLin.UILibraryWPF.GlobalVarX.cUserID = sUserID;
                GaldeLin.UILibraryWPF.GlobalVarX.cUserName = sUserID;
                GaldeLin.UILibraryWPF.GlobalVarX.cPassWord = sUserPWD;
                GaldeLin.UILibraryWPF.GlobalVarX.cUserPrvg = 8;
                UILibraryWPF.GlobalVarX.isLogin = true;

                Close();
            }
            else
            {
                // The window stays open, so the user can correct the input and try again.
                labelErrorMsg.Content = "Login ID and Password does not match in the system";
            }
        }

        public static bool CheckUser(string userID, string userPWD)
        {
            if (BPValidateUser(userID, userPWD))
                return true;
            else
                return false;
        }

        public static bool BPValidateUser(string id, string pwd)
        {
            // The store is open only for this check; the loop uses break rather than return so
            // that CloseBT still runs.
            BPAppMgr.OpenBT(UILibraryWPF.GlobalVarX.btDirectory, UILibraryWPF.GlobalVarX.sAppName);

            XLogMgr.Write("BPValidateUser: id:" + id);

            bool bValidate = false;

            BPXMDUserMgr.LoadAll(true);
            // A null list means no user can match, and the result is false.
            if (BPXMDUserMgr.aXMDUserList != null)
            {
                foreach (XMDUser aUser in BPXMDUserMgr.aXMDUserList)
                {
                    // IDs match case-insensitively, so "admin" matches "ADMIN".
                    if (aUser.UserID.ToUpper() == id.ToUpper() && BPXMDUserMgr.CheckPassword(aUser, pwd))
                    {
                        // A password stored before passwords were hashed is stored hashed now.
                        if (!BPXMDUserMgr.IsHashed(aUser.Password))
                        {
                            aUser.Password = BPXMDUserMgr.HashPassword(pwd);
                            BPXMDUserMgr.Save(aUser);
                        }
                        // The user and its role, found by XParent_IDX, are kept in MainWindow's
                        // static fields; MainWindow.tp must already be set before its label is
                        // written.
                        MainWindow.cMDUser = aUser;
                        BPXMDRoleMgr.LoadAll(true);
                        MainWindow.cMDRole = BPXMDRoleMgr.Find(aUser.XParent_IDX);
                        UILibraryWPF.GlobalVarX.isLogin = true;

                        MainWindow.tp.labelCUser.Content = (" > " + MainWindow.cMDUser.GetFullName());

                        // This sets the stored casing of the ID, but TryLogin later overwrites
                        // cUserID with the ID as typed.
                        UILibraryWPF.GlobalVarX.cUserID = MainWindow.cMDUser.UserID;

                        XLogMgr.Write("BPValidateUser: id:" + id + " valid");

                        bValidate = true;

                        break;
                    }
                }
            }

            BPAppMgr.CloseBT();

            if (!bValidate)
            {
                XLogMgr.Write("BPValidateUser: id:" + id + " invalid");
            }

            return bValidate;
        }

        /// <summary>
        /// Sets the same globals as a successful TryLogin without checking any credentials;
        /// MainWindow's user and role are left unchanged.
        /// </summary>
        public static void SetLogin(string sUserID, string sUserPWD)
        {
            UILibraryWPF.GlobalVarX.cUserID = sUserID;
            UILibraryWPF.GlobalVarX.cUserName = sUserID;
            UILibraryWPF.GlobalVarX.cPassWord = sUserPWD;
            UILibraryWPF.GlobalVarX.cUserPrvg = 8;
            UILibraryWPF.GlobalVarX.isLogin = true;
        }

        public static void GetUserRole(int iRole)
        {
            XMDRole aRole = MDUserRoleMgr.FindMDRole(iRole);
            // An unknown role number leaves MainWindow.cMDRole unchanged and logs nothing.
            if (aRole != null)
            {
                MainWindow.cMDRole = aRole;
                WHelper.XSupport_LogInfo("MainPage", "Login: " + UILibraryWPF.GlobalVarX.cUserID + " Role:" + MainWindow.cMDRole.Name);
            }
        }
    }
}
