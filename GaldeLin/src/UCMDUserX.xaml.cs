/*
 * Shows a list of XMDUser objects in a grid and edits that list in place. One click handler serves
 * both menu items, matched by their Header, and buttons, matched by their Name. It acts on the
 * grid's selected row: it inserts, copies, pastes, removes and reorders rows, or opens the row in
 * a WMDUser dialog. aXMDUserCopy works as an internal clipboard between Copy and Paste. ShowData
 * must be called to bind the list, or Add creates one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GaldeLin.CoreVM;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for UCMDUserX.xaml
    /// </summary>
    public partial class UCMDUserX : UserControl
    {
        /// <summary>
        /// The collection bound to the grid. It is null until ShowData or the first Add.
        /// </summary>
        public ObservableCollection<XMDUser> aXMDUserList;
        public XMDUser aXMDUser;
        /// <summary>
        /// Clipboard filled by Copy and read by Paste. It is not cleared, so one copy can be pasted
        /// many times.
        /// </summary>
        public XMDUser aXMDUserCopy = null;
        public UCMDUserX()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        public void ShowData(ObservableCollection<XMDUser> aList)
        {
            aXMDUserList = aList;
            dg.ItemsSource = aXMDUserList;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MenuItem aMenuItem = sender as MenuItem;
            string aButtonName = "";

            // Menu headers must read exactly as the case labels below, because Header text is
            // compared, not Name.
            if (aMenuItem != null) aButtonName = aMenuItem.Header.ToString();
            else
            {
                Button aButton = sender as Button; 
                if (aButton == null) return;
                aButtonName = aButton.Name;
            }

            XMDUser aItem = null;
            int aIndex = -1;
            // aItem stays null when no row is selected, and every selection-based action below
            // then does nothing or appends instead.
            if (dg.SelectedItem != null) aItem = dg.SelectedItem as XMDUser;

            switch (aButtonName)
            {
                case "Clear":
                    // Only the grid is unbound; aXMDUserList keeps its items, and the next Add or
                    // Paste rebinds them.
                    dg.ItemsSource = null;
                    break;
                case "Add":
                    // The grid is unbound and rebound because Add may create a new collection the
                    // grid must pick up.
                    dg.ItemsSource = null;
                    {
                        if (aItem != null && aXMDUserList != null) //insert
                        {
                            aIndex = aXMDUserList.IndexOf(aItem);
                        }
                        else aIndex = -1;

                        if (aXMDUserList == null) aXMDUserList = new ObservableCollection<XMDUser>();
                        // With the row at index 2 selected, a new user goes in at 2 and the
                        // selected one moves to 3. With no selection the new user is appended.
                        if (aIndex >= 0 && aIndex < aXMDUserList.Count) aXMDUserList.Insert(aIndex, new XMDUser()); //insert before the selected item
                        else aXMDUserList.Add(new XMDUser());

                        dg.ItemsSource = aXMDUserList;
                    }
                    break;
                case "Copy":
                    // Copy with no selected row keeps whatever the clipboard held before.
                    if (aItem != null)
                    {
                        aXMDUserCopy = XMDUser.Copy(aItem, true, true); 
                    }
                    break;
                case "Paste":
                    // Nothing is pasted until something has been copied.
                    if (aXMDUserCopy == null) break;
                    // With a selected row, the clipboard replaces that row after confirmation.
                    // Without one, it is appended at the end.
                    if (aItem != null && aXMDUserList != null) //replace
                    {
                        {
                            if (MessageBox.Show("Are you sure of replacing the selected Item?", "WARNING", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            {
                                dg.ItemsSource = null;

                                aIndex = aXMDUserList.IndexOf(aItem);
                                if (aIndex >= 0 && aIndex < aXMDUserList.Count) aXMDUserList[aIndex] = XMDUser.Copy(aXMDUserCopy, true, true); //replace the selected item

                                dg.ItemsSource = aXMDUserList;
                            }
                        }
                    }
                    else
                    {
                        dg.ItemsSource = null;

                        if (aXMDUserCopy != null) aXMDUserList.Add(XMDUser.Copy(aXMDUserCopy, false, true));
                        
                        dg.ItemsSource = aXMDUserList;
                    }
                    break;
                case "Cut":
                    if (aItem != null && aXMDUserList != null) //delete
                    {
                        if (MessageBox.Show("are you sure of delete the selected item? ", "WARNING", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // The row is removed after confirmation. Unlike Copy, this does not
                            // fill aXMDUserCopy.
                            aXMDUserList.Remove(aItem); //delete the selected item
                        }
                    }
                    break;
                case "MoveTop":
                    if (aItem != null && aXMDUserList != null)
                    {
                        aIndex = aXMDUserList.IndexOf(aItem);
                        // Index 0 is excluded, so the top row does not move.
                        if (aIndex > 0 && aIndex < aXMDUserList.Count)
                        {
                            aXMDUserList.RemoveAt(aIndex); aXMDUserList.Insert(0, aItem);
                            // The moved row is selected again so it stays highlighted after being
                            // removed and reinserted.
                            dg.SelectedItem = aItem;
                        }
                    }
                    break;
                case "MoveUp":
                    if (aItem != null && aXMDUserList != null)
                    {
                        aIndex = aXMDUserList.IndexOf(aItem);
                        if (aIndex > 0 && aIndex < aXMDUserList.Count)
                        {
                            // For example, the row at index 3 is removed and reinserted at 2,
                            // swapping places with the row above.
                            aXMDUserList.RemoveAt(aIndex); aXMDUserList.Insert(aIndex - 1, aItem);
                            dg.SelectedItem = aItem;
                        }
                    }
                    break;
                case "MoveDown":
                    if (aItem != null && aXMDUserList != null)
                    {
                        aIndex = aXMDUserList.IndexOf(aItem);
                        // The last index is excluded. With 5 rows, index 4 stays put, while index
                        // 1 is removed and reinserted at 2, one place lower.
                        if (aIndex >= 0 && aIndex < (aXMDUserList.Count - 1))
                        {
                            aXMDUserList.RemoveAt(aIndex); aXMDUserList.Insert(aIndex + 1, aItem);
                            dg.SelectedItem = aItem;
                        }
                    }
                    break;
                case "MoveBottom":
                    if (aItem != null && aXMDUserList != null)
                    {
                        aIndex = aXMDUserList.IndexOf(aItem);
                        if (aIndex >= 0 && aIndex < (aXMDUserList.Count - 1))
                        {
                            // After removal the row is appended, which places it last.
                            aXMDUserList.RemoveAt(aIndex); aXMDUserList.Add(aItem);
                            dg.SelectedItem = aItem;
                        }
                    }
                    break;
                case "Edit":
                    {
                        // The dialog receives the grid's own object, so edits saved in it change
                        // that row. With no selection, a blank form opens.
                        WMDUser aWindow = new WMDUser(dg.SelectedItem as XMDUser);
                        aWindow.ShowDialog();
                    }
                    break;
            }
        }

        private void dg_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }

    }

}
