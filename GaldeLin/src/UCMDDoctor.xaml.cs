/*
 * Edits one doctor record. ShowData copies a doctor's fields into the form, and SaveData copies
 * them back into that same object. The Add, Update and Delete buttons then pass the object to
 * BPXMDDoctorMgr and report to the host through pShowCB. Because SaveData writes into the object
 * given to ShowData, edits reach every other holder of that reference even before it is stored.
 * The affiliated locations live in aXLocationList, which is built from and written back to
 * LocationIDXStr and is changed through SelectLocationDlg or the remove button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

using GaldeLin.CoreVM;
using GaldeLin.CoreBT;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for UCMDDoctor.xaml
    /// </summary>
    public partial class UCMDDoctor : UserControl
    {
        public string ServiceError = "";
        /// <summary>
        /// Optional host callback, called with the doctor and 0 after an add, 1 after an update and
        /// 2 after a delete.
        /// </summary>
        public WHelper.CBHandler2 pShowCB = null;
        public XMDDoctor aXMDDoctor = null;
        /// <summary>
        /// Snapshot taken by SaveData before it overwrites an existing doctor. It is not refreshed
        /// when SaveData has to create a new doctor.
        /// </summary>
        public XMDDoctor aXMDDoctorCopy = null;
        public ObservableCollection<XLocation> aXLocationList = null;

        public UCMDDoctor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Default choices for a new entry. These are list positions in the combo boxes, and they
        /// are stored in the doctor as the same integers.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            cbXReadPrvg.SelectedIndex = 2;
            cbXWritePrvg.SelectedIndex = 4;
            cbXCurrent.SelectedIndex = 1;
            cbXStatus.SelectedIndex = 2;
        }

        /// <summary>
        /// A null doctor clears the form instead. The combo box positions come straight from the
        /// doctor's integer fields, and the location grid gets a list built from LocationIDXStr and
        /// the manager's locations.
        /// </summary>
        public void ShowData(XMDDoctor a)
        {
            aXMDDoctor = a;
            if (a == null) ShowEmptyData();
            else
            {
                tbIDX.Text = aXMDDoctor.IDX.ToString();
                dpXCreateTime.Text = aXMDDoctor.XCreateTime.ToString();
                dpXTime.Text = aXMDDoctor.XTime.ToString();
                cbXReadPrvg.SelectedIndex = aXMDDoctor.XReadPrvg;
                cbXWritePrvg.SelectedIndex = aXMDDoctor.XWritePrvg;
                cbXCurrent.SelectedIndex = aXMDDoctor.XCurrent;
                cbXStatus.SelectedIndex = aXMDDoctor.XStatus;

                tbID.Text = aXMDDoctor.ID.ToString();
                tbName.Text = aXMDDoctor.Name;
                labelType.Content = aXMDDoctor.Name;
                tbSex.Text = aXMDDoctor.Sex;
                tbBirthDay.Text = aXMDDoctor.BirthDay;
                tbAge.Text = aXMDDoctor.Age.ToString();
                tbAddress.Text = aXMDDoctor.Address;
                tbPhone.Text = aXMDDoctor.Phone;
                tbNote.Text = aXMDDoctor.Note;
                tbSpeciality.Text = aXMDDoctor.Speciality;
                aXLocationList = XLocation.IDXStr2List(BPXLocationMgr.aXLocationList, aXMDDoctor.LocationIDXStr);
                dgLocation.ItemsSource = aXLocationList;
            }
        }
        public void ShowEmptyData()
        {
            tbIDX.Text = "";
            dpXCreateTime.Text = "";
            dpXTime.Text = "";
            cbXReadPrvg.SelectedIndex = 0;
            cbXWritePrvg.SelectedIndex = 0;
            cbXCurrent.SelectedIndex = 0;
            cbXStatus.SelectedIndex = 0;

            tbID.Text = "";
            tbName.Text = "";
            labelType.Content = "";
            tbSex.Text = "";
            tbBirthDay.Text = "";
            tbAge.Text = "";
            tbAddress.Text = "";
            tbPhone.Text = "";
            tbNote.Text = "";
            tbSpeciality.Text = "";
            dgLocation.ItemsSource = null;
        }
        /// <summary>
        /// Returns false and changes nothing when Name is blank or only spaces. Otherwise it fills
        /// aXMDDoctor from the form, creating a new doctor if none is shown, and turns the location
        /// list back into LocationIDXStr.
        /// </summary>
        public bool SaveData()
        {
            if (string.IsNullOrEmpty(tbName.Text.Trim()))
            {
                MessageBox.Show("Please provide Name value");
                return false;
            }

            // The copy is made before any field is overwritten, so it holds the values from before
            // this save.
            if (aXMDDoctor == null) aXMDDoctor = new XMDDoctor();
            else aXMDDoctorCopy = XMDDoctor.Copy(aXMDDoctor, false, true);

            // A blank or non-numeric IDX is read as -1 (not yet stored), and ID and Age as 0.
            aXMDDoctor.IDX = WHelper.IsInt32(tbIDX.Text) ? WHelper.GetInt32(tbIDX.Text) : -1;
            aXMDDoctor.XCreateTime = WHelper.GetDateTime(dpXCreateTime.Text);
            aXMDDoctor.XTime = WHelper.GetDateTime(dpXTime.Text);
            aXMDDoctor.XReadPrvg = cbXReadPrvg.SelectedIndex;
            aXMDDoctor.XWritePrvg = cbXWritePrvg.SelectedIndex;
            aXMDDoctor.XCurrent = cbXCurrent.SelectedIndex;
            aXMDDoctor.XStatus = cbXStatus.SelectedIndex;

            aXMDDoctor.ID = WHelper.GetInt32(tbID.Text);
            aXMDDoctor.Name = tbName.Text;
            aXMDDoctor.Sex = tbSex.Text;
            aXMDDoctor.BirthDay = tbBirthDay.Text;
            aXMDDoctor.Age = WHelper.GetInt32(tbAge.Text);
            aXMDDoctor.Address = tbAddress.Text;
            aXMDDoctor.Phone = tbPhone.Text;
            aXMDDoctor.Note = tbNote.Text;
            aXMDDoctor.Speciality = tbSpeciality.Text;
            aXMDDoctor.LocationIDXStr = XLocation.List2IDXStr(aXLocationList);
            return true;
        }

        /// <summary>
        /// Dispatches on the button's Name, so each case string must equal the Name the button
        /// carries.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button aButton = sender as Button;
            if (aButton == null) return;
            string s = aButton.Name;

            switch (s)
            {
                case "NewX":
                    // The result is ignored: with a blank Name nothing is written, and the form is
                    // replaced by a new doctor's default values all the same.
                    SaveData();
                    aXMDDoctor = new XMDDoctor();
                    ShowData(aXMDDoctor);
                    break;
                case "AddX":
                    // Each of these first copies the form into aXMDDoctor and stops if Name is
                    // blank.
                    if (!SaveData()) break;
                    AddXMDDoctor(aXMDDoctor);
                    break;
                case "UpdateX":
                    if (!SaveData()) break;
                    EditXMDDoctor(aXMDDoctor);
                    break;
                case "DeleteX":
                    if (!SaveData()) break;
                    DeleteXMDDoctor(aXMDDoctor);
                    break;
                case "AddLocX":
                    {
                        SelectLocationDlg pSelectLocationDlg = new SelectLocationDlg();
                        pSelectLocationDlg.Owner = WHelper.GetParentWindow(this);
                        pSelectLocationDlg.ShowDialog();
                        // Null means the user cancelled or pressed OK with no row selected.
                        if (pSelectLocationDlg.aXLocation != null)
                        {
                            // Adds the location only when no listed location has the same IDX, so
                            // picking it a second time adds nothing.
                            if (XLocation.Find(aXLocationList, pSelectLocationDlg.aXLocation.IDX) == null)
                            {
                                dgLocation.ItemsSource = null;
                                if (aXLocationList == null) aXLocationList = new ObservableCollection<XLocation>();
                                aXLocationList.Add(pSelectLocationDlg.aXLocation);
                                dgLocation.ItemsSource = aXLocationList;
                            }
                        }
                        break;
                    }
                case "DeleteLocX":
                    {
                        if (dgLocation.SelectedIndex < 0) break;
                        if (MessageBox.Show("Are you sure of remove the affiliated location?", "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            // Read before detaching, because clearing ItemsSource also clears the
                            // grid's selection.
                            int nIndex = dgLocation.SelectedIndex;
                            dgLocation.ItemsSource = null;
                            aXLocationList.RemoveAt(nIndex);
                            dgLocation.ItemsSource = aXLocationList;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Sets IDX to -1 and calls ResetIdx before Save, so the IDX shown in the form is not
        /// reused. The host is then told with code 0.
        /// </summary>
        public void AddXMDDoctor(XMDDoctor a)
        {
            if (a == null) return;
            if (string.IsNullOrEmpty(a.Name))
            {
                MessageBox.Show("XMDDoctor requires to have Name!\r\nThis can not be empty!", "ERROR", MessageBoxButton.OK);
                return;
            }
            a.IDX = -1;
            XMDDoctor.ResetIdx(a);
            BPXMDDoctorMgr.Save(a);
            if (pShowCB != null) pShowCB(a, 0);
            MessageBox.Show("Doctor Information Added:\r\n" + a.Name);
        }
        /// <summary>
        /// Saves the doctor under the IDX it already has and reports code 1. The Name check repeats
        /// SaveData's check for callers that skip it.
        /// </summary>
        public void EditXMDDoctor(XMDDoctor a)
        {
            if (a == null) return;
            if (string.IsNullOrEmpty(a.Name))
            {
                MessageBox.Show("XMDDoctor requires to have Name!\r\nThis can not be empty!", "ERROR", MessageBoxButton.OK);
                return;
            }
            BPXMDDoctorMgr.Save(a);
            if (pShowCB != null) pShowCB(a, 1);
            MessageBox.Show("Doctor Information Updated:\r\n" + a.Name);
        }
        /// <summary>
        /// Only a stored doctor, with IDX 0 or more, can be deleted. For example, a form with a
        /// blank IDX gives -1 and is refused. After a Yes answer the record is removed by IDX and
        /// the host gets code 2.
        /// </summary>
        public void DeleteXMDDoctor(XMDDoctor a)
        {
            if (a == null) return;
            if (a.IDX < 0)
            {
                MessageBox.Show("This XMDDoctor cannot be deleted: IDX = " + a.IDX.ToString(), "ERROR", MessageBoxButton.OK);
                return;
            }
            if (MessageBox.Show("Are you sure of deleting XMDDoctor: " + a.IDX.ToString() + ": " + a.Name, "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                BPXMDDoctorMgr.Delete(a.IDX, true);
                if (pShowCB != null) pShowCB(a, 2);
                MessageBox.Show("Doctor Information removed:\r\n" + a.Name);
            }
        }
    }
}
