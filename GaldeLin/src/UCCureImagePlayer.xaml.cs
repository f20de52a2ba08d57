/*
 * A user control that lists the images of one cure in a grid and shows the selected entry's name,
 * type, picture, date, state and note. SetObject binds a cure and its image list, and each
 * selection change in the grid calls ShowCureImageData. The buttons search, step through, add,
 * edit, save and delete entries. Add and Edit open CureImageDlg and pass its result to
 * SaveCureImage, which updates aFileList, rebinds the grid and persists through BPXMDCureImageMgr;
 * DeleteCureImage removes an entry from both. aFileList is the grid's ItemsSource, and selected
 * rows are mapped to list positions with IndexOf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT;
using GaldeLin.UILibraryWPF;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for UCCureImagePlayer.xaml
    /// </summary>
    public partial class UCCureImagePlayer : UserControl
    {
        /// <summary>
        /// The cure the images belong to; Add needs its IDX and ID.
        /// </summary>
        public XMDCure aXMDCure = null;
        /// <summary>
        /// Shared with the grid as its ItemsSource; SaveCureImage and DeleteCureImage change it and
        /// then rebind.
        /// </summary>
        public List<XMDCureImage> aFileList = null;
        public UCCureImagePlayer()
        {
            InitializeComponent();
        }

        public UCCureImagePlayer(List<XMDCureImage> aList)
        {
            InitializeComponent();
            // The grid is bound later, in UserControl_Loaded.
            aFileList = aList;
        }

        public void SetObject(XMDCure _cure, List<XMDCureImage> _list)
        {
            aXMDCure = _cure;
            aFileList = _list;
            dgPictureFileW.ItemsSource = aFileList;
            if (aFileList != null)
            {
                // Selecting row 0 raises SelectionChanged, which shows the first entry; an empty
                // or missing list shows the blank details instead.
                if (aFileList.Count > 0) dgPictureFileW.SelectedIndex = 0;
                else ShowCureImageData(null);
            }
            else
            {
                ShowCureImageData(null);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ShowStaticTextStr();
            // Rebinds whatever list the constructor or SetObject supplied.
            dgPictureFileW.ItemsSource = aFileList;
            if (aFileList != null)
            {
                dgPictureFileW.SelectedIndex = 0;
            }
        }

        private void ShowStaticTextStr()
        {
            labelPictureFileW.Content = RS_ChineseMDS.RS_PictureFile + ":";
        }

        private void dgPictureFileW_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected row's own entry is shown, since a sorted grid's row index is not the
            // list index. A cleared selection or empty grid changes nothing.
            XMDCureImage a = dgPictureFileW.SelectedItem as XMDCureImage;
            if (a != null)
            {
                ShowCureImageData(a);
            }
        }

        public void ShowCureImageData(XMDCureImage a)
        {
            if (a == null)
            {
                // With no entry the panel shows defaults: a blank name and type, the placeholder
                // picture, the current time and the "Not Specified" state.
                labelVName.Content = RS_ChineseMDS.RS_Name + ": ";
                labelVType.Content = RS_ChineseMDS.RS_Type + ": ";
                // The placeholder appears only if WHelper finds "empty.jpg" under ImageDir;
                // otherwise the last picture remains.
                SetPictureFile("empty.jpg");
                tbDate.Text = DateTime.Now.ToString();
                WHelper.CBSetSelect(cbState, "Not Specified");
                tbNote.Text = "";
            }
            else
            {
                labelVName.Content = RS_ChineseMDS.RS_Name + ": " + a.XName;
                labelVType.Content = RS_ChineseMDS.RS_Type + ": " +  a.sType;
                SetPictureFile(a.ImageFile);
                tbDate.Text = a.VisitDate.ToString();
                WHelper.CBSetSelect(cbState, a.State);
                tbNote.Text = a.Note;
            }
        }

        public void SetPictureFile(string sPictureFile)
        {
            if (string.IsNullOrEmpty(sPictureFile)) return;
            if (aPictureCtrl.pictureBoxD != null)
            {
                if (WHelper.IsValidFile(GlobalVarX.ImageDir, sPictureFile))
                {
                    PictureHelper.SetPlayerSource(aPictureCtrl, GlobalVarX.ImageDir, sPictureFile);
                }
            }
        }

        private void tbFind_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter runs the same search as the Find button.
                FindFile(tbFind.Text.Trim());
            }
        }

        /// <summary>
        /// Case-insensitive search, in the order the grid shows, that starts after the current row
        /// and does not wrap. With a selection at 2 and matches at 1 and 5, it picks 5. A second
        /// search finds nothing, returns -1 and clears the selection. A third starts again at 0
        /// and picks 1. An empty filter matches the next row, since IndexOf("") is 0.
        /// </summary>
        public int FindFile(string sFilter)
        {
            if (aFileList == null) return -1;
            // Both sides are upper-cased so the match ignores case.
            string sFilter2 = sFilter.ToUpper();
            int iFind = dgPictureFileW.SelectedIndex;
            // With no selection SelectedIndex is -1, so the scan starts at row 0.
            iFind++;
            if (iFind < 0) iFind = 0;
            int isel = -1;
            for (int i = iFind; i < aFileList.Count; i++)
            {
                // Rows are read from the grid's Items, so the scan follows the order the grid
                // shows rather than the list order.
                XMDCureImage a = (XMDCureImage)dgPictureFileW.Items[i];
                if (a.sType.ToUpper().IndexOf(sFilter2) >= 0
                    || a.XName.ToUpper().IndexOf(sFilter2) >= 0
                    || a.ImageFile.ToUpper().IndexOf(sFilter2) >= 0)
                {
                    isel = i;
                    break;
                }
            }
            // Setting -1 clears the selection when nothing matched.
            dgPictureFileW.SelectedIndex = isel;
            if (isel >= 0 && isel < aFileList.Count) dgPictureFileW.ScrollIntoView(dgPictureFileW.Items[isel]);
            return isel;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            if (b == null) return;
            if(b == btnFind)
            {
                FindFile(tbFind.Text.Trim());
            }
            // With no list bound, Previous and Next have nothing to step through.
            else if ((b == btnPrevious || b == btnNext) && aFileList == null) return;
            else if (b == btnPrevious)
            {
                int isel = dgPictureFileW.SelectedIndex;
                isel--;
                // Previous wraps around: with 4 rows, row 0 or no selection goes to row 3. With an
                // empty list the index stays -1 and the bounds check leaves the grid unchanged.
                if (isel < 0) isel = aFileList.Count - 1;
                if (isel >= 0 && isel < aFileList.Count)
                {
                    dgPictureFileW.SelectedIndex = isel;
                    dgPictureFileW.ScrollIntoView(dgPictureFileW.Items[isel]);
                }
            }
            else if (b == btnNext)
            {
                int isel = dgPictureFileW.SelectedIndex;
                isel++;
                // Next wraps from the last row to row 0; with no selection, -1 becomes 0.
                if (isel >= aFileList.Count) isel = 0;
                if (isel >= 0 && isel < aFileList.Count)
                {
                    dgPictureFileW.SelectedIndex = isel;
                    dgPictureFileW.ScrollIntoView(dgPictureFileW.Items[isel]);
                }
            }
            else if (b == btnEdit)
            {
                // The selected object is looked up in aFileList because a sorted grid's row index
                // is not the list index.
                int isel = dgPictureFileW.SelectedItem is XMDCureImage sel ? aFileList.IndexOf(sel) : -1;
                if (isel != -1)
                {
                    var dlg = new CureImageDlg(aFileList[isel]);
                    dlg.Owner = WHelper.GetParentWindow(this);
                    dlg.ShowDialog();
                    if (dlg.fRtn)
                    {
                        // The dialog was handed aFileList[isel], and SaveFromUI edits that same
                        // object, so this writes the edited record back to its own position.
                        SaveCureImage(dlg.aCureImage, isel);
                    }
                }
                else MessageBox.Show("No Cure Image selected!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (b == btnAdd)
            {
                // A new image is linked to the stored cure's IDX and patient ID, so with no cure
                // supplied by SetObject, or one not yet stored, it must be saved first.
                if (aXMDCure == null || aXMDCure.IDX <= 0)
                {
                    MessageBox.Show("Please save the Cure first!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                XMDCureImage a = new XMDCureImage();
                // The links are set before the dialog opens, so the saved record carries them even
                // though the dialog does not show them.
                a.CureIDX = aXMDCure.IDX;
                a.PatientID = aXMDCure.ID;
                var dlg = new CureImageDlg(a);
                dlg.Owner = WHelper.GetParentWindow(this);
                dlg.ShowDialog();
                if (dlg.fRtn)
                {
                    // -1 tells SaveCureImage to append the record.
                    SaveCureImage(dlg.aCureImage, -1);
                }
            }
            else if (b == btnSave)
            {
                int isel = dgPictureFileW.SelectedItem is XMDCureImage sel ? aFileList.IndexOf(sel) : -1;
                if (isel >= 0)
                {
                    XMDCureImage g = aFileList[isel];
                    // Only the note, state and date are taken from this panel; the name, type and
                    // file change only through the edit dialog.
                    g.Note = tbNote.Text;
                    g.State = WHelper.CBGetSelect(cbState);
                    g.VisitDate = WHelper.GetDateTime(tbDate.Text);
                    SaveCureImage(g, isel);
                }
                else {
                    MessageBox.Show("No Cure Image selected!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else if (b == btnDelete)
            {
                int isel = dgPictureFileW.SelectedItem is XMDCureImage sel ? aFileList.IndexOf(sel) : -1;
                if (isel < 0) MessageBox.Show("No Cure Image selected!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                else DeleteCureImage(aFileList[isel], isel);
            }
        }

        public void SaveCureImage(XMDCureImage a, int isel)
        {
            // A plain List raises no change notifications, so the grid is unbound before the list
            // changes and rebound afterwards to make it re-read the rows.
            dgPictureFileW.ItemsSource = null;
            if (isel < 0)
            {
                if (aFileList == null) aFileList = new List<XMDCureImage>();
                aFileList.Add(a);
                dgPictureFileW.ItemsSource = aFileList;
                // The newly appended record, now last, becomes the selection.
                if (isel < 0) dgPictureFileW.SelectedIndex = aFileList.Count - 1;
            }
            else
            {
                aFileList[isel] = a;
                dgPictureFileW.ItemsSource = aFileList;
                // Reselecting the same position keeps the edited row selected after the rebind.
                dgPictureFileW.SelectedIndex = isel;
            }
            // The list and grid are updated first, then the record is persisted and shown.
            BPXMDCureImageMgr.Save(a);
            ShowCureImageData(a);
        }

        public void DeleteCureImage(XMDCureImage a, int isel)
        {
            // Any answer other than Yes leaves the list, grid and store untouched.
            if (MessageBox.Show("Are you sure of deleting the image?\r\n" + a.XName,
                "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
            // The selection and binding are cleared before the entry is removed, and the grid is
            // rebound afterwards.
            dgPictureFileW.SelectedIndex = -1;
            dgPictureFileW.ItemsSource = null;
            aFileList.RemoveAt(isel);
            dgPictureFileW.ItemsSource = aFileList;
            BPXMDCureImageMgr.Delete(a.IDX, true);
            // No row is selected after deletion, so the panel returns to its blank defaults.
            ShowCureImageData(null);
        }
    }
}
