/*
 * Lets the signed-in user in MainWindow.cMDUser change their password. The Change handler runs its
 * checks in a fixed order and shows a message at the first one that fails, leaving the window
 * open. Only when every check passes is the new password hashed, saved through MDUserRoleMgr and
 * the window closed.
 */
namespace GaldeLin
{
    using GaldeLin.CoreVM;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MDUserPwdEdit.xaml
    /// </summary>
    public partial class MDUserPwdEdit : Window
    {
        public MDUserPwdEdit()
        {
            InitializeComponent();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void btnChange_Click(object sender, RoutedEventArgs e)
        {
            // Every box is read trimmed, so a box of only spaces counts as empty, and surrounding
            // spaces are dropped from both the checked and the stored password.
            if (tbOldPassword.Password.Trim() == "")
            {
                MessageBox.Show("Please enter the Old Password!");
            }
            else if (tbNewPassword.Password.Trim() == "")
            {
                MessageBox.Show("Please enter the new Password!");
            }
            else if (tbConfirmNewPassword.Password.Trim() == "")
            {
                MessageBox.Show("Please enter the new Password Confirmation!");
            }
            else if (!CoreBT.BPXMDUserMgr.CheckPassword(MainWindow.cMDUser, tbOldPassword.Password.Trim()))
            {
                MessageBox.Show("Invalid Existing Password!");
            }
            else if (tbNewPassword.Password.Trim() != tbConfirmNewPassword.Password.Trim())
            {
                MessageBox.Show("New Password Confirmation FAILED!");
            }
            else
            {
                // The old password has been verified against the stored hash and the new one
                // matches its confirmation, so the trimmed new password is hashed before saving;
                // the plain text is never stored.
                MainWindow.cMDUser.Password = CoreBT.BPXMDUserMgr.HashPassword(tbNewPassword.Password.Trim());
                MDUserRoleMgr.SaveMDUser(MainWindow.cMDUser);
                this.Close();
            }
        }

    }
}
