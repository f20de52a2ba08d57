/*
 * Shows a list of XVideo records in a data grid and plays the selected one in an embedded video
 * control. The list comes in through the constructor and is bound to the grid on load, where the
 * first row is selected. Each selection change updates the name and type labels and hands the
 * record's file to the player under GlobalVarX.VideoDir. The text search and the previous/next
 * buttons only move the grid selection, and that selection change is what drives playback. Closing
 * the window closes the control's timer.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GaldeLin.CoreVM;
using GaldeLin.UILibraryWPF;
using GaldeLin;

namespace GaldeLin
{
    /// <summary>
    /// VideoPlayerWindow.xaml 的互動邏輯
    /// </summary>
    public partial class VideoPlayerWindow : Window
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, and Window_Loaded then binds
        /// nothing and selects no row.
        /// </summary>
        public ObservableCollection<XVideo> aFileList = null;

        public VideoPlayerWindow()
        {
            InitializeComponent();
        }

        public VideoPlayerWindow(ObservableCollection<XVideo> aList)
        {
            InitializeComponent();
            aFileList = aList;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ShowStaticTextStr();

            dgVideoFileW.ItemsSource = aFileList;
            // Setting SelectedIndex raises SelectionChanged when a row exists, so the first file
            // is loaded as soon as the window opens.
            if (aFileList != null) dgVideoFileW.SelectedIndex = 0;
        }

        private void ShowStaticTextStr()
        {
            labelVideoFileW.Content = RS_ChineseMDS.RS_Query + ":";
        }

        private void dgVideoFileW_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgVideoFileW.SelectedItem != null)
            {
                XVideo aFile = dgVideoFileW.SelectedItem as XVideo;
                if (aFile != null)
                {
                    labelVName.Content = RS_ChineseMDS.RS_Name + ": " + aFile.sName;
                    labelVType.Content = RS_ChineseMDS.RS_Type + ": " + aFile.sTable;
                    SetVideoFile(aFile.sFile);
                }
                else
                {
                    labelVName.Content = RS_ChineseMDS.RS_Name + ": ";
                    labelVType.Content = RS_ChineseMDS.RS_Type + ": ";
                    // SetVideoFile returns at once on an empty name, so the player keeps whatever
                    // source it already had.
                    SetVideoFile("");
                }
            }
        }

        public void SetVideoFile(string sVideoFile)
        {
			if (String.IsNullOrEmpty(sVideoFile)) return;
            if (aVideoCtrl.mediaPlayer != null)
            {
                // The player is sent "STOP" before the file check, so an invalid file name leaves
                // it stopped on its previous source.
                aVideoCtrl.SetPlay("STOP");
                if (WHelper.IsValidFile(GlobalVarX.VideoDir, sVideoFile))
                {
                    aVideoCtrl.SetPlayerSource(GlobalVarX.VideoDir, sVideoFile);
                }
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            aVideoCtrl.CloseTimer();
        }

        private void tbFind_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                FindFile(tbFind.Text.Trim());
            }
        }

        // sFilter 可依名稱, 檔名, 別準碼搜尋
        public int FindFile(string sFilter)
        {
            string sFilterU = sFilter.ToUpper();
            int indx = dgVideoFileW.SelectedIndex;    // 現在位置

            var reclist = dgVideoFileW.Items.Cast<XVideo>().ToList();
            if (reclist == null) return -1;

            // The search starts one row past the current selection, so pressing Enter again steps
            // to the next match. With no selection (-1), it starts at row 0.
            indx += 1;                              // 下一個位置
            if (indx < 0) indx = 0;
            int iFound = -1;
            for (int k = indx; k < reclist.Count; k++)
            {
                // This is a case-insensitive substring test on type, name and file, made by
                // upper-casing both sides. An empty filter matches the next row.
                if ((reclist[k].sTable.ToUpper().IndexOf(sFilterU) >= 0) ||
                    (reclist[k].sName.ToUpper().IndexOf(sFilterU) >= 0) ||
                    (reclist[k].sFile.ToUpper().IndexOf(sFilterU) >= 0))
                {
                    iFound = k;
                    break;
                }
            }
            // With no match, iFound is -1, which clears the selection. The search does not wrap
            // back to the top.
            dgVideoFileW.SelectedIndex = iFound;
            if (iFound >= 0 && iFound < reclist.Count)
                dgVideoFileW.ScrollIntoView(reclist[iFound]);
            return iFound;
        }

        private void btnFind_Click(object sender, RoutedEventArgs e)
        {
            FindFile(tbFind.Text.Trim());
        }

        private void btnNavigate_Click(object sender, RoutedEventArgs e)
        {
            Button aBtn = sender as Button;
            if (aBtn == null) return;
            // The button's Name picks the direction, so both buttons can share this handler.
            string sName = aBtn.Name;

            int indx = dgVideoFileW.SelectedIndex;
            var reclist = dgVideoFileW.Items.Cast<XVideo>().ToList();
            switch (sName)
            {
                case "btnPrevious":
                    indx -= 1;
                    // With no selection (-1), Previous gives -2 and returns, while Next gives 0
                    // and selects the first row.
                    if (indx < 0) return;
                    break;
                case "btnNext":
                    indx += 1;
                    // On the last row of a 5-row list, indx becomes 5, which is not greater than
                    // 5, so the range check below is what stops the move.
                    if (indx > reclist.Count) return;
                    break;
                default:
                    return;
            }
            if (indx >= 0 && indx < reclist.Count)
            {
                dgVideoFileW.SelectedIndex = indx;
                dgVideoFileW.ScrollIntoView(reclist[indx]);
            }
        }
    }
}
