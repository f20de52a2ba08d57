/*
 * Shows a list of XMDRole objects in a WPF TreeView. Each role is a top-level node, and its
 * XMDUser entries are the node's children. The Tag of every node holds its model object. MakeTree
 * rebuilds the tree from aXMDRoleList when the control loads, and selection changes are reported
 * through pShowCB. UpdateTree lets the owner add, refresh or remove the node for a given object.
 * EditMenu_Click copies, pastes, cuts and reorders nodes, with aObjectCopy holding the copied
 * object between commands; these edits change only the TreeView items and their Tags, never
 * aXMDRoleList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GaldeLin.CoreVM;

namespace GaldeLin
{
    /// <summary>
    /// UCMDRoleTree.xaml 的互動邏輯
    /// </summary>
    public partial class UCMDRoleTree : UserControl
    {
        /// <summary>
        /// Called from tvTree_SelectedItemChanged with the Tag of the newly selected node and -1 as
        /// the second argument. If it is left null, selection changes are not reported to anyone.
        /// </summary>
        public WHelper.CBHandler2 pShowCB = null;    // when selected a item calls this handler
        public UCMDRole ucMDRole = null;
        /// <summary>
        /// Source for MakeTree. It must be set before the control loads, or MakeTree called again
        /// afterwards, for any nodes to appear; a null list gives an empty tree.
        /// </summary>
        public ObservableCollection<CoreVM.XMDRole> aXMDRoleList = null;

        /// <summary>
        /// InitTreeViewItem puts this one shared object into the Header and Tag of each node it
        /// builds. Nodes added by AddChildControl and AddObject therefore all hold this same
        /// instance.
        /// </summary>
        public XMDRole aXMDRole = new XMDRole();
        public XMDUser aXMDUser = new XMDUser();
        /// <summary>
        /// Holds the copy made on a copy command and is not cleared by paste, so the same copy can
        /// be pasted again. It stays null until something is copied, and a copy of a Tag that is
        /// neither XMDRole nor XMDUser also leaves it null.
        /// </summary>
        private object aObjectCopy = null;

        public UCMDRoleTree()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MakeTree();
        }
        /// <summary>
        /// Builds a node that is not yet attached, with aXMDRole's Name as its Header; the caller
        /// adds it to the tree.
        /// </summary>
        private TreeViewItem InitTreeViewItem(string sClass)
        {
            TreeViewItem w = new TreeViewItem();
            w.Header = aXMDRole.Name;
            w.Tag = aXMDRole;
            
            return w;
        }
        //find and  focus
        public void Find(string sFind)
        {
            // The search itself is done by WHelper.FindTreeItem on the text. The tree then gets
            // keyboard focus.
            WHelper.FindTreeItem(tvTree, sFind);
            tvTree.Focus();
        }
        public void MakeTree()
        {
            // Clearing first makes repeated calls rebuild the tree instead of appending duplicate
            // nodes.
            tvTree.Items.Clear();
            if (aXMDRoleList == null) return;
            foreach (CoreVM.XMDRole c in aXMDRoleList)
            {
                TreeViewItem it = new TreeViewItem();
                it.Header = c.GetIdxName();
                it.Tag = c;
                tvTree.Items.Add(it);
                // A role whose user list is null gets a node with no children.
                if (c.aMDUser != null)
                {
                    foreach (CoreVM.XMDUser d in c.aMDUser)
                    {
                        TreeViewItem it2 = new TreeViewItem();
                        it2.Header = d.GetIdxName();
                        it2.Tag = d;
                        it.Items.Add(it2);
                    }
                }
            }// end of cs
        }
        /// <summary>
        /// Counts every node at every depth. For example, two roles with three and one users give 2
        /// + 3 + 1 = 6.
        /// </summary>
        private int GetTreeItemMaxN()
        {
            int n = 0;
            GetTreeItemMaxNX(tvTree.Items, ref n);
            return n;
        }
        private void GetTreeItemMaxNX(ItemCollection aList, ref int n)
        {
            if (aList == null && aList.Count <= 0) return;
            // Adds this level's count, then recurses into each node that has children.
            n = n + aList.Count;

            foreach (TreeViewItem p in aList)
            { // 
                if (p.Items != null && p.Items.Count > 0)
                {
                    GetTreeItemMaxNX(p.Items, ref n);
                }
            }
        }

        private void DGMoveItem(DataGrid dg, int inc)
        {
            if (dg.SelectedIndex < 0) return;
            int n = dg.SelectedIndex;
        }

        private TreeViewItem NewTreeViewItem(object w)
        {
            TreeViewItem it = new TreeViewItem();
            // The Header comes from GetObjectName, so an object that is neither XMDRole nor
            // XMDUser gets a null Header.
            it.Header = GetObjectName(w);
            it.Tag = w;

            return it;
        }

        public object GetObjectByTreeItem(TreeViewItem ti)
        {
            // Returns the model object kept in the node's Tag, or null when no node is given.
            if (ti == null) return null;
            return ti.Tag;
        }
        //  SelectedItemChanged
        private void tvTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The node being left is passed to SaveData before the new selection is reported to
            // pShowCB.
            if (e.OldValue != null)
            {
                TreeViewItem wx = e.OldValue as TreeViewItem;
                if (wx != null) SaveData(wx.Tag);
            }
            if (e.NewValue == null) return;
            TreeViewItem w = e.NewValue as TreeViewItem;
            // The Tag is forwarded unchanged, and the second argument is -1 on every selection
            // change.
            if (w != null && pShowCB != null) pShowCB(w.Tag, -1);
        }
        public object CopyObject(object x)
        {
            // Only the exact runtime type matches, so a subclass of either type yields null. x
            // must not be null, because GetType is called on it.
            if (x.GetType() == typeof(CoreVM.XMDRole)) return CoreVM.XMDRole.Copy(x as CoreVM.XMDRole, false, true);
            if (x.GetType() == typeof(CoreVM.XMDUser)) return CoreVM.XMDUser.Copy(x as CoreVM.XMDUser, false, true);
            return null;
        }
        public object SaveData(object x)
        {
            return null;
        }
        public static string GetObjectName(object x)
        {
            // Returns null for null input or any other type, which leaves a node built from it
            // with an empty Header.
            if (x == null) return null;
            if (x.GetType() == typeof(CoreVM.XMDRole)) return (x as CoreVM.XMDRole).GetName();
            if (x.GetType() == typeof(CoreVM.XMDUser)) return (x as CoreVM.XMDUser).GetName();

            return null;
        }

        public void UpdateTree(object x, int iopr)
        {
            // iopr selects the action on the node that WHelper.FindTreeItem returns for x. 0 adds
            // a new node for x beside that node under the same parent, 1 puts x into its Tag and
            // refreshes its Header, and 2 removes it. Negative values or no matching node do
            // nothing, and for 0 and 1 x must implement CoreVM.IBase.
            if (iopr < 0) return;
            TreeViewItem w = WHelper.FindTreeItem(tvTree, x);
            if (w == null) return;
            // A top-level node's Parent is the TreeView itself; for any other node the parent
            // TreeViewItem is used instead.
            TreeView wp = w.Parent as TreeView;
            TreeViewItem wp2 = null;
            if (wp == null) wp2 = w.Parent as TreeViewItem;

            if (iopr == 0)
            { // add new node
                TreeViewItem w2 = new TreeViewItem();
                w2.Header = (x as CoreVM.IBase).GetIdxName();
                w2.Tag = x;
                if (wp != null) wp.Items.Add(w2);
                else wp2.Items.Add(w2);
            }
            else if (iopr == 1)
            {
                w.Tag = x;
                w.Header = (x as CoreVM.IBase).GetIdxName();
            }
            else if (iopr == 2)
            {// delete node
                if (wp != null) wp.Items.Remove(w);
                else wp2.Items.Remove(w);
            }
        }

        // get parent by a tree view item
        public object GetParentObject(TreeViewItem item)
        {// get the parent object of the  item
            // Only a TreeViewItem parent counts. A top-level role node, whose parent is the
            // TreeView, therefore gives null.
            if (item == null) return null;
            ItemsControl parent = GetSelectedTreeViewItemParent(item);
            TreeViewItem parentItem = parent as TreeViewItem;

            if (parentItem != null) return parentItem.Tag;
            return null;
        }

        // helper
        public ItemsControl GetSelectedTreeViewItemParent(TreeViewItem item)
        {
            // This walks the visual tree, so the item must already be realized inside the TreeView
            // for a parent to be found; otherwise the walk ends at null and null is returned.
            DependencyObject parent = VisualTreeHelper.GetParent(item);
            // Skips the visual containers between the item and the nearest TreeViewItem or
            // TreeView above it.
            while (parent != null && !(parent is TreeViewItem || parent is TreeView))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as ItemsControl;
        }

        private void EditMenu_Click(object sender, RoutedEventArgs e)
        {
            // Dispatches on the Name of the clicked MenuItem or Button, so names in XAML must
            // match the case labels. Any other kind of sender returns early, and every action
            // works on the selected node.
            MenuItem mx = sender as MenuItem;
            String name = "";
            if (mx != null) name = mx.Name;
            else
            {
                Button bx = sender as Button;
                if (bx == null) return;
                name = bx.Name;
            }

            TreeViewItem Select_x = null;
            if (tvTree.SelectedItem != null) Select_x = tvTree.SelectedItem as TreeViewItem;
            TreeViewItem Parent_x = null;
            int n = -1;

            switch (name)
            {
                case "Clear":
                    break;
                case "Copy":
                case "ItemCopy":
                case "ItemCopyX":
                    if (Select_x != null)
                    { // as Item
                        // Stores a copy rather than the Tag itself, so later edits to the selected
                        // object do not change what gets pasted.
                        if (Select_x.Tag != null) aObjectCopy = CopyObject(Select_x.Tag);
                    }
                    break;
                case "Paste":
                case "ItemPaste":
                case "ItemPasteX":
                    if (Select_x != null)
                    { // copy From the aObjectCopy to the Select.Tag  
                        if (aObjectCopy != null)
                        {
                            if (MessageBox.Show("Are you sure of replacing the selected Item?",
                                    "WARNING", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            {
                                // A second copy is made on each paste, so repeated pastes never
                                // share one object and aObjectCopy stays unchanged.
                                object w = CopyObject(aObjectCopy);
                                Select_x.Header = GetObjectName(w); //replace
                                Select_x.Tag = w;
                            }
                        }
                    }
                    break;
                case "Cut":
                case "ItemCut":
                case "ItemCutX":
                    if (Select_x != null)
                    {
                        // Only nodes under a TreeViewItem can be cut. Top-level nodes, whose
                        // Parent is the TreeView, get the message and stay in place.
                        TreeViewItem wp = Select_x.Parent as TreeViewItem;
                        if (wp == null)
                            MessageBox.Show("Delete the root XWindow is not allowed!");
                        else
                            wp.Items.Remove(tvTree.SelectedItem);
                    }
                    break;
                case "ItemAdd":
                case "ItemAddX":
                    break;
                case "ItemAddChild":
                case "ItemAddChildX":
                    break;
                case "ItemMoveTop":
                    if (Select_x != null)
                    {
                        // Child nodes move within their parent's Items. Top-level nodes fall
                        // through to the else branch and move within tvTree.Items.
                        Parent_x = Select_x.Parent as TreeViewItem;
                        if (Parent_x != null)
                        {
                            n = Parent_x.Items.IndexOf(Select_x);
                            // n > 0 leaves the first node in place and also rejects -1, which
                            // IndexOf returns when the node is not found.
                            if (n > 0 && n < Parent_x.Items.Count)
                            {
                                // The node is removed before it is inserted, because a WPF element
                                // cannot have two logical parents. Selection is then set on it
                                // again.
                                Parent_x.Items.RemoveAt(n);
                                Parent_x.Items.Insert(0, Select_x);
                                Select_x.IsSelected = true;
                            }
                        }
                        else
                        { // it is the root
                            n = tvTree.Items.IndexOf(Select_x);
                            if (n > 0 && n < tvTree.Items.Count)
                            {
                                tvTree.Items.RemoveAt(n);
                                tvTree.Items.Insert(0, Select_x);
                                Select_x.IsSelected = true;
                            }
                        }
                    }
                    break;
                case "ItemMoveUp":
                    if (Select_x != null)
                    {
                        Parent_x = Select_x.Parent as TreeViewItem;
                        if (Parent_x != null)
                        {
                            n = Parent_x.Items.IndexOf(Select_x);
                            // For example, with n = 2 the node is removed and inserted at index 1,
                            // swapping places with the node above it.
                            if (n > 0 && n < Parent_x.Items.Count)
                            {
                                Parent_x.Items.RemoveAt(n);
                                Parent_x.Items.Insert(n - 1, Select_x);
                                Select_x.IsSelected = true;
                            }
                        }
                        else
                        { // it is the root
                            n = tvTree.Items.IndexOf(Select_x);
                            if (n > 0 && n < tvTree.Items.Count)
                            {
                                tvTree.Items.RemoveAt(n);
                                tvTree.Items.Insert(n - 1, Select_x);
                                Select_x.IsSelected = true;
                            }
                        }
                    }
                    break;
                case "ItemMoveDown":
                    if (Select_x != null)
                    {
                        Parent_x = Select_x.Parent as TreeViewItem;
                        if (Parent_x != null)
                        {
                            n = Parent_x.Items.IndexOf(Select_x);
                            // n < Count - 1 leaves the last node where it is. For example, with 4
                            // nodes and n = 1 the node is reinserted at index 2.
                            if (n >= 0 && n < Parent_x.Items.Count - 1)
                            {
                                Parent_x.Items.RemoveAt(n);
                                Parent_x.Items.Insert(n + 1, Select_x);
                                Select_x.IsSelected = true;
                            }
                        }
                        else
                        { // it is the root
                            n = tvTree.Items.IndexOf(Select_x);
                            if (n >= 0 && n < tvTree.Items.Count - 1)
                            {
                                tvTree.Items.RemoveAt(n);
                                tvTree.Items.Insert(n + 1, Select_x);
                                Select_x.IsSelected = true;
                            }
                        }
                    }
                    break;
                case "ItemMoveBottom":
                    if (Select_x != null)
                    {
                        Parent_x = Select_x.Parent as TreeViewItem;
                        if (Parent_x != null)
                        {
                            n = Parent_x.Items.IndexOf(Select_x);
                            // After RemoveAt, Add puts the node at the end. For example, with 4
                            // nodes and n = 0 it ends up at index 3.
                            if (n >= 0 && n < Parent_x.Items.Count - 1)
                            {
                                Parent_x.Items.RemoveAt(n);
                                Parent_x.Items.Add(Select_x);
                                Select_x.IsSelected = true;
                            }
                        }
                        else
                        { // it is the root
                            n = tvTree.Items.IndexOf(Select_x);
                            if (n >= 0 && n < tvTree.Items.Count - 1)
                            {
                                tvTree.Items.RemoveAt(n);
                                tvTree.Items.Add(Select_x);
                                Select_x.IsSelected = true;
                            }
                        }
                    }
                    break;
                case "Find":
                    // This case only shows a message box; searching goes through the public Find
                    // method.
                    MessageBox.Show("Find");

                    break;

            }// end of swtich
        }



        // add control to the selected 
        public void AddChildControl(string sClass)
        {
            // Adds a node built by InitTreeViewItem as a child of the selected node and moves the
            // selection to it. Without a selection it only shows a message.
            TreeViewItem ti = null;
            if (tvTree.SelectedItem != null) ti = tvTree.SelectedItem as TreeViewItem;
            if (ti == null)
            {
                MessageBox.Show("Please select the parent object!");
                return;
            }
            
            TreeViewItem itnew = InitTreeViewItem(sClass); // new tree item
            ti.Items.Add(itnew);
            
            ti.IsSelected = false;
            itnew.IsSelected = true;
        }


        public void AddObject(string sClass)
        {
            // Adds the new node as a sibling of the selected one. When the selected node is
            // top-level, the new node goes under the first top-level node instead, and nothing is
            // added if the tree is empty.
            TreeViewItem ti = null;
            if (tvTree.SelectedItem != null) ti = tvTree.SelectedItem as TreeViewItem;
            if (ti == null)
            {
                MessageBox.Show("Please select a tree node first!");
                return;
            }
            TreeViewItem itnew = InitTreeViewItem(sClass); // new tree item
            ti.IsSelected = false;
            itnew.IsSelected = true;
            TreeViewItem piti = null;
            if (ti != null) piti = ti.Parent as TreeViewItem;
            if (piti == null)
            {// add to the tree root item
                if (tvTree.Items != null && tvTree.Items.Count > 0)
                {
                    TreeViewItem pt = tvTree.Items[0] as TreeViewItem;
                    pt.Items.Add(itnew);
                }
            }
            else
            {// another node
                piti.Items.Add(itnew);
            }
        }
        public void MakeObjectsByTree()
        {
        }
    }
}
