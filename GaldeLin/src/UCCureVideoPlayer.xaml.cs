/*
 * Lists the videos of one cure in a grid, plays the selected one and lets its date, state and note
 * be edited, added, saved or deleted. SetObject binds a cure and its list, and every selection
 * change calls ShowCureVideoData, which fills the labels, the player and the edit fields. One
 * click handler dispatches all buttons, and each change is written both to aFileList and through
 * BPXMDCureVideoMgr. Since a List raises no change events, SaveCureVideo and DeleteCureVideo
 * unbind the grid, change the list and bind it again so the grid shows the change.
 */
using GaldeLin.CoreBT;
using GaldeLin.CoreVM;
using GaldeLin.UILibraryWPF;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GaldeLin
{
    /// <summary>
    /// UCCureVideoPlayer.xaml 的交互逻辑
    /// </summary>
    public partial class UCCureVideoPlayer : UserControl
    {
        /// <summary>
        /// Its IDX and ID are copied into every new entry, so Add asks for the cure to be saved
        /// first while none is set through SetObject or it is not yet stored.
        /// </summary>
        public XMDCure aXMDCure = null;
        /// <summary>
        /// A sorted grid shows it in another order, so a selected row is matched to its entry by
        /// item, not by row index.
        /// </summary>
        public List<XMDCureVideo> aFileList = null;

        public UCCureVideoPlayer()
        {
            InitializeComponent();
        }

        public UCCureVideoPlayer(List<XMDCureVideo> aList)
        {
            InitializeComponent();
            aFileList = aList;
        }

        /// <summary>
        /// A non-empty list selects row 0, which shows that entry through SelectionChanged; an
        /// empty or null list resets the fields for a new record instead.
        /// </summary>
        public void SetObject(XMDCure _cure, List<XMDCureVideo> _list)
        {
            aXMDCure = _cure;
            aFileList = _list;
            dgVideoFileW.ItemsSource = aFileList;
            if(aFileList!=null)
            {
                if (aFileList.Count > 0) dgVideoFileW.SelectedIndex = 0;
                else ShowCureVideoData(null);
            }
            else
            {
                ShowCureVideoData(null);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ShowStaticTextStr();

            // Binds and selects row 0 again, so a list given to the constructor appears once the
            // control loads.
            dgVideoFileW.ItemsSource = aFileList;
            if (aFileList != null)
            {
                dgVideoFileW.SelectedIndex = 0;
            }
        }

        private void ShowStaticTextStr()
        {
            labelVideoFileW.Content = RS_ChineseMDS.RS_VideoFile + ":";
        }

        private void dgVideoFileW_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, as during a delete or after a failed search, leaves the fields
            // as they are.
            XMDCureVideo a = dgVideoFileW.SelectedItem as XMDCureVideo;
            if (a != null)
            {
                ShowCureVideoData(a);
            }
        }

        /// <summary>
        /// A null entry resets the fields for a new record: the date becomes now, the state "Not
        /// Specified" and the note empty. The video player is cleared, so no earlier video stays on
        /// screen.
        /// </summary>
        public void ShowCureVideoData(XMDCureVideo a)
        {
            if (a == null)
            {
                labelVName.Content = RS_ChineseMDS.RS_Name + ": " ;
                labelVType.Content = RS_ChineseMDS.RS_Type + ": " ;
                VideoHelper.SetPlayerSource(aVideoCtrl, "", "Cure", "");
                tbDate.Text = System.DateTime.Now.ToString();
                WHelper.CBSetSelect(cbState, "Not Specified");
                tbNote.Text = "";
            }
            else
            {
                labelVName.Content = RS_ChineseMDS.RS_Name + ": " + a.XName;
                labelVType.Content = RS_ChineseMDS.RS_Type + ": " + a.sType;
                // SetVideoFile leaves the player unchanged when the file name is empty or not
                // valid under GlobalVarX.VideoDir.
                SetVideoFile(a.VideoFile, a.XName);
                tbDate.Text = a.VisitDate.ToString();
                WHelper.CBSetSelect(cbState, a.State);
                tbNote.Text = a.Note;
            }
        }

        public void SetVideoFile(string sVideoFile, string sName)
        {
            if (string.IsNullOrEmpty(sVideoFile)) return;
            if (WHelper.IsValidFile(GlobalVarX.VideoDir, sVideoFile))
            {
                VideoHelper.SetPlayerSource(aVideoCtrl, sVideoFile, "Cure", sName);
            }
        }

        private void tbFind_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                FindFile(tbFind.Text.Trim());
            }
        }

        /// <summary>
        /// Same rules as the picture search, over sType, XName and VideoFile: from the row after
        /// the selection in the order the grid shows, no wrap, and -1 clears the selection.
        /// </summary>
        public int FindFile(string sFilter)
        {
            if (aFileList == null) return -1;
            string sfilter = sFilter.ToUpper();
            int isel = dgVideoFileW.SelectedIndex;
            isel++;
            if (isel < 0) isel = 0;
            int idx = -1;
            // Example: with 5 entries and row 4 selected the loop starts at 5 and does not run, so
            // -1 is returned.
            for (int n = isel; n < aFileList.Count; n++)
            {
                XMDCureVideo a = (XMDCureVideo)dgVideoFileW.Items[n];
                if (a.sType.ToUpper().IndexOf(sfilter) < 0 && a.XName.ToUpper().IndexOf(sfilter) < 0 && a.VideoFile.ToUpper().IndexOf(sfilter) < 0) continue;
                idx = n;
                break;
            }
            dgVideoFileW.SelectedIndex = idx;
            if (idx >= 0 && idx < aFileList.Count) dgVideoFileW.ScrollIntoView(dgVideoFileW.Items[idx]);
            return idx;
        }
        /// <summary>
        /// Each branch returns, so one click runs exactly one action, chosen by comparing the
        /// sender with the named buttons.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn == null) return;

            if (btn == btnFind)
            {
                FindFile(tbFind.Text.Trim());
                return;
            }
            // With no list bound, Previous and Next have nothing to step through.
            if ((btn == btnPrevious || btn == btnNext) && aFileList == null) return;
            if (btn == btnPrevious)
            {
                int n = dgVideoFileW.SelectedIndex;
                n--;
                // Previous wraps: with 5 entries, row 0 gives -1 and then row 4; with no
                // selection, -1 becomes -2 and also row 4. With an empty list n stays -1 and the
                // range check skips it.
                if (n < 0) n = aFileList.Count - 1;
                if (n >= 0 && n < aFileList.Count)
                {
                    dgVideoFileW.SelectedIndex = n;
                    dgVideoFileW.ScrollIntoView(dgVideoFileW.Items[n]);
                }
                return;
            }
            if (btn == btnNext)
            {
                int n = dgVideoFileW.SelectedIndex;
                n++;
                // Next wraps: with 5 entries, row 4 gives 5 and then row 0; with no selection it
                // gives row 0.
                if (n >= aFileList.Count) n = 0;
                if (n >= 0 && n < aFileList.Count)
                {
                    dgVideoFileW.SelectedIndex = n;
                    dgVideoFileW.ScrollIntoView(dgVideoFileW.Items[n]);
                }
                return;
            }
            // The edited entry is written back at its list index only when the dialog sets fRtn.
            if (btn == btnEdit)
            {
                // The index is looked up from the selected item, so it points at the right list
                // entry even when the grid is sorted.
                int isel = dgVideoFileW.SelectedItem is XMDCureVideo sel ? aFileList.IndexOf(sel) : -1;
                if (isel != -1)
                {
                    CureVideoDlg dlg = new CureVideoDlg(aFileList[isel]);
                    dlg.Owner = WHelper.GetParentWindow(this);
                    dlg.ShowDialog();
                    if (dlg.fRtn)
                    {
                        SaveCureVideo(dlg.aCureVideo, isel);
                    }
                }
                else MessageBox.Show("No Cure Video selected!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (btn == btnAdd)
            {
                if (this.aXMDCure == null || this.aXMDCure.IDX <= 0)
                {
                    MessageBox.Show("Please save the Cure first!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                XMDCureVideo a = new XMDCureVideo();
                a.CureIDX = this.aXMDCure.IDX;
                a.PatientID = this.aXMDCure.ID;
                CureVideoDlg dlg = new CureVideoDlg(a);
                dlg.Owner = WHelper.GetParentWindow(this);
                dlg.ShowDialog();
                if (dlg.fRtn)
                {
                    // An index of -1 makes SaveCureVideo append the entry and select the last row.
                    SaveCureVideo(dlg.aCureVideo, -1);
                }
                return;
            }
            if (btn == btnSave)
            {
                int isel = dgVideoFileW.SelectedItem is XMDCureVideo sel ? aFileList.IndexOf(sel) : -1;
                if (isel >= 0)
                {
                    // The edit fields are copied into the list entry itself before it is stored;
                    // the date text is parsed by WHelper.GetDateTime.
                    XMDCureVideo a = aFileList[isel];
                    a.Note = tbNote.Text;
                    a.State = WHelper.CBGetSelect(cbState);
                    a.VisitDate = WHelper.GetDateTime(tbDate.Text);
                    SaveCureVideo(a, isel);
                }
                else
                {
                    MessageBox.Show("No Cure Video selected!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                return;
            }
            if (btn == btnDelete)
            {
                int isel = dgVideoFileW.SelectedItem is XMDCureVideo sel ? aFileList.IndexOf(sel) : -1;
                if (isel < 0) MessageBox.Show("No Cure Video selected!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                else DeleteCureVideo(aFileList[isel], isel);
                return;
            }
        }

        public void SaveCureVideo(XMDCureVideo a, int isel)
        {

            // Unbinding first makes the grid read the changed list again when it is rebound. A
            // negative index appends, creating the list when none is bound, and selects the new
            // last row; otherwise the entry replaces the one at that index and that row is
            // selected again.
            dgVideoFileW.ItemsSource = null;
            if (isel < 0)
            {
                if (aFileList == null) aFileList = new List<XMDCureVideo>();
                aFileList.Add(a);
                dgVideoFileW.ItemsSource = aFileList;
                if (isel < 0) dgVideoFileW.SelectedIndex = aFileList.Count - 1;
            }
            else
            {
                aFileList[isel] = a;
                dgVideoFileW.ItemsSource = aFileList;
                dgVideoFileW.SelectedIndex = isel;
            }
            // The entry is stored after the grid is updated, then its data is shown again.
            BPXMDCureVideoMgr.Save(a);
            ShowCureVideoData(a);
        }

        public void DeleteCureVideo(XMDCureVideo a, int isel)
        {
            // Answering anything but Yes leaves the list, the grid and the store unchanged.
            if (MessageBox.Show("Are you sure of deleting the Video?\r\n" + a.XName, "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question)
                != MessageBoxResult.Yes) return;
            // The selection is cleared before unbinding, and its SelectionChanged finds no item
            // and changes nothing; no row is selected after the delete.
            dgVideoFileW.SelectedIndex = -1;
            dgVideoFileW.ItemsSource = null;
            aFileList.RemoveAt(isel);
            dgVideoFileW.ItemsSource = aFileList;
            BPXMDCureVideoMgr.Delete(a.IDX,true);
            // With the entry gone, the fields are reset as for a new record.
            ShowCureVideoData(null);
        }
    }
}
