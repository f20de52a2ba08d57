/*
 * Shows one booking day in a grid and hands user actions to callbacks set by the host. ShowData
 * colours each slot by availability and binds the slot list. Selection, double-click and the
 * context menu pass the stored day back through pShowCB, pEditCB or pCancelCB. The day buttons use
 * pNaviCB when it is set, and otherwise just shift the header date by one day.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Security.Cryptography;
using System.Xml.Serialization;

using GaldeLin.CoreVM;
using GaldeLin.CoreBT;

namespace GaldeLin
{
    public partial class UCDay : UserControl
    {
        #region delegates
        public WHelper.CBHandler2 pNaviCB = null;
        public WHelper.CBHandler2 pShowCB = null;
        public WHelper.CBHandler2 pEditCB = null;
        public WHelper.CBHandler2 pCancelCB = null;
        #endregion

        #region data
        /// <summary>
        /// This is the day last passed to ShowData, and every callback gets this object rather than
        /// the selected slot.
        /// </summary>
        public XBookingDay aXBookingDay = null;
        public bool fNaviShow = true;
        #endregion

        #region constructor

        public UCDay()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void ShowData(XBookingDay aDay, bool _naviShow)
        {
            // Hidden rather than Collapsed keeps the navigation bar's space, so the grid does not
            // shift when navigation is off.
            fNaviShow = _naviShow;
            if (fNaviShow)
                gNavi.Visibility = Visibility.Visible;
            else
                gNavi.Visibility = Visibility.Hidden;
            aXBookingDay = aDay;
            // Detaching first leaves the grid empty for a null day instead of showing the previous
            // slots, though the header text is then left unchanged.
            dgDay.ItemsSource = null;
            if (aXBookingDay != null)
            {
                tbXDate.Text = aDay.XDate.ToString("MM/dd/yyyy") + " " + aXBookingDay.XDate.DayOfWeek.ToString();
                foreach (XBookingTSlot r in aXBookingDay.aXBookingList)
                {
                    // Every slot gets its colour before binding: an available slot is LightGreen
                    // and a taken one Yellow.
                    if (r.IsAvailable)
                        r.ColorSet = "LightGreen";
                    else
                        r.ColorSet = "Yellow";
                }
                dgDay.ItemsSource = aXBookingDay.aXBookingList;
            }
        }

        #endregion

        #region event handlers

        #region buttons
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button aBtn = sender as Button;
            if (aBtn == null)
                return;
            string sName = aBtn.Name;
            switch (sName)
            {
                case "btnPreviousDay":
                    // With a host callback, -7 is passed with no day and the header text is left
                    // alone.
                    if (pNaviCB != null)
                        pNaviCB(-7, null);
                    else
                    {
                        DateTime dt = DateTime.Today;
                        // Without a callback, the header text is parsed back, with today as the
                        // base if no date comes out. One day is subtracted and the text is
                        // rewritten as month/day/year plus weekday.
                        DateTime? dtX = WHelper.GetDateTime(tbXDate.Text);
                        if (dtX != null)
                            dt = dtX.Value;
                        dt = dt.AddDays(-1);
                        tbXDate.Text = dt.ToString("MM/dd/yyyy") + " " + dt.DayOfWeek.ToString();
                    }
                    break;
                case "btnNextDay":
                    if (pNaviCB != null)
                        pNaviCB(+7, null);
                    else
                    {
                        DateTime dt = DateTime.Today;
                        DateTime? dtX = WHelper.GetDateTime(tbXDate.Text);
                        if (dtX != null)
                            dt = dtX.Value;
                        dt = dt.AddDays(1);
                        tbXDate.Text = dt.ToString("MM/dd/yyyy") + " " + dt.DayOfWeek.ToString();
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region DataGrids
        private void dgDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (pShowCB != null)
                pShowCB(this, aXBookingDay);
        }

        public void ClearDGSelect()
        {
            // Clearing both the item and the index leaves no row selected. If a row was selected,
            // this raises SelectionChanged and so pShowCB.
            dgDay.SelectedItem = null;
            dgDay.SelectedIndex = -1;
        }
        #endregion

        private void dgDay_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (pEditCB != null)
                pEditCB(this, aXBookingDay);
        }

        private void Menu_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            // The sender is matched against the two named items, and any other menu item does
            // nothing.
            if (mi == mnuEdit)
            {
                if (pEditCB != null)
                    pEditCB(this, aXBookingDay);
            }
            else if (mi == mnuCancel)
            {
                if (pCancelCB != null)
                    pCancelCB(this, aXBookingDay);
            }
        }

        #endregion


    }
}
