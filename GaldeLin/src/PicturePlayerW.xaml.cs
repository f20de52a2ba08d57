using GaldeLin.UILibraryWPF;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GaldeLin.CoreVM;
using System.Collections.ObjectModel;

namespace GaldeLin
{
    /// <summary>
    /// PicturePlayerW.xaml 的交互逻辑
    /// </summary>
    public partial class PicturePlayerW : Window
    {
        public System.Collections.ObjectModel.ObservableCollection<XFILECNT> aFileList = null;

        public PicturePlayerW()
        {
            InitializeComponent();
        }

        public PicturePlayerW(System.Collections.ObjectModel.ObservableCollection<XFILECNT> aList)
        {
            InitializeComponent();
            aFileList = aList;
        }

        /// <summary>
        /// The first row is selected only when a list was given. Setting index 0 raises
        /// SelectionChanged, which shows that entry. With an empty list nothing is selected, and
        /// the range check in the handler shows nothing.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ShowStaticTextStr();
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
            // list index. Nothing is shown when the selection is cleared, for example after
            // FindFile finds no match.
            XFILECNT a = dgPictureFileW.SelectedItem as XFILECNT;
            if (a != null)
            {
                labelVName.Content = RS_ChineseMDS.RS_Name + ": " + a.sName;
                labelVType.Content = RS_ChineseMDS.RS_Type + ": " + a.sType;
                SetPictureFile(a.sFile);
            }
        }

        /// <summary>
        /// Nothing changes for an empty name, before the control has its picture box, or when
        /// WHelper.IsValidFile rejects the file under GlobalVarX.ImageDir. In each of these cases
        /// the previous picture stays on screen.
        /// </summary>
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

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void tbFind_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                FindFile(tbFind.Text.Trim());
            }
        }

        /// <summary>
        /// Finds the first entry after the current row, in the order the grid shows, whose type,
        /// name or file contains the text, ignoring case. Example: with row 2 selected the search
        /// starts at row 3, so pressing Find again steps to the next match. It does not wrap back
        /// to row 0. An empty text matches the next row. Returns the row index, or -1 when nothing
        /// matches, which also clears the selection.
        /// </summary>
        public int FindFile(string sFilter)
        {
            if (aFileList == null) return -1;
            string sfilter = sFilter.ToUpper();
            int isel = dgPictureFileW.SelectedIndex;
            isel++;
            if (isel < 0) isel = 0;
            int idx = -1;
            for (int n = isel; n < aFileList.Count; n++)
            {
                XFILECNT a = (XFILECNT)dgPictureFileW.Items[n];
                if (a.sType.ToUpper().IndexOf(sfilter) < 0 && a.sName.ToUpper().IndexOf(sfilter) < 0 && a.sFile.ToUpper().IndexOf(sfilter) < 0) continue;
                idx = n;
                break;
            }
            dgPictureFileW.SelectedIndex = idx;
            if (idx >= 0 && idx < aFileList.Count) dgPictureFileW.ScrollIntoView(dgPictureFileW.Items[idx]);
            return idx;
        }

        private void btnFind_Click(object sender, RoutedEventArgs e)
        {
            FindFile(tbFind.Text.Trim());
        }

        /// <summary>
        /// Both buttons share this handler and are told apart by their x:Name. Navigation wraps:
        /// Previous on row 0 goes to the last row, and Next on the last row goes to row 0.
        /// </summary>
        private void btnNavigate_Click(object sender, RoutedEventArgs e)
        {
            Button btnTag = sender as Button;
            if (btnTag == null) return;
            if (aFileList == null) return;
            string tag = btnTag.Name;
            int n = dgPictureFileW.SelectedIndex;
            switch (tag)
            {
                case "btnPrevious":
                    n--;
                    break;

                case "btnNext":
                    n++;
                    break;

                default:
                    return;
            }
            // With an empty list both adjustments leave n at -1, so the range check below selects
            // nothing.
            if (n < 0) n = aFileList.Count - 1;
            if (n >= aFileList.Count) n = 0;
            if (n >= 0 && n < aFileList.Count)
            {
                dgPictureFileW.SelectedIndex = n;
                dgPictureFileW.ScrollIntoView(dgPictureFileW.Items[n]);
            }
        }
    }

    /// <summary>
    /// One row of the picture list. All three fields are shown in the grid and searched by
    /// FindFile. sFile is looked up under GlobalVarX.ImageDir.
    /// </summary>
    public class XFILECNT
    {
        public string sType { get; set; }
        public string sName { get; set; }
        public string sFile { get; set; }

        public XFILECNT()
        {
        }
    }
}
