/*
 * Shows the user held in MainWindow.cMDUser in an editable form and writes the form back into that
 * same object before handing it to MDUserRoleMgr.SaveMDUser. On Loaded it looks up a role by the
 * user's XParent_IDX, fills the text boxes, derives the age from the birth date and rebuilds the
 * sex choices. Edit and New share one save path, which differs only in whether IDX is set to -1
 * first. A save that gets past the ID check closes the window, and Cancel closes it without
 * touching cMDUser.
 */
using GaldeLin.CoreVM;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GaldeLin
{
	/// <summary>
	/// Interaction logic for MDUserProfile.xaml
	/// </summary>
	public partial class MDUserProfile : Window
	{
        public String sParent;
		public MDUserProfile()
		{
			this.InitializeComponent();
			ShowStaticTextStr();
		}

        private void Window_Loaded(Object sender, RoutedEventArgs e)
        {
            MDUserRoleMgr.FindMDRole(MainWindow.cMDUser.XParent_IDX);
            UpdateRoleTB(null);
            // The form shows the object MainWindow.cMDUser refers to, and later saves write into
            // that same object rather than a copy.
            ShowMDUserData(MainWindow.cMDUser);
        }

        public void UpdateRoleTB(Object o)
        {
            // A null argument leaves tbRole unchanged; otherwise the object is read as an XMDRole
            // and its Name is shown.
            if (o != null)
            {
                XMDRole oxRole = o as XMDRole;
                tbRole.Text = oxRole.Name;
            }
        }

        public void ShowMDUserData(XMDUser aUser)
        {
            tbIDX.Text = aUser.IDX.ToString();
            tbID.Text = aUser.UserID;
            tbEMail.Text = aUser.EMail;
            tbPassword.Text = aUser.Password;
            tbPasswordQuestion.Text =aUser.PasswordQuestion;
            tbPasswordAnswer.Text = aUser.PasswordAnswer;
            tbPhone.Text = aUser.Phone;
            tbWorkPhone.Text = aUser.WorkPhone;
            tbAddress.Text = aUser.Address;
            tbCity.Text = aUser.City;
            tbState.Text = aUser.State;
            tbZip.Text = aUser.Zip;
            tbFirstName.Text = aUser.FirstName;
            tbLastName.Text = aUser.LastName;
            tbNote.Text = aUser.Note;

            tbBirthDay.Text = aUser.BirthDate;
            // Age is filled only when WHelper.GetDateTime gives a value; otherwise tbAge keeps its
            // earlier text. Example: a birthday in June, checked in March with the years 30 apart,
            // first gives 30, and since this year's June birthday is still ahead the age drops to
            // 29.
            DateTime? dtBirth = WHelper.GetDateTime(aUser.BirthDate);
            if (dtBirth != null)
            {
                // One year less until this year's birthday has come.
                int age = DateTime.Now.Year - dtBirth.Value.Year;
                if (DateTime.Today < dtBirth.Value.Date.AddYears(age)) age--;
                tbAge.Text = age.ToString();
            }
            ListSex(aUser.Sex);
        }

        private void ListSex(String sSel)
        {
            // The items are cleared first so that reloading does not add the two choices twice,
            // and then ComboBoxSetSelect is given sSel to pick an entry.
            cbSex.Items.Clear();
            WHelper.AddComboBoxItem(ref cbSex, RS_ChineseMDS.RS_Male);
            WHelper.AddComboBoxItem(ref cbSex, RS_ChineseMDS.RS_Female);
            WHelper.ComboBoxSetSelect(ref cbSex, sSel);
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            SaveMDUserUI(0);
        }

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            SaveMDUserUI(1);
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Only the form is emptied, while MainWindow.cMDUser and tbRole stay as they are. A
            // following Edit still saves under the loaded IDX, because tbIDX is never read back.
            tbIDX.Text = "";
            tbID.Text = "";
            tbEMail.Text = "";
            tbPassword.Text ="";
            tbPasswordQuestion.Text = "";
            tbPasswordAnswer.Text = "";
            tbPhone.Text = "";
            tbWorkPhone.Text = "";
            tbAddress.Text = "";
            tbCity.Text = "";
            tbState.Text = "";
            tbZip.Text = "";
            tbFirstName.Text = "";
            tbLastName.Text = "";
            tbNote.Text = "";

            tbBirthDay.Text = "";

            tbAge.Text = "";
            ListSex("");
        }

        private void SaveMDUserUI(int iNew)
        {
            string UserID = tbID.Text.Trim();
            // An empty trimmed ID returns before anything is written, so MainWindow.cMDUser stays
            // unchanged and the window stays open.
            if (UserID == null ||UserID == "")
            {
                MessageBox.Show("You must give the User ID value");
                return;
            }
          
            MainWindow.cMDUser.UserID = UserID;
            MainWindow.cMDUser.EMail = tbEMail.Text.Trim();
            // The password is passed through CoreBT.BPXMDUserMgr.PasswordFromBox rather than
            // stored as typed.
            MainWindow.cMDUser.Password = CoreBT.BPXMDUserMgr.PasswordFromBox(tbPassword.Text.Trim());
            MainWindow.cMDUser.PasswordQuestion = tbPasswordQuestion.Text.Trim();
            MainWindow.cMDUser.PasswordAnswer = tbPasswordAnswer.Text.Trim();
            MainWindow.cMDUser.Phone = tbPhone.Text.Trim();
            MainWindow.cMDUser.WorkPhone = tbWorkPhone.Text;
            MainWindow.cMDUser.Address = tbAddress.Text.Trim();
            MainWindow.cMDUser.City =tbCity.Text.Trim();
            MainWindow.cMDUser.State =tbState.Text.Trim();
            MainWindow.cMDUser.Zip = tbZip.Text.Trim();
            MainWindow.cMDUser.FirstName = tbFirstName.Text.Trim();
            MainWindow.cMDUser.LastName = tbLastName.Text;
            MainWindow.cMDUser.Note = tbNote.Text;

            MainWindow.cMDUser.BirthDate = tbBirthDay.Text;

            // The cast expects the combo box items to be ComboBoxItem objects, and their Content
            // text becomes Sex; with no selection Sex is set to null.
            if (cbSex.SelectedItem != null)
            {
                ComboBoxItem oCombo = (ComboBoxItem)cbSex.SelectedItem;
                MainWindow.cMDUser.Sex = oCombo.Content.ToString();
            }
            else
                MainWindow.cMDUser.Sex = null;
            // New (1) sets IDX to -1 before saving, while Edit (0) keeps the IDX the user was
            // loaded with.
            if (iNew == 1)
                MainWindow.cMDUser.IDX = -1;
            MDUserRoleMgr.SaveMDUser(MainWindow.cMDUser);
            Close();
        }

        private void ShowStaticTextStr()
        {
            // Label captions are resource strings from RS_ChineseMDS with a colon appended, and of
            // the buttons only btnEdit gets its caption here.
            labelPasswordAnswer.Text = RS_ChineseMDS.RS_PasswordAnswer + ":";
            labelPasswordQuestion.Text = RS_ChineseMDS.RS_PasswordQuestion + ":";
            labelWorkPhone.Text = RS_ChineseMDS.RS_WorkPhone + ":";
            labelFirstName.Text = RS_ChineseMDS.RS_FirstName + ":";
            labelLastName.Text = RS_ChineseMDS.RS_LastName + ":";
            labelCity.Text = RS_ChineseMDS.RS_City + ":";
            labelState.Text = RS_ChineseMDS.RS_State + ":";
            labelZip.Text = RS_ChineseMDS.RS_Zip + ":";
            labelIDX.Text = RS_ChineseMDS.RS_IDX + ":";
            labelNote.Text = RS_ChineseMDS.RS_NoteE + ":";
            labelRole.Text = RS_ChineseMDS.RS_Role + ":";
            labelHomePhone.Text = RS_ChineseMDS.RS_HomePhone + ":";
            labelAge.Text = RS_ChineseMDS.RS_Age + ":";
            labelAddress.Text = RS_ChineseMDS.RS_Address + ":";
            labelBirthDate.Text = RS_ChineseMDS.RS_BirthDate + ":";
            labelSex.Text = RS_ChineseMDS.RS_Sex + ":";
            labelPassword.Text = RS_ChineseMDS.RS_Password + ":";
            labelID.Text = RS_ChineseMDS.RS_XUserID + ":";
            btnEdit.Content = RS_ChineseMDS.RS_Edit;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing here skips SaveMDUserUI, so none of the form's edits reach
            // MainWindow.cMDUser.
            Close();
        }
	}
}
