/*
 * Recovers a user's password by security question. On load the user ID and question are prefilled
 * from MainWindow.cMDUser if one is set. The Submit button, or Return in the user box, passes the
 * trimmed ID to GetXMDUser. GetXMDUser looks the user up, shows their question and, if the typed
 * answer matches, replaces the password with a random one that it shows in xPwd.
 */
namespace GaldeLin
{
    using GaldeLin.CoreVM;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for MDUserPwdForgot.xaml
    /// </summary>
    public partial class MDUserPwdForgot : Window
    {
        #region Properties
        /// <summary>
        /// Set only in the Loaded handler; GetXMDUser works on its own lookup result, not on this
        /// field.
        /// </summary>
        public XMDUser aXMDUser = null;
        #endregion

        public MDUserPwdForgot()
        {
            InitializeComponent();
        }

        private void MDUserPwdForgot_Loaded(object sender, RoutedEventArgs e)
        {
            if (MainWindow.cMDUser != null)
            {
                aXMDUser = MainWindow.cMDUser;
                tbUser.Text = MainWindow.cMDUser.UserID;
                tbQuestion.Text = MainWindow.cMDUser.PasswordQuestion;
            }
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            if (tbUser.Text.Trim() == "")
            {
                MessageBox.Show("Please enter the userID!");
            }
            else GetXMDUser(tbUser.Text.Trim());
        }


        public void GetXMDUser(string sUserID)
        {
            XMDUser aUser = MDUserRoleMgr.FindMDUserByUserID(sUserID);
            if (aUser != null)
            {
                tbQuestion.Text = aUser.PasswordQuestion;
                // The stored answer is compared exactly, and only the typed text is trimmed. A
                // wrong answer gives no message: only the question is refreshed, so a first submit
                // for a user who was not prefilled just shows their question.
                if (aUser.PasswordAnswer == tbAnswer.Text.Trim())
                {
                    // The stored password is a hash, so a new one is made, stored and shown.
                    string sPwd = System.Guid.NewGuid().ToString("N").Substring(0, 10);
                    // ToString("N") gives 32 hex digits without hyphens, so the new password is
                    // always the first 10 of them.
                    aUser.Password = CoreBT.BPXMDUserMgr.HashPassword(sPwd);
                    MDUserRoleMgr.SaveMDUser(aUser);
                    xPwd.Text = sPwd;
                }
            }
            else
            {
                MessageBox.Show("Invalid UserID");
            }
        }

        /// <summary>
        /// Unlike the Submit button, this path calls GetXMDUser without first checking for an empty
        /// ID.
        /// </summary>
        private void tbUser_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                GetXMDUser(tbUser.Text.Trim());
            }
        }
    }
}
