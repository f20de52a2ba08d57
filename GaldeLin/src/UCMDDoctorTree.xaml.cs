/*
 * Shows the doctor records as a TreeView with one top-level node per record; each node's Header
 * comes from GetIdxName and its Tag holds the record. The edit handler copies, pastes, cuts and
 * reorders nodes. These operations change only the tree nodes and their Tags, never
 * aXMDDoctorList. Selecting a node sends its Tag to pShowCB. UpdateTree lets callers show in the
 * tree a record that was added, changed or removed elsewhere. aXMDDoctorList must be set before
 * Loaded, because MakeTree builds the tree from it at that point.
 */
using GaldeLin.CoreVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for UCMDDoctorTree.xaml
    /// </summary>
    public partial class UCMDDoctorTree : UserControl
    {
        /// <summary>
        /// Receives the newly selected node's Tag with -1. It is not called when the selection
        /// changes to null.
        /// </summary>
        public WHelper.CBHandler2 pShowCB = null;
        public UCMDDoctor ucMDDoctor = null;
        public ObservableCollection<XMDDoctor> aXMDDoctorList = null;
        /// <summary>
        /// Every node built by InitTreeViewItem is tagged with this one instance, so all such nodes
        /// share a single record.
        /// </summary>
        public XMDDoctor aXMDDoctor = new XMDDoctor();
        /// <summary>
        /// Filled by Copy and Cut with a copy of the selected node's object. Paste copies it again,
        /// so this copy stays unchanged for later pastes.
        /// </summary>
        object aObjectCopy = null;

        public UCMDDoctorTree()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MakeTree();
        }

        TreeViewItem InitTreeViewItem(String sClass)
        {
            TreeViewItem pItem = new TreeViewItem();
            // The header is the record's Name at the moment of the call and is not refreshed if
            // the name changes later.
            pItem.Header = aXMDDoctor.Name;
            pItem.Tag = aXMDDoctor;
            return pItem;
        }

        public void Find(string sFind)
        {
            WHelper.FindTreeItem(tvTree, sFind);
            tvTree.Focus();
        }

        /// <summary>
        /// Rebuilds the tree from scratch as a flat list of top-level nodes in list order. Any
        /// reordering, pasting or child nodes made through the edit handler are lost. With a null
        /// list the tree stays empty.
        /// </summary>
        public void MakeTree()
        {
            tvTree.Items.Clear();
            if (aXMDDoctorList == null) return;
            foreach (XMDDoctor a in aXMDDoctorList)
            {
                TreeViewItem ITI = new TreeViewItem();
                ITI.Header = a.GetIdxName();
                ITI.Tag = a;
                tvTree.Items.Add(ITI);
            }
        }

        // 得到一个树的每层节点的个数之和
        int GetTreeItemMaxN()
        {
            int n = 0;
            GetTreeItemMaxNX(tvTree.Items, ref n);
            return n;
        }
        /// <summary>
        /// Adds this level's count, then recurses into each node that has children. For example,
        /// two top-level nodes with three children under one of them give 2 + 3 = 5.
        /// </summary>
        void GetTreeItemMaxNX(ItemCollection aList, ref int n)
        {
            if (aList == null && !(aList.Count > 0)) return;
            n = n + aList.Count;
            foreach (TreeViewItem b in aList)
            {
                if (b.Items != null && b.Items.Count > 0)
                {
                    GetTreeItemMaxNX(b.Items, ref n);
                }
            }
        }

        void DGMoveItem(DataGrid dg, int inc)
        {
            if (dg.SelectedIndex < 0) return;
            int ioj = dg.SelectedIndex;
        }

        TreeViewItem NewTreeViewItem(Object w)
        {
            TreeViewItem ww = new TreeViewItem();
            ww.Header = GetObjectName(w);
            ww.Tag = w;
            return ww;
        }

        public Object GetObjectByTreeItem(TreeViewItem ti)
        {
            if (ti == null) return null;
            else return ti.Tag;
        }

        /// <summary>
        /// The Tag of the node being left goes to SaveData before the Tag of the newly selected
        /// node goes to pShowCB. A selection change to null reaches only SaveData.
        /// </summary>
        private void tvTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            if (e.OldValue != null)
            {
                TreeViewItem IO = e.OldValue as TreeViewItem;
                if (IO != null) SaveData(IO.Tag);
            }
            if (e.NewValue == null) return;
            TreeViewItem II = e.NewValue as TreeViewItem;
            if (II != null && pShowCB!=null) pShowCB(II.Tag, -1);
        }

        /// <summary>
        /// Only XMDDoctor values are copied, using XMDDoctor.Copy with the flags false, true. Any
        /// other type gives null, which leaves aObjectCopy null and makes Paste do nothing.
        /// </summary>
        public Object CopyObject(Object x)
        {
            if (x.GetType() == typeof(XMDDoctor))
            {
                return XMDDoctor.Copy((XMDDoctor)x, false, true);
            }
            else return (null);
        }

        public Object SaveData(Object x)
        {
            return null;
        }

        /// <summary>
        /// Pasted nodes get their header from here, so it comes from GetName, whereas MakeTree and
        /// UpdateTree use GetIdxName.
        /// </summary>
        public static String GetObjectName(Object x)
        {
            if (x == null) return null;
            if (x.GetType() == typeof(XMDDoctor))
                return ((XMDDoctor)x).GetName();
            else return null;
        }

        /// <summary>
        /// iopr chooses the action on the node that WHelper.FindTreeItem returns for x. A value of
        /// 0 appends a new node for x under the same parent, 1 retags that node and refreshes its
        /// header, and 2 removes it. A negative or larger value does nothing, and so does a search
        /// that finds no node.
        /// </summary>
        public void UpdateTree(Object x, int iopr)
        {
            if (iopr < 0) return;
            TreeViewItem Item = WHelper.FindTreeItem(tvTree, x);
            if (Item == null) return;
            // A top-level node's Parent is the TreeView itself; only for deeper nodes is the
            // parent TreeViewItem used.
            TreeView tv = Item.Parent as TreeView;
            TreeViewItem pp = null;
            if (tv == null) pp = Item.Parent as TreeViewItem;
            if (iopr == 0)
            {
                TreeViewItem II = new TreeViewItem();
                II.Header = (x as XMDDoctor)?.GetIdxName();
                II.Tag = x;
                if (tv != null) tv.Items.Add(II);
                else pp.Items.Add(II);
            }
            else if (iopr == 1)
            {
                Item.Tag = x;
                Item.Header = (x as XMDDoctor)?.GetIdxName();
            }
            else if (iopr == 2)
            {
                if (tv != null) tv.Items.Remove(Item);
                else pp.Items.Remove(Item);
            }
        }

        /// <summary>
        /// Returns null for a top-level node, because the nearest ancestor found for it is the
        /// TreeView rather than a TreeViewItem.
        /// </summary>
        public Object GetParentObject(TreeViewItem item)
        {
            if (item == null) return null;
            else
            {
                ItemsControl pc = GetSelectedTreeViewItemParent(item);
                TreeViewItem pv = pc as TreeViewItem;
                if (pv != null) return pv.Tag;
                else return null;
            }
        }

        /// <summary>
        /// Walks up the VisualTreeHelper parents, past the visual elements that lie between nodes,
        /// until it reaches a TreeViewItem or the TreeView.
        /// </summary>
        public ItemsControl GetSelectedTreeViewItemParent(TreeViewItem item)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(item);
            while (!(parent is TreeViewItem || parent is TreeView))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as ItemsControl;
        }

        private void EditMenu_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            String aName = "";
            // Here menu items and buttons are both matched by Name, so each name must equal one of
            // the case labels. An unknown name does nothing.
            if (mi != null) aName = mi.Name;
            else
            {
                Button bt = sender as Button;
                if (bt == null) return;
                aName = bt.Name;
            }
            TreeViewItem fatherNode = null;
            if (tvTree.SelectedItem != null) fatherNode = tvTree.SelectedItem as TreeViewItem;
            TreeViewItem pp = null;
            int n = -1;
            switch (aName)
            {
                case "Clear":
                    break;
                case "Copy":
                case "ItemCopy":
                case "ItemCopyX":
                    if (fatherNode != null)
                    {
                        // Stores a copy, so edits made to the node's record after Copy do not
                        // reach later pastes.
                        if (fatherNode.Tag != null) aObjectCopy = CopyObject(fatherNode.Tag);
                    }
                    break;
                case "Paste":
                case "ItemPaste":
                case "ItemPasteX":
                    if (fatherNode != null)
                    {
                        if (aObjectCopy != null && MessageBox.Show("Are you sure of replacing the selected Item?", "WARNING", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // Replaces the node's Tag with a fresh copy. aXMDDoctorList is not
                            // touched, so the list still holds the record that was replaced.
                            Object bb = CopyObject(aObjectCopy);
                            fatherNode.Header = GetObjectName(bb);
                            fatherNode.Tag = bb;
                        }
                    }
                    break;
                case "Cut":
                case "ItemCut":
                case "ItemCutX":
                    if (fatherNode != null)
                    {
                        // A top-level node's Parent is the TreeView, so the cast gives null and
                        // the node is not removed. A removed node's object is kept for Paste.
                        TreeViewItem parentNode = fatherNode.Parent as TreeViewItem;
                        if (parentNode == null)
                            MessageBox.Show("Delete the root XWindow is not allowed!");
                        else
                        {
                            if (fatherNode.Tag != null) aObjectCopy = CopyObject(fatherNode.Tag);
                            parentNode.Items.Remove(tvTree.SelectedItem);
                        }
                    }
                    break;
                case "ItemAdd":
                case "ItemAddX":
                    break;
                case "ItemAddChild":
                case "ItemAddChildX":
                    break;
                // All four move cases follow one pattern. The node's index is found among its
                // siblings, which are the parent TreeViewItem's Items or tvTree.Items at top
                // level. The node is then removed, put back in its new place and selected again.
                // Top and Up need n > 0, and Down and Bottom need n below Count - 1, so a node
                // already at that end stays where it is.
                case "ItemMoveTop":
                    if (fatherNode != null)
                    {
                        pp = fatherNode.Parent as TreeViewItem;
                        if (pp != null)
                        {
                            n = pp.Items.IndexOf(fatherNode);
                            if (n > 0 && n < pp.Items.Count)
                            {
                                pp.Items.RemoveAt(n);
                                pp.Items.Insert(0, fatherNode);
                                fatherNode.IsSelected = true;
                            }
                        }
                        else
                        {
                            n = tvTree.Items.IndexOf(fatherNode);
                            if (n > 0 && n < tvTree.Items.Count)
                            {
                                tvTree.Items.RemoveAt(n);
                                tvTree.Items.Insert(0, fatherNode);
                                fatherNode.IsSelected = true;
                            }
                        }
                    }
                    break;
                case "ItemMoveUp":
                    if (fatherNode != null)
                    {
                        pp = fatherNode.Parent as TreeViewItem;
                        if (pp != null)
                        {
                            n = pp.Items.IndexOf(fatherNode);
                            if (n > 0 && n < pp.Items.Count)
                            {
                                pp.Items.RemoveAt(n);
                                // With siblings A, B, C and C selected, n is 2. C is removed and
                                // inserted at 1, giving A, C, B.
                                pp.Items.Insert(n - 1, fatherNode);
                                fatherNode.IsSelected = true;
                            }
                        }
                        else
                        {
                            n = tvTree.Items.IndexOf(fatherNode);
                            if (n > 0 && n < tvTree.Items.Count)
                            {
                                tvTree.Items.RemoveAt(n);
                                tvTree.Items.Insert(n - 1, fatherNode);
                                fatherNode.IsSelected = true;
                            }
                        }
                    }
                    break;
                case "ItemMoveDown":
                    if (fatherNode != null)
                    {
                        pp = fatherNode.Parent as TreeViewItem;
                        if (pp != null)
                        {
                            n = pp.Items.IndexOf(fatherNode);
                            if (n >= 0 && n < pp.Items.Count - 1)
                            {
                                pp.Items.RemoveAt(n);
                                // After RemoveAt(n) the list is one shorter, so inserting at n + 1
                                // moves the node one place later. With A, B, C and A selected,
                                // removing gives B, C, and inserting at 1 gives B, A, C.
                                pp.Items.Insert(n + 1, fatherNode);
                                fatherNode.IsSelected = true;
                            }
                        }
                        else
                        {
                            n = tvTree.Items.IndexOf(fatherNode);
                            if (n >= 0 && n < tvTree.Items.Count - 1)
                            {
                                tvTree.Items.RemoveAt(n);
                                tvTree.Items.Insert(n + 1, fatherNode);
                                fatherNode.IsSelected = true;
                            }
                        }
                    }
                    break;
                case "ItemMoveBottom":
                    if (fatherNode != null)
                    {
                        pp = fatherNode.Parent as TreeViewItem;
                        if (pp != null)
                        {
                            n = pp.Items.IndexOf(fatherNode);
                            if (n >= 0 && n < pp.Items.Count - 1)
                            {
                                pp.Items.RemoveAt(n);
                                pp.Items.Add(fatherNode);
                                fatherNode.IsSelected = true;
                            }
                        }
                        else
                        {
                            n = tvTree.Items.IndexOf(fatherNode);
                            if (n >= 0 && n < tvTree.Items.Count - 1)
                            {
                                tvTree.Items.RemoveAt(n);
                                tvTree.Items.Add(fatherNode);
                                fatherNode.IsSelected = true;
                            }
                        }
                    }
                    break;
                case "Find":
                    MessageBox.Show("Find");
                    break;
            }
        }

        /// <summary>
        /// Appends a new node as the last child of the selected node and moves the selection to it.
        /// With nothing selected it shows a message and adds nothing.
        /// </summary>
        public void AddChildControl(String sClass)
        {
            TreeViewItem fatherNode = null;
            if (tvTree.SelectedItem != null) fatherNode = tvTree.SelectedItem as TreeViewItem;
            if (fatherNode == null)
            {
                MessageBox.Show("Please select the parent object!");
                return;
            }
            TreeViewItem pp = InitTreeViewItem(sClass);
            fatherNode.Items.Add(pp);
            fatherNode.IsSelected = false;
            pp.IsSelected = true;
        }

        /// <summary>
        /// Adds the new node as the last sibling of the selected node. If the selected node is
        /// top-level, the new node goes instead under the first top-level node, as that node's last
        /// child.
        /// </summary>
        public void AddObject(String sClass)
        {
            TreeViewItem fatherNode = null;
            if (tvTree.SelectedItem != null) fatherNode = tvTree.SelectedItem as TreeViewItem;
            if (fatherNode == null)
            {
                MessageBox.Show("Please select a tree node first!");
                return;
            }
            TreeViewItem cpp = InitTreeViewItem(sClass);
            fatherNode.IsSelected = false;
            cpp.IsSelected = true;

            TreeViewItem pp = null;
            if (fatherNode != null) pp = fatherNode.Parent as TreeViewItem;
            if (pp == null)
            {
                if (tvTree.Items != null && tvTree.Items.Count > 0)
                {
                    TreeViewItem Item = tvTree.Items[0] as TreeViewItem;
                    Item.Items.Add(cpp);
                }
            }
            else
            {
                pp.Items.Add(cpp);
            }
        }

        public void MakeObjectsByTree()
        {
        }
    }
}
