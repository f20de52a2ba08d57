/*
 * Shows prescription chapters in a three-level tree and displays whichever node the user clicks.
 * Window_Loaded first takes the manager's shared chapter list, then FetchPrescribeList asks the
 * manager for chapters matching the trimmed filter text. A non-null result replaces
 * aTCMPrescribeChapterList with a copy sorted by IDX, and the tree is rebuilt from that field.
 * Each tree item carries its chapter, section or prescription in Tag, and ShowTreeItem uses the
 * node's depth to cast that Tag back and pass it to ucTCMPrescribeCtrl.
 */
namespace GaldeLin
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Linq;
    using Com.Torvilio.TCMLibrary;
    
    /// <summary>
    /// TCMPrescribeChapterViewer.xaml 的互動邏輯
    /// </summary>
    public partial class TCMPrescribeChapterViewer : Window
    {
        public int iRtn;
        public string sRtnStr;
        public string ServiceError = "";
        /// <summary>
        /// Source for the tree; it starts as the manager's shared list and is replaced by a new
        /// sorted collection whenever a filter query returns a non-null list.
        /// </summary>
        public ObservableCollection<TcmPrescribeChapterX> aTCMPrescribeChapterList = null;
        /// <summary>
        /// Set to the first chapter after each fetch that leaves at least one chapter; it keeps its
        /// old value when the list is empty.
        /// </summary>
        public TcmPrescribeChapterX aPrescribeChapter = null;
        private int nPrescribeCount = 0;
        /// <summary>
        /// Holds the most recently loaded viewer, assigned in Window_Loaded.
        /// </summary>
        public static TCMPrescribeChapterViewer ctrl;

        public TCMPrescribeChapterViewer()
        {
            this.InitializeComponent();
            ShowStaticTextStr();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Seeds the list from the manager, so the tree still has data if the filter query
            // below returns null; the query rebuilds the tree, and the call after it draws it
            // again from the same list.
            aTCMPrescribeChapterList = BPTCMPrescribeChapterMgr.aTcmPrescribeChapterXList;
            FetchPrescribeList();
            ctrl = this;
            TcmPrescribeChapter_ShowInTreeView(tvPrescribe);
        }

        public void TcmPrescribeChapter_ShowInTreeView(TreeView tvDrug)
        {
            // Clearing first makes repeated calls rebuild the tree rather than append duplicate
            // nodes.
            tvDrug.Items.Clear();
            foreach (TcmPrescribeChapterX ap in aTCMPrescribeChapterList)
            {
                TreeViewItem pn = new TreeViewItem();
                pn.Header = ap.IDX.ToString() + " : " + ap.XName;
                pn.Tag = ap;
                pn.MouseEnter += new MouseEventHandler(this.tvPrescribe_MouseEnterChapter);
                tvDrug.Items.Add(pn);

                MakeTcmPrescribeChapterTreeChild(pn, ap);
            }
        }

        private void MakeTcmPrescribeChapterTreeChild(TreeViewItem pn, TcmPrescribeChapterX ap)
        {
            // A null chapter or a null section list leaves the chapter node without children.
            if (ap == null) return;
            if (ap.aSectionList == null) return;

            foreach (TcmPrescribeSectionX ss in ap.aSectionList)
            {
                TreeViewItem section = new TreeViewItem();
                section.Header = ss.IDX.ToString() + " : " + ss.XName;
                section.Tag = ss;
                section.MouseEnter += new MouseEventHandler(this.tvPrescribe_MouseEnterSection);
                pn.Items.Add(section);
                // A section with no prescription list still appears, as a leaf.
                if (ss.aPrescribeList != null)
                {
                    foreach (TcmPrescribeX pp in ss.aPrescribeList)
                    {
                        TreeViewItem ph = new TreeViewItem();
                        ph.Header = pp.IDX + " : " + pp.XName;
                        ph.Tag = pp;
                        ph.MouseEnter += new MouseEventHandler(this.tvPrescribe_MouseEnterDrug);
                        section.Items.Add(ph);
                    }
                }
            }
        }

        private void tvPrescribe_MouseEnterChapter(Object sender, MouseEventArgs e)
        {
            TreeViewItem tv = (TreeViewItem)sender;
            TcmPrescribeChapterX ap = (TcmPrescribeChapterX)tv.Tag;
        }

        private void tvPrescribe_MouseEnterSection(Object sender, MouseEventArgs e)
        {
            TreeViewItem tv = (TreeViewItem)sender;
            TcmPrescribeSectionX ss = (TcmPrescribeSectionX)tv.Tag;
        }

        private void tvPrescribe_MouseEnterDrug(Object sender, MouseEventArgs e)
        {
            TreeViewItem tv = (TreeViewItem)sender;
        }

        private void FetchPrescribeList()
        {
            TcmPrescribeX_GetByFilter(tbFilter.Text.Trim());
        }
        public void TcmPrescribeX_GetByFilter(string sFilter)
        {
            Cursor = Cursors.Wait;

            List<TcmPrescribeChapterX> aList = BPTCMPrescribeChapterMgr.GetByFilter(sFilter);
            // On a null result the previous list stays and is redrawn; an empty non-null list
            // leaves the tree empty.
            if (aList != null)
            {
                List<TcmPrescribeChapterX> aSortedList;
                // Example: chapters returned with IDX 3, 1, 2 are listed and shown as 1, 2, 3.
                aSortedList = aList.OrderBy(o=>o.IDX).ToList();
                aTCMPrescribeChapterList = new ObservableCollection<TcmPrescribeChapterX>();
                foreach (TcmPrescribeChapterX aa in aSortedList)
                {
                    aTCMPrescribeChapterList.Add(aa);
                }
            }

            TcmPrescribeChapter_ShowInTreeView(tvPrescribe);
            // The count is read from the field, so after a null result it reports the earlier
            // list's size in the filter box tooltip.
            nPrescribeCount = aTCMPrescribeChapterList.Count;
            ToolTipService.SetToolTip(tbFilter, "Total Prescribe: " + nPrescribeCount.ToString());
            if (nPrescribeCount > 0) aPrescribeChapter = aTCMPrescribeChapterList[0];
            Cursor = Cursors.Arrow;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            if (b == null) return;

            if (b == btnGo)
            { FetchPrescribeList(); }
            else if (b == btnExit)
            { this.Close(); }
        }

        private void ShowStaticTextStr()
        {
            // Labels come from the resource class and are set in the constructor, so they are in
            // place before the window loads.
            labFilter.Text = RS_ChineseMDS.RS_Filter + ":";
            btnGo.ToolTip = RS_ChineseMDS.RS_Go;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MainWindow.tp.wTCMPrescribeChapterViewer = null;
        }

        private void tvPrescribe_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ShowTreeItem();
        }
        public void ShowTreeItem()
        {
            if (tvPrescribe.SelectedItem == null) return;
            TreeViewItem ti = (TreeViewItem)tvPrescribe.SelectedItem;
            // The branches treat level 0 as a chapter, 1 as a section and 2 as a prescription,
            // matching the nesting built in MakeTcmPrescribeChapterTreeChild; any other level does
            // nothing.
            int nLevel = WHelper.GetTreeNodeLevel(ti);
            if (nLevel == 0)
            {
                TcmPrescribeChapterX ap = (TcmPrescribeChapterX)ti.Tag;
                if (ap != null) ucTCMPrescribeCtrl.SetObject(ap);
            }
            else if (nLevel == 1)
            {
                TcmPrescribeSectionX ss = (TcmPrescribeSectionX)ti.Tag;
                if (ss != null) ucTCMPrescribeCtrl.SetObject(ss);
            }
            else if (nLevel == 2)
            {
                TcmPrescribeX pp = (TcmPrescribeX)ti.Tag;
                if (pp != null) ucTCMPrescribeCtrl.SetObject(pp);
            }
        }
    }
}
