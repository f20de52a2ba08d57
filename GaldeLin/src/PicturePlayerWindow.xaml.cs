/*
 * Shows a list of XPicture entries in a grid and displays the picture, name and table of the
 * selected one. Window_Loaded binds the list given to the constructor and selects the first row,
 * and each selection change fills the labels and loads the file from GlobalVarX.ImageDir. FindFile
 * and the Previous and Next buttons only move the grid's selection, so the display follows through
 * SelectionChanged. Both read the grid's Items, so they use the order the grid shows, not the list
 * order.
 */
using GaldeLin.UILibraryWPF;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GaldeLin.CoreVM;
using System.Collections.ObjectModel;
using GaldeLin.CoreBT;
using System.Windows.Controls.Primitives;

namespace GaldeLin
{
    /// <summary>
    /// PicturePlayerWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PicturePlayerWindow : Window
    {
        public System.Collections.ObjectModel.ObservableCollection<XPicture> aFileList = null;

        public PicturePlayerWindow()
        {
            InitializeComponent();
        }

        public PicturePlayerWindow(System.Collections.ObjectModel.ObservableCollection<XPicture> aList)
        {
            InitializeComponent();
            aFileList = aList;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ShowStaticTextStr();
            dgPictureFileW.ItemsSource = aFileList;
            if (aFileList!=null)
            {
                dgPictureFileW.SelectedIndex = 0;
            }
        }

        private void ShowStaticTextStr()
        {
            labelPictureFileW.Content = RS_ChineseMDS.RS_Query + ":";
        }

        private void dgPictureFileW_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, for example after FindFile finds no match, leaves the labels
            // and picture as they were.
            if (dgPictureFileW.SelectedItem != null)
            {
                XPicture aPic = dgPictureFileW.SelectedItem as XPicture;
                if (aPic != null)
                {
                    labelVName.Content = RS_ChineseMDS.RS_Name + ": " + aPic.sName;
                    labelVType.Content = RS_ChineseMDS.RS_Type + ": " + aPic.sTable;
                    SetPictureFile(aPic.sFile);
                }
                else
                {
                    labelVName.Content = RS_ChineseMDS.RS_Name + ": " ;
                    labelVType.Content = RS_ChineseMDS.RS_Type + ": " ;
                    SetPictureFile("");
                }
            }
        }

        public void SetPictureFile(string sPictureFile)
        {
            // Nothing is loaded for an empty name, when the picture box does not exist, or when
            // the file is not valid under GlobalVarX.ImageDir, and in each case the current
            // picture stays.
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
        /// Searches from the row after the selection for the first entry whose sTable, sName or
        /// sFile contains the text, ignoring case, and never wraps. Example: with row 2 of 5
        /// selected, only rows 3 and 4 are checked, and with no selection (-1) the search starts at
        /// row 0. An empty text matches the next row, because IndexOf of an empty string is 0.
        /// Returns the row, or -1, which also clears the selection.
        /// </summary>
        public int FindFile(string sFilter)
        {
            // Copied from the grid's items, so an index here is a row as the grid shows it, even
            // when sorted.
            List<XPicture> aList = dgPictureFileW.Items.Cast<XPicture>().ToList();
            string sfilter = sFilter.ToUpper();
            int isel = dgPictureFileW.SelectedIndex;
            isel++;
            if (isel < 0) isel = 0;
            int idx = -1;
            for (int n = isel; n < aList.Count; n++)
            {
                if (aList[n].sTable.ToUpper().IndexOf(sfilter) < 0 && aList[n].sName.ToUpper().IndexOf(sfilter) < 0 && aList[n].sFile.ToUpper().IndexOf(sfilter) < 0) continue;
                idx = n;
                break;
            }
            dgPictureFileW.SelectedIndex = idx;
            if (idx >= 0 && idx < aList.Count) dgPictureFileW.ScrollIntoView(aList[idx]);
            return idx;
        }
        private void btnFind_Click(object sender, RoutedEventArgs e)
        {
            FindFile(tbFind.Text.Trim());
        }

        private void btnNavigate_Click(object sender, RoutedEventArgs e)
        {
            Button btnTag = sender as Button;
            if (btnTag == null) return;
            List<XPicture> aList = dgPictureFileW.Items.Cast<XPicture>().ToList();
            if (aList == null || aList.Count <= 0) return;
            string tag = btnTag.Name;
            int n = dgPictureFileW.SelectedIndex;
            switch (tag)
            {
                // Previous stops at the first row: from row 0 n becomes -1 and the click does
                // nothing, and with no selection it does nothing either.
                case "btnPrevious":
                    n--;
                    if(n<0) return;
                    break;

                // Next stops at the last row: with 5 rows and row 4 selected, n becomes 5, which
                // passes this check but fails the range check below, so nothing changes. With no
                // selection n becomes 0 and the first row is selected.
                case "btnNext":
                    n++;
                    if (n > aList.Count) return;
                    break;

                default:
                    return;
            }
            if (n >= 0 && n < aList.Count)
            {
                dgPictureFileW.SelectedIndex = n;
                dgPictureFileW.ScrollIntoView(aList[n]);
            }
        }
    }
}
