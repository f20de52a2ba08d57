/*
 * Shows a chapter → section → herb hierarchy in a tree view and displays the node the user clicks
 * in an embedded herb control. On load the window takes the chapter list from BPTCMHerbChapterMgr,
 * replaces it with the result filtered by the filter text box, and builds the tree. The Go button
 * repeats the filter and rebuild. Each tree item carries its data object in Tag, and ShowTreeItem
 * uses the item's depth to know which type that Tag holds. The static ctrl field is set to the
 * window once it loads, and closing the window clears its reference in MainWindow.tp.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT;
using Com.Torvilio.TCMLibrary;

namespace GaldeLin
{
    public partial class TCMHerbChapterViewer : Window
    {
        public string ServiceError = "";

        public int iRtn;
        public string sRtnStr;
        /// <summary>
        /// Set in Window_Loaded to the loaded instance; being static, it points at the most
        /// recently loaded window.
        /// </summary>
        public static TCMHerbChapterViewer ctrl;

        /// <summary>
        /// The chapter list the tree is built from; each filter call that gets a non-null result
        /// replaces it, and a null result leaves it unchanged.
        /// </summary>
        public ObservableCollection<TcmHerbChapterX> aTCMHerbChapterList = null;
        public TcmHerbChapterX aHerbChapter = null;
        public TcmHerbX aHerb = null;
        int nChapterCount = 0;

        public TCMHerbChapterViewer()
        {
            WHelper.XSupport_LogInfo("TCMHerbChapterViewer", "Starting");
            InitializeComponent();
            ShowStaticTextStr();
        }

        /// <summary>
        /// Clears and rebuilds the whole tree, one root item per chapter in list order, each headed
        /// "IDX : XName", so IDX 3 gives "3 : " followed by the name.
        /// </summary>
        public void TcmHerbChapter_ShowInTreeView(TreeView tvDrug)
        {
            tvDrug.Items.Clear();
            foreach (TcmHerbChapterX item in aTCMHerbChapterList)
            {
                TreeViewItem tmi = new TreeViewItem();
                tmi.Header = (item.IDX.ToString() + " : " + item.XName);
                tmi.Tag = item;
                tmi.MouseEnter += tvHerb_MouseEnterChapter;
                tvDrug.Items.Add(tmi);
                MakeTcmHerbChapterTreeChild(tmi, item);
            }
        }

        private void MakeTcmHerbChapterTreeChild(TreeViewItem pn, TcmHerbChapterX ap)
        {
            // Chapters with no section list get no children, and sections with no herb list
            // likewise stay leaf items.
            if (ap == null || ap.aSectionList == null) return;

            foreach (TcmHerbSectionX item in ap.aSectionList)
            {
                TreeViewItem tmi = new TreeViewItem();
                tmi.Header = (item.IDX.ToString() + " : " + item.XName);
                tmi.Tag = item;
                tmi.MouseEnter += tvHerb_MouseEnterSection;
                pn.Items.Add(tmi);
                if (item.aTcmHerbXList != null)
                {
                    foreach (TcmHerbX herb in item.aTcmHerbXList)
                    {
                        TreeViewItem ti = new TreeViewItem();
                        ti.Header = (herb.IDX.ToString() + " : " + herb.XName);
                        ti.Tag = herb;
                        ti.MouseEnter += tvHerb_MouseEnterDrug;
                        tmi.Items.Add(ti);
                    }
                }
            }
        }

        private void tvHerb_MouseEnterChapter(object sender, MouseEventArgs e)
        {
            TreeViewItem tmi = (TreeViewItem)sender;
            TcmHerbChapterX tsec = (TcmHerbChapterX)tmi.Tag;
        }

        private void tvHerb_MouseEnterSection(object sender, MouseEventArgs e)
        {
            TreeViewItem tmi = (TreeViewItem)sender;
            TcmHerbSectionX tsec = (TcmHerbSectionX)tmi.Tag;
        }

        private void tvHerb_MouseEnterDrug(object sender, MouseEventArgs e)
        {
            TreeViewItem tmi = (TreeViewItem)sender;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts from the manager's full list; FetchHerbList then replaces it with the
            // filtered, sorted result.
            aTCMHerbChapterList = BPTCMHerbChapterMgr.aTcmHerbChapterXList;
            FetchHerbList();
            ctrl = this;
            TcmHerbChapter_ShowInTreeView(tvHerb);
        }
        private void FetchHerbList()
        {
            TcmHerbX_GetByFilter(tbFilter.Text.Trim());
        }
        public void TcmHerbX_GetByFilter(string sFilter)
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;

            // A non-null result is sorted ascending by IDX and copied into a new collection, so
            // the tree and the tooltip count follow that order.
            List<TcmHerbChapterX> aHList = BPTCMHerbChapterMgr.GetByFilter(sFilter);
            if (aHList != null)
            {
                List<TcmHerbChapterX> aSortedList = aHList.OrderBy(o => o.IDX).ToList();
                aTCMHerbChapterList = new ObservableCollection<TcmHerbChapterX>();
                foreach (TcmHerbChapterX hrb in aSortedList)
                {
                    aTCMHerbChapterList.Add(hrb);
                }
            }
            TcmHerbChapter_ShowInTreeView(tvHerb);

            nChapterCount = aTCMHerbChapterList.Count;
            ToolTipService.SetToolTip(tbFilter, "Total Herb: " + nChapterCount.ToString());
            // With an empty result, aHerbChapter keeps whatever it held before.
            if (nChapterCount > 0) aHerbChapter = aTCMHerbChapterList[0];
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn == null) return;

            // Go re-reads the filter box, so its trimmed text decides which chapters are shown.
            if (btn == btnGo)
            {
                FetchHerbList();
            }
            else if (btn == btnExit)
            {
                Close();
            }
        }

        private void ShowStaticTextStr()
        {
            labFilter.Text = RS_ChineseMDS.RS_Filter + ":";
            btnGo.ToolTip = RS_ChineseMDS.RS_Go;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clears the reference MainWindow.tp keeps to this window.
            MainWindow.tp.wTCMHerbChapterViewer = null;
        }

        private void tvHerb_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ShowTreeItem();
        }
        public void ShowTreeItem()
        {
            if (tvHerb.SelectedItem == null) return;
            TreeViewItem tmi = (TreeViewItem)tvHerb.SelectedItem;
            // Depths 0, 1 and 2 match the chapter, section and herb items nested by
            // MakeTcmHerbChapterTreeChild; any other depth does nothing.
            int nLevel = WHelper.GetTreeNodeLevel(tmi);
            if (nLevel == 0)
            {
                TcmHerbChapterX ab = (TcmHerbChapterX)tmi.Tag;
                if (ab != null) ucTCMHerbCtrl.SetObject(ab);
            }
            else if (nLevel == 1)
            {
                TcmHerbSectionX ab = (TcmHerbSectionX)tmi.Tag;
                if (ab != null) ucTCMHerbCtrl.SetObject(ab);

            }
            else if (nLevel == 2)
            {
                TcmHerbX ab = (TcmHerbX)tmi.Tag;
                if (ab != null) ucTCMHerbCtrl.SetObject(ab);
            }
        }
    }
}
