/*
 * Edits a list of XMDRole objects in the DataGrid dg. ShowData binds the grid to the caller's
 * ObservableCollection, so adds, removals and reorders made here change that collection directly.
 * Button_Click carries out the toolbar and menu commands on the selected row. aXMDRoleCopy carries
 * a copied role from a Copy command to later Paste commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GaldeLin.CoreVM;
using System.Collections.ObjectModel;


namespace GaldeLin
{/// <summary>
 /// UCMDRoleX.xaml 의 상호작용 논리
 /// </summary>
    public partial class UCMDRoleX : UserControl
    {
        /// <summary>
        /// Shared with the caller through ShowData. Add creates a new collection when it is null.
        /// </summary>
        public ObservableCollection<CoreVM.XMDRole> aXMDRoleList;
        public CoreVM.XMDRole aXMDRole;
        /// <summary>
        /// Filled by Copy. Each paste makes a fresh copy of it, so the same role can be pasted many
        /// times.
        /// </summary>
        public CoreVM.XMDRole aXMDRoleCopy = null;
        public UCMDRoleX()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void ShowData(ObservableCollection<CoreVM.XMDRole> aList)
        {
            aXMDRoleList = aList;

            dg.ItemsSource = aXMDRoleList;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Menu items are matched by their Header text and buttons by their Name, so those
            // labels must equal the case strings. Any other sender returns early.
            MenuItem mx = sender as MenuItem;
            String name = "";
            if (mx != null) name = mx.Header.ToString();
            else
            {
                Button bx = sender as Button;
                if (bx == null) return;
                name = bx.Name;
            }

            CoreVM.XMDRole aItem = null;
            int n = -1;
            if (dg.SelectedItem != null) aItem = dg.SelectedItem as CoreVM.XMDRole;

            switch (name)
            {
                case "Clear":
                    dg.ItemsSource = null;
                    break;
                case "Add":
                    // ItemsSource is detached while the list changes and set again afterwards,
                    // which makes the grid reload the whole list.
                    dg.ItemsSource = null;
                    if (aItem != null && aXMDRoleList != null)
                    {
                        n = aXMDRoleList.IndexOf(aItem);  // by index
                    }
                    else n = -1;
                    if (aXMDRoleList == null) aXMDRoleList = new ObservableCollection<CoreVM.XMDRole>();
                    // A new empty role is inserted before the selected row. For example, with the
                    // third row selected n = 2, and the new role takes index 2. With no selection
                    // the new role is appended.
                    if (n >= 0 && n < aXMDRoleList.Count)
                        aXMDRoleList.Insert(n, new XMDRole());
                    else
                        aXMDRoleList.Add(new XMDRole());

                    dg.ItemsSource = aXMDRoleList;
                    break;
                case "Copy":
                    if (aItem != null)
                    {
                        aXMDRoleCopy = CoreVM.XMDRole.Copy(aItem, true, true);
                    }
                    break;
                case "Paste":
                    // Nothing is pasted until something has been copied.
                    if (aXMDRoleCopy == null) break;
                    if (aItem != null && aXMDRoleList != null)
                    {
                        if (MessageBox.Show("Are you sure of replacing the selected Item?",
                                "WARNING", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            dg.ItemsSource = null;
                            n = aXMDRoleList.IndexOf(aItem);  // by index
                            // Replacing the element at n keeps the role's position in the list.
                            // The replacement is a fresh copy, not aXMDRoleCopy itself.
                            if (n >= 0 && n < aXMDRoleList.Count)
                                aXMDRoleList[n] = CoreVM.XMDRole.Copy(aXMDRoleCopy, true, true);
                            dg.ItemsSource = aXMDRoleList;
                        }
                    }
                    else
                    {// add item when aItem == null
                        // With no row selected, the copy is appended, passing false as the first
                        // Copy argument instead of true.
                        dg.ItemsSource = null;
                        if (aXMDRoleCopy != null) aXMDRoleList.Add(CoreVM.XMDRole.Copy(aXMDRoleCopy, false, true));
                        dg.ItemsSource = aXMDRoleList;
                    }
                    break;
                case "Cut":
                    if (aItem != null && aXMDRoleList != null)
                    {
                        if (MessageBox.Show("are you sure of delete the selected item? ",
                            "WARNING", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // Remove acts on the bound collection, so the grid updates without
                            // rebinding.
                            aXMDRoleList.Remove(aItem);
                        }
                    }
                    break;
                case "MoveTop":
                    if (aItem != null && aXMDRoleList != null)
                    {// move to the top
                        // The move commands reselect the moved role. For example, MoveUp with n =
                        // 3 reinserts it at index 2, and MoveTop reinserts it at 0; a row that is
                        // already first is left as it is.
                        n = aXMDRoleList.IndexOf(aItem);
                        if (n > 0 && n < aXMDRoleList.Count)
                        {
                            aXMDRoleList.RemoveAt(n);
                            aXMDRoleList.Insert(0, aItem);
                            dg.SelectedItem = aItem;
                        }
                    }
                    break;
                case "MoveUp":
                    if (aItem != null && aXMDRoleList != null)
                    {// move one up
                        n = aXMDRoleList.IndexOf(aItem);
                        if (n > 0 && n < aXMDRoleList.Count)
                        {
                            aXMDRoleList.RemoveAt(n);
                            aXMDRoleList.Insert(n - 1, aItem);
                            dg.SelectedItem = aItem;
                        }
                    }
                    break;
                case "MoveDown":
                    if (aItem != null && aXMDRoleList != null)
                    {// move one down
                        n = aXMDRoleList.IndexOf(aItem);
                        // n < Count - 1 excludes the last row, which has nowhere lower to go.
                        if (n >= 0 && n < aXMDRoleList.Count - 1)
                        {
                            aXMDRoleList.RemoveAt(n);
                            aXMDRoleList.Insert(n + 1, aItem);
                            dg.SelectedItem = aItem;
                        }
                    }
                    break;
                case "MoveBottom":
                    if (aItem != null && aXMDRoleList
                        != null)
                    {// move to the bottom
                        n = aXMDRoleList.IndexOf(aItem);
                        if (n >= 0 && n < aXMDRoleList.Count - 1)
                        {
                            aXMDRoleList.RemoveAt(n);
                            aXMDRoleList.Add(aItem);
                            dg.SelectedItem = aItem;
                        }
                    }
                    break;
                case "Edit":
                    // Opens the role editor as a modal dialog on the selected role, passing null
                    // when no row is selected.
                    WMDRole dw = new WMDRole(dg.SelectedItem as XMDRole);
                    dw.ShowDialog();
                    break;
            }
        }

        private void dg_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
