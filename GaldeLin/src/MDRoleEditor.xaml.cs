/*
 * Runs an editor window for roles and their users: a tree control lists the roles from
 * MDUserRoleMgr, and a role panel and a user panel show whichever item is passed to ShowData.
 * Window_Loaded gives all three controls the same ShowData callback, then initialises the role
 * manager and calls LoadData. LoadData takes the manager's shared role list, reloads users and
 * builds the tree. ShowData leaves at most one panel visible and either rebuilds or patches the
 * tree, depending on the option code it gets. On closing, the window may save through the visible
 * panel's own SaveData and edit calls, then clears its entry in MainWindow.tp.
 */
#region Using Directives

using GaldeLin.CoreBT;
using GaldeLin.CoreVM;
using GaldeLin.UILibraryWPF;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

#endregion Using Directives

namespace GaldeLin
{
    /// <summary>
    /// MDRoleEditor.xaml 的交互逻辑
    /// </summary>
    public partial class MDRoleEditor : Window
    {
        /// <summary>
        /// Set by the two-argument constructor and used here only to tag the window title.
        /// </summary>
        public int iSourceIDX = 0;

        public bool fChanged = false;

        public XMDRole aXMDRoleOld = null;

        /// <summary>
        /// Starts as a blank role, so LoadData can read its Name even when no role was passed in.
        /// </summary>
        public XMDRole aXMDRole = new XMDRole();

        /// <summary>
        /// Null until LoadData makes it the same collection instance as MDUserRoleMgr.aXMDRoleList;
        /// ShowMDRoleEditor hands it to the tree.
        /// </summary>
        public ObservableCollection<XMDRole> aXMDRoleList = null;

        public List<object> aSelList = new List<object>();

        public MDRoleEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resolves aPtr by exact runtime type: an XMDRole is used as is, a boxed int is looked up
        /// with MDUserRoleMgr.FindMDRole, and any other type keeps the blank role from the field
        /// initialiser. With iSource 3 the title gains the suffix ":3".
        /// </summary>
        public MDRoleEditor(int iSource, Object aPtr)
        {
            InitializeComponent();
            iSourceIDX = iSource;
            if (aPtr != null)
            {
                if (aPtr.GetType() == typeof(XMDRole))
                    aXMDRole = aPtr as XMDRole;
                else if (aPtr.GetType() == typeof(Int32))
                    aXMDRole = MDUserRoleMgr.FindMDRole((Int32)aPtr);
            }
            else
                aXMDRole = new XMDRole();
            Title = Title + ":" + iSource.ToString();
        }

        /// <summary>
        /// Uses the same type dispatch as the constructor, but also rebinds DataContext and
        /// rebuilds the tree at once, so it relies on LoadData having already set aXMDRoleList.
        /// </summary>
        public void SetObject(Object aPtr)
        {
            if (aPtr != null)
            {
                if (aPtr.GetType() == typeof(XMDRole))
                    aXMDRole = aPtr as XMDRole;
                else if (aPtr.GetType() == typeof(Int32))
                    aXMDRole = MDUserRoleMgr.FindMDRole((Int32)aPtr);
            }
            else
                aXMDRole = new XMDRole();

            DataContext = aXMDRole;
            ShowMDRoleEditor();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // One shared callback lets any of the three controls switch the visible panel and
            // refresh the tree through ShowData.
            ucXTree.pShowCB = new WHelper.CBHandler2((o1, o2) => ShowData(o1, o2));
            ucMDRole.pShowCB = new WHelper.CBHandler2((o1, o2) => ShowData(o1, o2));
            ucMDUser.pShowCB = new WHelper.CBHandler2((o1, o2) => ShowData(o1, o2));

            // Init runs before LoadData because LoadData reads MDUserRoleMgr.aXMDRoleList.
            MDUserRoleMgr.Init();
            LoadData();
        }

        public void LoadData()
        {
            this.Cursor = Cursors.Wait;

            aXMDRoleList = MDUserRoleMgr.aXMDRoleList;
            // Each role's users as they are now, not as they were at login.
            BPXMDRoleMgr.LoadUsers();
            // A role with no name, such as the blank one from the constructor or SetObject(null),
            // is shown as "Unknown" with IDX -1.
            if (String.IsNullOrEmpty(aXMDRole.Name))
            {
                aXMDRole.Name = "Unknown";
                aXMDRole.IDX = -1;
            }

            DataContext = aXMDRole;
            ShowMDRoleEditor();

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Hides both panels, then shows the one matching o's exact type; any other type leaves
        /// both hidden. o must be non-null because GetType is called on it.
        /// </summary>
        public void SetUCVisible(Object o)
        {
            ucMDRole.Visibility = Visibility.Hidden;
            ucMDUser.Visibility = Visibility.Hidden;

            if (o.GetType() == typeof(XMDRole)) ucMDRole.Visibility = Visibility.Visible;
            if (o.GetType() == typeof(XMDUser)) ucMDUser.Visibility = Visibility.Visible;
        }

        public void ShowData(Object o1, Object o2)
        {
            SetUCVisible(o1);
            // o2 must be a boxed Int32, or this unboxing cast throws InvalidCastException.
            Int32 iOpt = (Int32)o2;
            // An added or updated role or user (a shown one saved as new too, whose stored original
            // the list keeps; a user moved to another role; a New record saved with Update) is
            // shown by rebuilding the tree from each role's current users.
            if (iOpt == 0 || iOpt == 1) { BPXMDRoleMgr.LoadUsers(); ucXTree.MakeTree(); }
            else ucXTree.UpdateTree(o1, iOpt);
            if (o1.GetType() == typeof(XMDRole)) ucMDRole.ShowData(o1 as XMDRole);
            if (o1.GetType() == typeof(XMDUser)) ucMDUser.ShowData(o1 as XMDUser);      
        }

        private XMDRole SaveData(XMDRole aXMDRole)
        {
            return aXMDRole;
        }

        public void ShowMDRoleEditor()
        {
            ucXTree.aXMDRoleList = aXMDRoleList;
            ucXTree.MakeTree();
        }

        /// <summary>
        /// Refreshes only the selected node's caption from the object in its Tag; nothing happens
        /// when no node is selected or the selection is not a TreeViewItem.
        /// </summary>
        public void UpdateTreeNode(Object o)
        {
            if (ucXTree.tvTree.SelectedItem != null)
            {
                TreeViewItem tvSelected = ucXTree.tvTree.SelectedItem as TreeViewItem;
                if (tvSelected != null)
                {
                    tvSelected.Header = UCMDRoleTree.GetObjectName(tvSelected.Tag);
                }
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (fChanged)
            {
                MessageBoxResult selectedOption = MessageBox.Show("Data changed, do you want to save the MDRole before close: " + aXMDRole.Name + "?", "Confirmation", MessageBoxButton.YesNoCancel);
                // Yes first saves the shown role or user as its Update does; a form that fails its
                // check keeps the window open, as Cancel does. No closes without saving.
                if (selectedOption == MessageBoxResult.Yes && ucMDRole.Visibility == Visibility.Visible)
                {
                    if (ucMDRole.SaveData()) ucMDRole.EditXMDRole(ucMDRole.aXMDRole);
                    else selectedOption = MessageBoxResult.Cancel;
                }
                if (selectedOption == MessageBoxResult.Yes && ucMDUser.Visibility == Visibility.Visible)
                {
                    if (ucMDUser.SaveData()) ucMDUser.EditXMDUser(ucMDUser.aXMDUser);
                    else selectedOption = MessageBoxResult.Cancel;
                }
                if (selectedOption == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // This line is reached only when the close goes ahead, so the main window's reference
            // is cleared only for a window that really closes.
            MainWindow.tp.wMDRoleEditor = null;
        }

        /// <summary>
        /// Dispatches on the clicked button's Name; any name other than the three listed is
        /// ignored.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null) return;
            string s = btn.Name;
            switch (s)
            {
                case "btnReload":
                    LoadData();
                    break;

                case "btnFind":
                    {
                        String sKey = tbFind.Text;
                        ucXTree.Find(sKey);
                    }
                    break;

                case "btnExit":
                    this.Close();
                    break;
            }
        }

        /// <summary>
        /// Runs the same search as btnFind on every key press, whatever the key.
        /// </summary>
        private void tbFind_KeyDown(object sender, KeyEventArgs e)
        {
            String sKey = tbFind.Text;
            ucXTree.Find(sKey);
        }
    }
}
