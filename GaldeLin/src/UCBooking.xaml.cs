/*
 * Runs a booking screen for one provider: a single-day column and seven consecutive day columns of
 * time slots, treated as 15 minutes each, all filled from the provider's booking set. Each column
 * reports selection, edit and cancel through callbacks wired when the control loads. These
 * callbacks record the clicked day and its selected slots in shared fields and clear every other
 * column's selection. Booking, editing and cancelling then act on that recorded day and selection
 * through a dialog or a confirmation box, save the whole booking set and redraw the columns. A
 * provider has to be picked before a patient or any booking.
 */
using GaldeLin.CoreBT;
using GaldeLin.CoreVM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for UCBooking.xaml
    /// </summary>
    public partial class UCBooking : UserControl
    {
        public string ServiceError = "";
        public WHelper.CBHandler2 pShowCB = null;

        /// <summary>
        /// The provider's whole booking set, rebuilt each time a provider is picked; while it is
        /// null the columns are emptied and patient selection is refused.
        /// </summary>
        public XMDBooking aXMDBooking = null;
        /// <summary>
        /// Patient picked with the patient button; a new booking is refused while this is null.
        /// </summary>
        public XMDPatientNew aXMDPatientNew = null;
        public XMDDoctor aXMDDoctor = null;
        /// <summary>
        /// Locations of the current provider only, taken from the master list by the provider's
        /// location keys; bound to the location box.
        /// </summary>
        public ObservableCollection<XLocation> aXLocationList = null;

        /// <summary>
        /// Holds the SelectedItems collection of the column last clicked, not a snapshot, so the
        /// Clear and Add calls in EditByDlgX work on that column's selection.
        /// </summary>
        public IList aSelectedTSlots = null;
        /// <summary>
        /// Day behind the column last clicked; cancel and both edit paths read and change its slot
        /// list.
        /// </summary>
        public XBookingDay aXBookingDayWorking = null;
        /// <summary>
        /// Day of the single-day column; the next seven fields hold the seven week columns in
        /// order, and all eight are set only by ShowData and ShowDataX, not by paging.
        /// </summary>
        public XBookingDay aXBookingDay0 = null;
        public XBookingDay aXBookingDay1 = null;
        public XBookingDay aXBookingDay2 = null;
        public XBookingDay aXBookingDay3 = null;
        public XBookingDay aXBookingDay4 = null;
        public XBookingDay aXBookingDay5 = null;
        public XBookingDay aXBookingDay6 = null;
        public XBookingDay aXBookingDay7 = null;
        public XBookingDay aXBookingDayCopy = null;

        public UCBooking()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // One instance of each callback is shared by all eight columns, so the handlers tell
            // the columns apart by the sender passed as the first argument.
            WHelper.CBHandler2 pShowCB0 = new WHelper.CBHandler2((o1, o2) => ShowXBookingDay(o1, o2));
            WHelper.CBHandler2 pEditCB0 = new WHelper.CBHandler2((o1, o2) => EditXBookingDay(o1, o2));
            WHelper.CBHandler2 pCancelCB0 = new WHelper.CBHandler2((o1, o2) => CancelXBookingDay(o1, o2));

            ucDay.pShowCB = pShowCB0;
            ucDay1.pShowCB = pShowCB0;
            ucDay2.pShowCB = pShowCB0;
            ucDay3.pShowCB = pShowCB0;
            ucDay4.pShowCB = pShowCB0;
            ucDay5.pShowCB = pShowCB0;
            ucDay6.pShowCB = pShowCB0;
            ucDay7.pShowCB = pShowCB0;

            ucDay.pEditCB = pEditCB0;
            ucDay1.pEditCB = pEditCB0;
            ucDay2.pEditCB = pEditCB0;
            ucDay3.pEditCB = pEditCB0;
            ucDay4.pEditCB = pEditCB0;
            ucDay5.pEditCB = pEditCB0;
            ucDay6.pEditCB = pEditCB0;
            ucDay7.pEditCB = pEditCB0;

            ucDay.pCancelCB = pCancelCB0;
            ucDay1.pCancelCB = pCancelCB0;
            ucDay2.pCancelCB = pCancelCB0;
            ucDay3.pCancelCB = pCancelCB0;
            ucDay4.pCancelCB = pCancelCB0;
            ucDay5.pCancelCB = pCancelCB0;
            ucDay6.pCancelCB = pCancelCB0;
            ucDay7.pCancelCB = pCancelCB0;

            // Runs last so the columns already hold their callbacks when they are first filled.
            ShowData();
        }
        public void ShowXBookingDay(Object o1, Object o2)
        {
            UCDay aUCDay = o1 as UCDay;
            // A column emptied by the clearing below raises this too; it must not clear the
            // column just clicked.
            if (aUCDay.dgDay.SelectedItems.Count == 0) return;
            // The day comes with the callback rather than from the column fields, so it stays
            // right after paging has moved the column to another date.
            aXBookingDayWorking = o2 as XBookingDay;
            aSelectedTSlots = aUCDay.dgDay.SelectedItems;


            // Leaves at most one column with a selection, so the recorded day and slots always
            // belong together.
            if (aUCDay != ucDay) ucDay.ClearDGSelect();
            if (aUCDay != ucDay1) ucDay1.ClearDGSelect();
            if (aUCDay != ucDay2) ucDay2.ClearDGSelect();
            if (aUCDay != ucDay3) ucDay3.ClearDGSelect();
            if (aUCDay != ucDay4) ucDay4.ClearDGSelect();
            if (aUCDay != ucDay5) ucDay5.ClearDGSelect();
            if (aUCDay != ucDay6) ucDay6.ClearDGSelect();
            if (aUCDay != ucDay7) ucDay7.ClearDGSelect();
        }
        /// <summary>
        /// Chooses between editing and booking from the selection alone: with 3 slots selected of
        /// which 2 are free, 2 &lt; 3 means an existing appointment is hit and it is edited; with
        /// all 3 free a new booking is started.
        /// </summary>
        public void EditXBookingDay(Object o1, Object o2)
        {
            UCDay aUCDay = o1 as UCDay;
            aXBookingDayWorking = o2 as XBookingDay;
            aSelectedTSlots = aUCDay.dgDay.SelectedItems;

            if (aUCDay != ucDay) ucDay.ClearDGSelect();
            if (aUCDay != ucDay1) ucDay1.ClearDGSelect();
            if (aUCDay != ucDay2) ucDay2.ClearDGSelect();
            if (aUCDay != ucDay3) ucDay3.ClearDGSelect();
            if (aUCDay != ucDay4) ucDay4.ClearDGSelect();
            if (aUCDay != ucDay5) ucDay5.ClearDGSelect();
            if (aUCDay != ucDay6) ucDay6.ClearDGSelect();
            if (aUCDay != ucDay7) ucDay7.ClearDGSelect();

            // With nothing selected both counts are 0, so the new-booking path runs and reports
            // the missing selection.
            int iAvailable = XBookingTSlot.CountAvailable(aSelectedTSlots);

            if (iAvailable < aSelectedTSlots.Count)
            {
                EditByDlgX(true);
            }
            else
            {
                EditByDlgX(false);
            }
        }
        /// <summary>
        /// Takes the same count test as editing, so a cancel goes ahead only when at least one
        /// selected slot is booked.
        /// </summary>
        public void CancelXBookingDay(Object o1, Object o2)
        {
            UCDay aUCDay = o1 as UCDay;
            aXBookingDayWorking = o2 as XBookingDay;
            aSelectedTSlots = aUCDay.dgDay.SelectedItems;

            if (aUCDay != ucDay) ucDay.ClearDGSelect();
            if (aUCDay != ucDay1) ucDay1.ClearDGSelect();
            if (aUCDay != ucDay2) ucDay2.ClearDGSelect();
            if (aUCDay != ucDay3) ucDay3.ClearDGSelect();
            if (aUCDay != ucDay4) ucDay4.ClearDGSelect();
            if (aUCDay != ucDay5) ucDay5.ClearDGSelect();
            if (aUCDay != ucDay6) ucDay6.ClearDGSelect();
            if (aUCDay != ucDay7) ucDay7.ClearDGSelect();

            int iAvailable = XBookingTSlot.CountAvailable(aSelectedTSlots);

            if (iAvailable < aSelectedTSlots.Count)
            {
                CancelAppointment();
            }
            else
            {
                MessageBox.Show("No existing appointment to cancel!", "WARNING");
            }
        }
        public void ShowData()
        {
            // Rebinding here resets the location choice to the first of the provider's locations,
            // if any.
            cbXLocation.ItemsSource = aXLocationList;
            if (aXLocationList != null && aXLocationList.Count > 0) cbXLocation.SelectedIndex = 0;

            if (aXMDBooking == null)
            {
                ucDay.dgDay.ItemsSource = null;
                ucDay1.dgDay.ItemsSource = null;
                ucDay2.dgDay.ItemsSource = null;
                ucDay3.dgDay.ItemsSource = null;
                ucDay4.dgDay.ItemsSource = null;
                ucDay5.dgDay.ItemsSource = null;
                ucDay6.dgDay.ItemsSource = null;
                ucDay7.dgDay.ItemsSource = null;

            }
            else
            {
                DateTime dt = DateTime.Today;
                // The single-day column opens on today and shows only a stored day, which may be
                // null; the week columns built below come from MakeProviderDay.
                aXBookingDay0 = XBookingDay.FindByDay(aXMDBooking.aXBookingDays, dt);
                ucDay.ShowData(aXBookingDay0, true);

                DateTime currentDateTime = DateTime.Today;
                {
                    // Walks forward from Sunday of the current week and stops at the first day
                    // that has booking data. On a Wednesday it tries Sunday, Monday, Tuesday and
                    // Wednesday in that order. If none has data, dt ends at today. The seven week
                    // columns then show dt through dt + 6.
                    for (int i = (int)currentDateTime.DayOfWeek; i >= 0; i--)
                    {
                        dt = currentDateTime.AddDays(-i);
                        aXBookingDay1 = XBookingDay.FindByDay(aXMDBooking.aXBookingDays, dt);
                        if (aXBookingDay1 != null)
                        {
                            break;
                        }
                    }
                }
                // The first week column shows whatever the search found, null included, while
                // columns two to seven always get a day from MakeProviderDay.
                ucDay1.ShowData(aXBookingDay1, false);
                aXBookingDay2 = BPXMDBookingMgr.MakeProviderDay(aXMDBooking, dt.AddDays(1));
                ucDay2.ShowData(aXBookingDay2, false);
                aXBookingDay3 = BPXMDBookingMgr.MakeProviderDay(aXMDBooking, dt.AddDays(2));
                ucDay3.ShowData(aXBookingDay3, false);
                aXBookingDay4 = BPXMDBookingMgr.MakeProviderDay(aXMDBooking, dt.AddDays(3));
                ucDay4.ShowData(aXBookingDay4, false);
                aXBookingDay5 = BPXMDBookingMgr.MakeProviderDay(aXMDBooking, dt.AddDays(4));
                ucDay5.ShowData(aXBookingDay5, false);
                aXBookingDay6 = BPXMDBookingMgr.MakeProviderDay(aXMDBooking, dt.AddDays(5));
                ucDay6.ShowData(aXBookingDay6, false);
                aXBookingDay7 = BPXMDBookingMgr.MakeProviderDay(aXMDBooking, dt.AddDays(6));
                // Only the single-day column and the last week column are given true here, the
                // same two that receive navigation callbacks.
                ucDay7.ShowData(aXBookingDay7, true);
                // The last week column gets the week's navigation callback, so week paging is
                // driven from that column; the single-day column pages its own day.
                ucDay7.pNaviCB = new WHelper.CBHandler2((o1, o2) => NaviWeekDay(o1, o2));
                ucDay.pNaviCB = new WHelper.CBHandler2((o1, o2) => NaviDay(o1, o2));
            }
        }
        /// <summary>
        /// Redraws after a change without resetting the location box. The single-day column keeps
        /// the date in its own text box instead of returning to today.
        /// </summary>
        public void ShowDataX()
        {
            if (aXMDBooking == null)
            {
                ucDay.dgDay.ItemsSource = null;
                ucDay1.dgDay.ItemsSource = null;
                ucDay2.dgDay.ItemsSource = null;
                ucDay3.dgDay.ItemsSource = null;
                ucDay4.dgDay.ItemsSource = null;
                ucDay5.dgDay.ItemsSource = null;
                ucDay6.dgDay.ItemsSource = null;
                ucDay7.dgDay.ItemsSource = null;

            }
            else
            {
                DateTime dt = WHelper.GetDateTimeX(ucDay.tbXDate.Text);
                aXBookingDay0 = XBookingDay.FindByDay(aXMDBooking.aXBookingDays, dt);
                ucDay.ShowData(aXBookingDay0, true);

                DateTime currentDateTime = DateTime.Today;
                {
                    // The week columns are rebuilt from the current week as in ShowData.
                    for (int i = (int)currentDateTime.DayOfWeek; i >= 0; i--)
                    {
                        dt = currentDateTime.AddDays(-i);
                        aXBookingDay1 = XBookingDay.FindByDay(aXMDBooking.aXBookingDays, dt);
                        if (aXBookingDay1 != null)
                        {
                            break;
                        }
                    }
                }
                ucDay1.ShowData(aXBookingDay1, false);
                aXBookingDay2 = BPXMDBookingMgr.MakeProviderDay(aXMDBooking, dt.AddDays(1));
                ucDay2.ShowData(aXBookingDay2, false);
                aXBookingDay3 = BPXMDBookingMgr.MakeProviderDay(aXMDBooking, dt.AddDays(2));
                ucDay3.ShowData(aXBookingDay3, false);
                aXBookingDay4 = BPXMDBookingMgr.MakeProviderDay(aXMDBooking, dt.AddDays(3));
                ucDay4.ShowData(aXBookingDay4, false);
                aXBookingDay5 = BPXMDBookingMgr.MakeProviderDay(aXMDBooking, dt.AddDays(4));
                ucDay5.ShowData(aXBookingDay5, false);
                aXBookingDay6 = BPXMDBookingMgr.MakeProviderDay(aXMDBooking, dt.AddDays(5));
                ucDay6.ShowData(aXBookingDay6, false);
                aXBookingDay7 = BPXMDBookingMgr.MakeProviderDay(aXMDBooking, dt.AddDays(6));
                ucDay7.ShowData(aXBookingDay7, true);
                // The single-day column's navigation callback is not set again here; the one from
                // ShowData stays in place.
                ucDay7.pNaviCB = new WHelper.CBHandler2((o1, o2) => NaviWeekDay(o1, o2));
            }
        }
        /// <summary>
        /// The step arrives as text in the first argument and every week column moves by it from
        /// its own shown date. A step of +7 moves each of the seven days one week on and keeps them
        /// in weekday order.
        /// </summary>
        public void NaviWeekDay(Object o1, Object o2)
        {
            int incDay = WHelper.GetInt32(o1.ToString());
            SetDay(ucDay1, incDay);
            SetDay(ucDay2, incDay);
            SetDay(ucDay3, incDay);
            SetDay(ucDay4, incDay);
            SetDay(ucDay5, incDay);
            SetDay(ucDay6, incDay);
            SetDay(ucDay7, incDay);
            // Saved after all seven columns move, since SetDay may have made new days.
            SaveData();
        }
        public void NaviDay(Object o1, Object o2)
        {
            // The column passes a week's step (-7 or +7); the single-day column moves one day.
            SetDay(ucDay, Math.Sign(WHelper.GetInt32(o1.ToString())));
            SaveData();
        }
        public void SetDay(UCDay d, int incDay)
        {
            // A date that cannot be parsed falls back to today before the offset is added. The
            // column shows that day's slots (a date with no day yet is given one, which the
            // caller saves), and its date text is month/day/year followed by the weekday name.
            DateTime? dtX = WHelper.GetDateTime(d.tbXDate.Text);
            DateTime dt = DateTime.Today;
            if (dtX != null) dt = (DateTime)dtX;
            dt = dt.AddDays(incDay);
            // The column's own flag is passed back, so paging keeps the value ShowData first gave
            // it.
            d.ShowData(BPXMDBookingMgr.MakeProviderDay(aXMDBooking, dt), d.fNaviShow);
            d.tbXDate.Text = dt.ToString("MM/dd/yyyy") + " " + dt.DayOfWeek.ToString();
        }
        public void ShowEmptyData()
        {
        }
        /// <summary>
        /// Writes the whole booking set, not just the changed day; the result is always true and
        /// every caller here ignores it.
        /// </summary>
        public bool SaveData()
        {
            BPXMDBookingMgr.Save(aXMDBooking);
            return true;
        }

        /// <summary>
        /// Dispatches on the clicked button's x:Name; a sender that is not a button, or a name not
        /// listed, does nothing.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button aBtn = sender as Button;
            if (aBtn == null) return;

            string sName = aBtn.Name;

            switch (sName)
            {
                case "btnFindDoctor":
                    {
                        SelectDoctorDlg dlg = new SelectDoctorDlg();
                        dlg.Owner = WHelper.GetParentWindow(this);
                        dlg.ShowDialog();

                        if (dlg.aXMDDoctor != null)
                        {
                            labelDoctor.Content = "Doctor: " + dlg.aXMDDoctor.Name;
                            aXMDDoctor = dlg.aXMDDoctor;
                            // A new provider replaces the booking set; ShowData then fills the
                            // columns from it.
                            aXMDBooking = BPXMDBookingMgr.MakeProviderXMDAppointment(aXMDDoctor.IDX);

                            // Only the master locations listed in the provider's location key
                            // string are offered.
                            aXLocationList = XLocation.IDXStr2List(BPXLocationMgr.aXLocationList, aXMDDoctor.LocationIDXStr);
                            ShowData();
                        }

                        break;
                    }
                case "btnFindPatient":
                    {
                        if (aXMDBooking == null)
                        {
                            MessageBox.Show("Please select the Provider first!");
                            break;
                        }

                        SelectPatientNewDlg dlg = new SelectPatientNewDlg();
                        dlg.Owner = WHelper.GetParentWindow(this);
                        dlg.ShowDialog();

                        if (dlg.aXMDPatientNew != null)
                        {
                            labelPatient.Content = "Patient: " + dlg.aXMDPatientNew.FullName;
                            aXMDPatientNew = dlg.aXMDPatientNew;
                        }
                        break;
                    }
                // The buttons force a mode, unlike the column edit callback that picks one from
                // slot availability: AddX always books new, UpdateX always edits.
                case "AddX":
                    {
                        EditByDlgX(false);
                        break;
                    }
                case "UpdateX":
                    {
                        EditByDlgX(true);
                        break;
                    }
                case "DeleteX":
                    {
                        CancelAppointment();
                        break;
                    }
                    default:
                        break;
            }
        }
        /// <summary>
        /// Frees every slot of each appointment that the selection touches after the user confirms
        /// the summary, then saves and redraws.
        /// </summary>
        public void CancelAppointment()
        {
            if (aSelectedTSlots == null || aXBookingDayWorking == null)
            {
                MessageBox.Show("Please select Appointment first!");
                return;
            }
            // Collects each appointment group touched by the selection once, even when several of
            // its slots are selected. Free slots (GrpID -1) belong to no appointment.
            List<int> aGrpIDs = new List<int>();
            foreach (XBookingTSlot b in aSelectedTSlots)
            {
                // Only groups above zero count as appointments, so a selection of free slots
                // leaves the list empty and the summary shows just the date.
                if (b.GrpID > 0 && !aGrpIDs.Contains(b.GrpID)) aGrpIDs.Add(b.GrpID);
            }
            string sMsg = "Date: "+ aXBookingDayWorking.XDate.ToString("MM/dd/yyyy") + "\r\n";

            string sPatient = "";
            string sSchType = "";
            string sReason = "";
            string sTime = "";
            string sLocation = "";

            foreach (int iGrpID in aGrpIDs)
            {
                // Each group lists its own patient, type, location, reason and times.
                sPatient = ""; sSchType = ""; sLocation = ""; sReason = ""; sTime = "";
                foreach(XBookingTSlot x in aXBookingDayWorking.aXBookingList)
                {
                    if (x.GrpID != iGrpID) { continue; }
                    // Patient, type, location and reason come from the first slot of the group
                    // that has them; a location missing from the master list leaves that line out
                    // and is looked up again on the next slot.
                    if (string.IsNullOrEmpty(sPatient)) sPatient = " Patient: " + x.PatientName + "\r\n";
                    if (string.IsNullOrEmpty(sSchType)) sSchType = " Sche Type: " + x.SchType + "\r\n";
                    if (string.IsNullOrEmpty(sLocation))
                    {
                        XLocation loc = BPXLocationMgr.Find(x.LocationIDX);
                        if (loc != null) sLocation = " Location: " + loc.Name + "\r\n";
                    }
                    if (string.IsNullOrEmpty(sReason)) sReason += " Reason: " + x.Reason + "\r\n";
                    // Times are the one field added per slot: a group of three slots lists three
                    // Time lines.
                    sTime += " Time: " + x.TSlot + "\r\n";
                }
                sMsg += sPatient;
                sMsg += sSchType;
                sMsg += sLocation;
                sMsg += sReason;
                sMsg += sTime;
            }
            // Choosing No returns before any slot is touched.
            if (MessageBox.Show(sMsg, "CONFIRMATION", 
                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            foreach (int iGrpID in aGrpIDs)
            {
                foreach (XBookingTSlot x in aXBookingDayWorking.aXBookingList)
                {
                    if (x.GrpID != iGrpID) { continue; }

                    // Each slot of a cancelled group goes back to the free state, and GrpID -1
                    // keeps it out of later group collection.
                    x.PatientIDX = -1;
                    x.PatientName = "";
                    x.Reason = "";
                    x.Note = "";
                    x.IsAvailable = true;
                    x.LocationIDX = -1;
                    x.GrpID = -1;
                }
            }
            SaveData();
            // ShowDataX keeps the single-day column's date, so the day just changed stays in view
            // there.
            ShowDataX();
        }
        /// <summary>
        /// Edit mode rebuilds the selection as the whole appointment around the first selected
        /// slot. New mode takes the run of free slots needed for the chosen length. Both end in
        /// EditByDlg.
        /// </summary>
        public void EditByDlgX(bool isEdit)
        {
            if (isEdit)
            {
                if (aSelectedTSlots == null || aSelectedTSlots.Count <= 0)
                {
                    MessageBox.Show("Please select an appointment first!");
                    return;
                }
                int GrpID = -1;
                XLocation aLocation = null;
                XMDPatientNew aPatient = null;

                // Only the first selected slot is read. Its group and patient stand for the whole
                // edit, and its type when none is chosen.
                foreach (XBookingTSlot x in aSelectedTSlots)
                {
                    if (GrpID < 0)
                    {
                        // The patient comes from the stored slot, not from the patient field, so
                        // an edit needs no patient picked.
                        GrpID = x.GrpID;
                        aPatient = BPXMDPatientNewMgr.Find(x.PatientIDX);
                        if (cbSchType.SelectedItem == null) WHelper.CBSetSelect(cbSchType, x.SchType);
                        break;
                    }
                }
                // A free first slot has GrpID -1 and a group of 0 is not an appointment, so both
                // are turned away here.
                if (GrpID <= 0)
                {
                    MessageBox.Show("Please select an existing appointment first!");
                    return;
                }
                // A type typed on the Appointments page may be none of the items.
                if (cbSchType.SelectedItem == null)
                {
                    MessageBox.Show("Please select Appointment Type first!");
                    return;
                }

                // The selection is refilled with every slot of the group in the working day,
                // including slots the user did not select.
                aSelectedTSlots.Clear();
                aLocation = null;
                foreach (XBookingTSlot x in aXBookingDayWorking.aXBookingList)
                {
                    if (GrpID == x.GrpID)
                    {
                        if (aLocation == null) aLocation = XLocation.Find(BPXLocationMgr.aXLocationList, x.LocationIDX);
                        aSelectedTSlots.Add(x);
                    }
                }
                // The length follows from the group size: 3 slots give 45 minutes.
                int Length = aSelectedTSlots.Count * 15;
                EditByDlg(Length, aLocation, GrpID, aPatient);
            }
            else
            {
                if (aSelectedTSlots == null || aSelectedTSlots.Count <= 0 || aXMDDoctor == null || aXMDPatientNew == null ||
                cbSchType.SelectedItem == null)
                {
                    MessageBox.Show("Please select Appointment Type, Time Slots, Provider and Patient first!");
                    return;
                }
                // Without a chosen length the booking is 30 minutes, two slots. A chosen text is
                // read up to its first space, so text starting with "60 " gives 60 minutes.
                int Length = 30;
                if (cbSchLength.SelectedItem != null)
                {
                    string sLength = WHelper.CBGetSelect(cbSchLength);
                    string[] texts = sLength.Split(' ');
                    Length = WHelper.GetInt32(texts[0].Trim());
                }

                // The run of slots starts at the position, in the day's list, of the last item in
                // the selection.
                int iTSlot = XBookingTSlot.Find(aXBookingDayWorking.aXBookingList, aSelectedTSlots[aSelectedTSlots.Count - 1]);

                // Integer division drops any remainder: 40 minutes gives 2 slots, the same as 30.
                int iSlots = Length / 15;
                string sError = "";
                aSelectedTSlots.Clear();
                // Every slot the appointment needs must be free and within the day. The first
                // booked or missing slot stops the loop and rejects the whole booking.
                for (int i = 0; i < iSlots; i++)
                {
                    // Checks bounds before availability: starting at position 30 of a 32-slot day,
                    // a 60-minute booking reaches position 32, which is past the end, so it is
                    // rejected.
                    if (iTSlot + i < aXBookingDayWorking.aXBookingList.Count && aXBookingDayWorking.aXBookingList[iTSlot + i].IsAvailable)
                    {
                        aSelectedTSlots.Add(aXBookingDayWorking.aXBookingList[iTSlot + i]);
                    }
                    else
                    {
                        sError = "Not enough time slot for " + Length.ToString() + " minutes.\r\nPlease reselect!";
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(sError))
                {
                    MessageBox.Show("ERROR: " + sError, "ERROR");
                    return;
                }
                XLocation aLocation = null;
                if (cbXLocation.SelectedItem != null) aLocation = (XLocation)cbXLocation.SelectedItem;
                // A new appointment gets the next group number from the day's slots; an edit keeps
                // its old one.
                int iGrp = XBookingTSlot.GetNextGrpID(aXBookingDayWorking.aXBookingList);
                EditByDlg(Length, aLocation, iGrp, aXMDPatientNew);
            }
        }
        /// <summary>
        /// Hands the day, slots, provider, patient, type, length, location and group to the booking
        /// dialog. If the dialog returns slots, they are merged into the working day, saved and
        /// redrawn.
        /// </summary>
        public void EditByDlg(int iLength, XLocation aLocation, int iGrp, XMDPatientNew aPatient)
        {
            BookingDlg dlg = new BookingDlg(aXBookingDayWorking.XDate.ToString(), aSelectedTSlots, aXMDDoctor, aPatient,
                ((ComboBoxItem)cbSchType.SelectedItem).Content, iLength, aLocation, iGrp);
            dlg.Owner = WHelper.GetParentWindow(this);
            dlg.ShowDialog();
            // A null result from the dialog means nothing is stored and the columns stay as they
            // are.
            if (dlg.aXBookings != null)
            {
                if (aXBookingDayWorking != null)
                {
                    // refresh all content of the given ones
                    foreach (XBookingTSlot x in dlg.aXBookings)
                    {
                        // Slots are matched by their time, and a match gets the dialog's content
                        // copied into it, so the slot objects the grids show are kept. A time with
                        // no match is appended.
                        XBookingTSlot aX = XBookingTSlot.Find(aXBookingDayWorking.aXBookingList, x.TSlot);
                        if (aX != null) XBookingTSlot.CopyContent(x, aX);
                        else aXBookingDayWorking.aXBookingList.Add(x);
                    }
                }
                else
                {
                    aXBookingDayWorking = new XBookingDay();
                    aXMDBooking.aXBookingDays.Add(aXBookingDayWorking);

                    foreach (XBookingTSlot x in dlg.aXBookings)
                    {
                        aXBookingDayWorking.aXBookingList.Add(x);
                    }
                }
                SaveData();
                ShowDataX();
            }
        }

        /// <summary>
        /// Produced lazily. A row is returned only for items whose row container the grid has
        /// generated, so with row virtualization, items out of view give no row.
        /// </summary>
        public IEnumerable<DataGridRow> GetDataGridRows(DataGrid grid)
        {
            var itemsSource = grid.ItemsSource as IEnumerable;
            if (null == itemsSource)
            {
                yield return null;
                yield break;
            }
            foreach (var item in itemsSource)
            {
                if (grid.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow row)
                    yield return row;
            }
        }
    }
}
