/*
 * Provides a form for editing one XMDUser. ShowData copies the user's fields into the controls,
 * and SaveData reads them back into the same object, creating one if none is held. The buttons,
 * told apart by their Name, first save the form into aXMDUser. They then add, update or delete the
 * user through MDUserRoleMgr and report the result to the optional pShowCB callback.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GaldeLin.CoreVM;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for UCMDUser.xaml
    /// </summary>
    public partial class UCMDUser : UserControl
    {
        /// <summary>
        /// The user currently shown. SaveData edits this object in place, so whoever passed it to
        /// ShowData sees the changes.
        /// </summary>
        public XMDUser aXMDUser;
        public string ServiceError = "";
        public UCMDUser()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only a blank form takes these defaults; a user shown before Loaded (WMDUser) keeps its own.
            if (aXMDUser != null) return;
            cbXReadPrvg.SelectedIndex = 2;
            cbXWritePrvg.SelectedIndex = 4;
            cbXCurrent.SelectedIndex = 1;
            cbXStatus.SelectedIndex = 2;
        }

        /// <summary>
        /// A null user clears the reference but leaves the controls showing whatever they held
        /// before.
        /// </summary>
        public void ShowData(XMDUser a)
        {
            aXMDUser = a;
            if (a == null) return;

            tbIDX.Text = aXMDUser.IDX.ToString();
            tbXParent_IDX.Text = aXMDUser.XParent_IDX.ToString();
            dpXCreateTime.Text = aXMDUser.XCreateTime.ToString();
            dpXTime.Text = aXMDUser.XTime.ToString();
            // Stored integers are used directly as combo box positions, so the item order in each
            // combo box must match the numeric codes.
            cbXReadPrvg.SelectedIndex = aXMDUser.XReadPrvg;
            cbXWritePrvg.SelectedIndex = aXMDUser.XWritePrvg;
            cbXCurrent.SelectedIndex = aXMDUser.XCurrent;
            cbXStatus.SelectedIndex = aXMDUser.XStatus;
            tbUserID.Text = aXMDUser.UserID;
            // The stored password goes straight into the box; on the way back SaveData passes the
            // box text through PasswordFromBox.
            tbPassword.Text = aXMDUser.Password;
            tbPasswordQuestion.Text = aXMDUser.PasswordQuestion;
            tbPasswordAnswer.Text = aXMDUser.PasswordAnswer;
            tbFirstName.Text = aXMDUser.FirstName;
            tbMiddleName.Text = aXMDUser.MiddleName;
            tbLastName.Text = aXMDUser.LastName;
            tbSex.Text = aXMDUser.Sex;
            tbBirthDate.Text = aXMDUser.BirthDate;
            tbAge.Text = aXMDUser.Age.ToString();
            tbAddress.Text = aXMDUser.Address;
            tbCity.Text = aXMDUser.City;
            tbState.Text = aXMDUser.State;
            tbZip.Text = aXMDUser.Zip;
            tbPhone.Text = aXMDUser.Phone;
            tbWorkPhone.Text = aXMDUser.WorkPhone;
            tbEMail.Text = aXMDUser.EMail;
            tbNote.Text = aXMDUser.Note;
            tbEffectiveBegin.Text = aXMDUser.EffectiveBegin.ToString();
            tbEffectiveEnd.Text = aXMDUser.EffectiveEnd.ToString();
            tbCreditPoints.Text = aXMDUser.CreditPoints.ToString();
        }

        /// <summary>
        /// get properties from the text fields
        /// </summary>
        public bool SaveData()
        {
            // Trimming rejects a UserID of only spaces, but the untrimmed text is what gets
            // stored.
            if (string.IsNullOrEmpty(tbUserID.Text.Trim()))
            {
                System.Windows.MessageBox.Show("Please provide UserID value");
                return false;
            }

            // For an existing user, aXMDUserCopy is taken before any field is overwritten.
            if (aXMDUser == null) aXMDUser = new XMDUser(); else aXMDUserCopy = XMDUser.Copy(aXMDUser, false, true);

            // A blank or non-numeric IDX or Parent IDX is read as -1 (not yet stored, no role), and
            // Age and Credit Points as 0.
            aXMDUser.IDX = WHelper.IsInt32(tbIDX.Text) ? WHelper.GetInt32(tbIDX.Text) : -1;
            aXMDUser.XParent_IDX = WHelper.IsInt32(tbXParent_IDX.Text) ? WHelper.GetInt32(tbXParent_IDX.Text) : -1;
            aXMDUser.XCreateTime = WHelper.GetDateTime(dpXCreateTime.Text);
            aXMDUser.XTime = WHelper.GetDateTime(dpXTime.Text);
            aXMDUser.XReadPrvg = cbXReadPrvg.SelectedIndex;
            aXMDUser.XWritePrvg = cbXWritePrvg.SelectedIndex;
            aXMDUser.XCurrent = cbXCurrent.SelectedIndex;
            aXMDUser.XStatus = cbXStatus.SelectedIndex;
            aXMDUser.UserID = tbUserID.Text;
            aXMDUser.Password = CoreBT.BPXMDUserMgr.PasswordFromBox(tbPassword.Text);
            aXMDUser.PasswordQuestion = tbPasswordQuestion.Text;
            aXMDUser.PasswordAnswer = tbPasswordAnswer.Text;
            aXMDUser.FirstName = tbFirstName.Text;
            aXMDUser.MiddleName = tbMiddleName.Text;
            aXMDUser.LastName = tbLastName.Text;
            aXMDUser.Sex = tbSex.Text;
            aXMDUser.BirthDate = tbBirthDate.Text;
            aXMDUser.Age = WHelper.GetInt32(tbAge.Text);
            aXMDUser.Address = tbAddress.Text;
            aXMDUser.City = tbCity.Text;
            aXMDUser.State = tbState.Text;
            aXMDUser.Zip = tbZip.Text;
            aXMDUser.Phone = tbPhone.Text;
            aXMDUser.WorkPhone = tbWorkPhone.Text;
            aXMDUser.EMail = tbEMail.Text;
            aXMDUser.Note = tbNote.Text;
            aXMDUser.EffectiveBegin = WHelper.GetDateTime(tbEffectiveBegin.Text);
            aXMDUser.EffectiveEnd = WHelper.GetDateTime(tbEffectiveEnd.Text);
            aXMDUser.CreditPoints = WHelper.GetInt32(tbCreditPoints.Text);

            return true; 
        }

        /// <summary>
        /// button event handler
        /// </summary>
        private void btnOper_Click(object sender, RoutedEventArgs e)
        {
            Button aButton = sender as Button;
            if (aButton == null) return;

            string aButtonName = aButton.Name;
            switch (aButtonName)
            {
                case "NewX":
                    // The result is ignored here. With a blank UserID the warning still shows, and
                    // the current user is replaced by a new one anyway.
                    SaveData();
                    aXMDUser = new XMDUser();
                    ShowData(aXMDUser);
                    break;
                case "AddX":
                    // Add, Update and Delete stop if SaveData rejects the form, so nothing reaches
                    // the store.
                    if (!SaveData()) break;
                    AddXMDUser(aXMDUser);
                    break;
                case "UpdateX":
                    if (!SaveData()) break;
                    EditXMDUser(aXMDUser);
                    break;
                case "DeleteX":
                    if (!SaveData()) break;
                    DeleteXMDUser(aXMDUser);
                    break;
            }
        }

        /// <summary>
        /// Optional callback run after a store call, with code 0 for add, 1 for update and 2 for
        /// delete.
        /// </summary>
        public WHelper.CBHandler2 pShowCB = null;

        /// <summary>
        /// Filled by SaveData with the held user as it was before the form's values were written
        /// into it.
        /// </summary>
        public XMDUser aXMDUserCopy = null;

        public void AddXMDUser(XMDUser a)
        {
            if (a == null) return;
            // This repeats SaveData's check for callers that pass a user directly. It is not
            // trimmed here, so a UserID of spaces passes.
            if (string.IsNullOrEmpty(a.UserID))
            {
                MessageBox.Show("XMDUser requires to have UserID!\r\nThis can not be empty!", "ERROR", MessageBoxButton.OK);
                return;
            }

            // Setting IDX to -1, the value SaveData uses for a user not yet stored, discards any
            // IDX typed in the form.
            a.IDX = -1;
            XMDUser.ResetIdx(a);

            MDUserRoleMgr.SaveMDUser(a);

            if (pShowCB != null) pShowCB(a, 0);
        }

        public void EditXMDUser(XMDUser a)
        {
            if (a == null) return;
            if (string.IsNullOrEmpty(a.UserID))
            {
                MessageBox.Show("XMDUser requires to have UserID!\r\nThis can not be empty!", "ERROR", MessageBoxButton.OK);
                return;
            }

            // Unlike Add, the IDX read from the form is kept.
            MDUserRoleMgr.SaveMDUser(a);

            if (pShowCB != null) pShowCB(a, 1);
        }

        public void DeleteXMDUser(XMDUser a)
        {
            if (a == null) return;

            // A negative IDX, such as the -1 that SaveData gives a blank IDX box, is refused
            // before the confirmation.
            if (a.IDX < 0)
            {
                MessageBox.Show("This XMDUser cannot be deleted: IDX = " + a.IDX.ToString(), "ERROR", MessageBoxButton.OK);
                return;
            }

            MessageBoxResult aResult = MessageBox.Show("Are you sure of deleting XMDUser: " + a.IDX.ToString() + ": " + a.UserID, "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question);
            // Any answer other than Yes, including closing the box, cancels the deletion.
            if (aResult != MessageBoxResult.Yes) return;

            MDUserRoleMgr.DeleteMDUser(a);

            if (pShowCB != null) pShowCB(a, 2);
        }

    }

}
