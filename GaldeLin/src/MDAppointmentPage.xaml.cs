/*
 * Lists booked appointments in a grid, built from the booking manager's shared booking collection.
 * On load it turns each booking's days and grouped time slots into one appointment row per booked
 * group, then filters those rows by a date window and by patient and provider text into the grid's
 * list. Selecting a row, or stepping with Next and Prev, shows that appointment in
 * ucMDAppointment, whose callback rebinds the grid. The full list must be built before any filter
 * runs; the Filter button only filters again and never rebuilds it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Data;

using System.ComponentModel;
using System.Printing;
using System.Collections.ObjectModel;
using System.Windows.Markup;
using System.IO.Packaging;
using System.Xml.Serialization;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT;

 
namespace GaldeLin
{
    public partial class MDAppointmentPage : Window
    {
        /// <summary>
        /// The same collection object the booking manager held when the page loaded, not a copy, so
        /// bookings added to it later appear only after GetMDAppointmentList runs again.
        /// </summary>
        public ObservableCollection<XMDBooking> aXMDBookingList = null;

        /// <summary>
        /// Every appointment row derived from the bookings; xLVAppointmentList is the filtered
        /// subset the grid shows, holding the same row objects.
        /// </summary>
        public List<XMDAppointment> aXMDAppointmentListALL = null;
        public List<XMDAppointment> xLVAppointmentList= null;       
        public int nAppointmentCount = 0;  
      
        public string ServiceError;
        public int iRtn;
        public string sRtnStr;            
              
        public MDAppointmentPage()
        {
            WHelper.XSupport_LogInfo("MDAppointmentPage", "Starting");
            InitializeComponent();    
        }
           

        #region private methods      


        private void MDAppointmentPage_Loaded(object sender, RoutedEventArgs e)
        {
          
            ucMDAppointment.SetMode(0);
            ucMDAppointment.ShowMode();
            // The control calls this back after it changes an appointment, so the grid redraws its
            // rows in place.
            ucMDAppointment.pShowCB = new WHelper.CBHandler2((object o1, object o2) => UpdateLV(o1, o2));

            //Get list from local repository
            aXMDBookingList = GaldeLin.CoreBT.BPXMDBookingMgr.aXMDBookingList;
            // Must run before FetchBookingList, whose filter loops over aXMDAppointmentListALL and
            // would throw on a null list.
            GetMDAppointmentList();
            FetchBookingList();
        }
        /// <summary>
        /// Rebuilds the list in place with Clear, keeping the same list object; a null booking
        /// collection leaves it empty.
        /// </summary>
        public void GetMDAppointmentList()
        {
            if (aXMDAppointmentListALL == null) aXMDAppointmentListALL = new List<XMDAppointment>();
            else aXMDAppointmentListALL.Clear();
            
            if (aXMDBookingList != null)
            {
                foreach (XMDBooking b in aXMDBookingList)
                {
                    foreach (XBookingDay d in b.aXBookingDays)
                    {

                        // Slots sharing a GrpID form one appointment; the group's first slot
                        // supplies the patient, time and notes, and the slot count gives the
                        // length.
                        var groupedBookings = d.aXBookingList.GroupBy(row => row.GrpID).Select(bk => new
                        {
                            GrpID = bk.Key,
                            aTSlot = bk.First(),
                            CountOfItems = bk.Count()
                        });

                        foreach (var gpBooking in groupedBookings)
                        {
                            // Slots with no group (GrpID 0 or less) are not part of any
                            // appointment.
                            if (gpBooking.GrpID <= 0) continue;
                            // Only the first slot's IsAvailable is checked, so a group whose first
                            // slot is booked is listed as a whole.
                            if (gpBooking.aTSlot.IsAvailable == true) continue;
                            // 15 per slot, e.g. three slots with GrpID 7 give a length of 45.
                            int iSchLength = gpBooking.CountOfItems * 15;

                            // booked Appointment
                            XMDAppointment appt = new XMDAppointment();
                            
                            if (gpBooking.aTSlot.LocationIDX > 0)  
                            {
                                XLocation locationInfo = GaldeLin.CoreBT.BPXLocationMgr.Find(gpBooking.aTSlot.LocationIDX);
                                if (locationInfo != null)
                                    appt.Location = locationInfo.Name;
                                else
                                    appt.Location = "";
                            }
                            else
                                appt.Location = "";


                            appt.ProviderIDX = b.ProviderIDX;
                            appt.ProviderName = b.ProviderName;
                            // The booking's IDX, so all appointments from one booking share it;
                            // bookDayIDX and timeSlotGrpIDX tell them apart.
                            appt.apptIDX = b.IDX;
                            appt.bookDayIDX = d.IDX;
                            // Kept as "MM/dd/yyyy" text, which WHelper.GetDateTime parses back
                            // when the filter compares dates.
                            appt.SchDate = d.XDate.ToString("MM/dd/yyyy");
                            appt.timeSlotGrpIDX = gpBooking.aTSlot.GrpID;
                            appt.PatientIDX = gpBooking.aTSlot.PatientIDX;
                            appt.PatientName = gpBooking.aTSlot.PatientName;
                            appt.SchTime = gpBooking.aTSlot.TSlot;

                            appt.SchLength = iSchLength;
                            appt.LocationIDX = gpBooking.aTSlot.LocationIDX;
                            appt.Location = GaldeLin.CoreBT.BPXLocationMgr.GetName(gpBooking.aTSlot.LocationIDX);                          
                            appt.SchType = gpBooking.aTSlot.SchType;
                            appt.Reason = gpBooking.aTSlot.Reason;
                            appt.Note = gpBooking.aTSlot.Note;
                            aXMDAppointmentListALL.Add(appt);                            
                        }
                     }
                }
            }  
        }

        public void UpdateLV(object o1, object o2)
        {
            // Setting ItemsSource to null first makes the grid read the list again even though the
            // same list object is assigned back; the selected index is restored by position.
            int iSelect = lvAppointmentList.SelectedIndex;
            lvAppointmentList.ItemsSource = null;
            lvAppointmentList.ItemsSource = xLVAppointmentList;
            lvAppointmentList.SelectedIndex = iSelect;
        }
        private void FetchBookingList()
        {
            DateTime? startDt = dpFilterDate.SelectedDate;
            int nday = WHelper.GetInt32(tbNDays.Text);
            // Blank, bad, zero or negative day counts become 1, so the window is the start day
            // alone.
            if (!(nday>0)) nday = 1;
            string patName = tbFilterPatName.Text;
            string proName = tbFilterProName.Text;          
            MDAppointment_GetByFilter(startDt, nday, patName, proName);
        }
        public void MDAppointment_GetByFilter(DateTime? startDt, int nday, string patName, string proName)
        {
            DateTime? endDt=null;
            // With no start date there is no end date either, and every date passes the filter.
            if (startDt.HasValue) endDt = startDt.Value.AddDays(nday);
            
            xLVAppointmentList = new List<XMDAppointment>();
            // The name tests are case-sensitive substring matches, so "Li" matches "Lin" but not
            // "lin"; an empty name text matches everyone.
            foreach (XMDAppointment a in aXMDAppointmentListALL)
            {
                // The start bound is inclusive and the end bound exclusive, so nday = 1 lists the
                // start day only.
                if (    ((startDt.HasValue && WHelper.GetDateTime(a.SchDate) >= startDt)
                            || !startDt.HasValue)
                        && ((endDt.HasValue && WHelper.GetDateTime(a.SchDate) < endDt)
                            || !endDt.HasValue)
                        &&((string.IsNullOrEmpty(patName) || a.PatientName.IndexOf(patName) >= 0)
                            &&
                            (string.IsNullOrEmpty(proName) || a.ProviderName.IndexOf(proName) >= 0))                            
                       )
                {
                    xLVAppointmentList.Add(a);
                }
            }
            nAppointmentCount = aXMDAppointmentListALL.Count;
            // ShowAppointmentList then replaces this label text with the filtered count.
            labelN.Content = "#: " + nAppointmentCount.ToString();

            ShowAppointmentList(lvAppointmentList);
        }

        /// <summary>
        /// Only hands the booking to the manager; the rows and the grid stay as they are until
        /// GetMDAppointmentList runs again.
        /// </summary>
        public void SaveBooking(XMDBooking aBooking)
        {           
            GaldeLin.CoreBT.BPXMDBookingMgr.Save(aBooking);
        }
        
        private void ShowAppointmentList(DataGrid dg)
        {
            // Clearing the selection and source before rebinding makes the grid start with nothing
            // selected, so Prev starts off and Next is on only when there is a row after the
            // first.
            dg.SelectedItem=null;
            dg.ItemsSource = null;            

            btnPrev.IsEnabled = false;
            if (xLVAppointmentList.Count > 1) btnNext.IsEnabled = true;
            else btnNext.IsEnabled = false;

            if (xLVAppointmentList != null) labelN.Content = "#: " + xLVAppointmentList.Count.ToString();
            else labelN.Content = "#: 0";
            dg.ItemsSource = xLVAppointmentList;
            dg.SelectedItem = null;
        }
       
        private void ShowAppointmentUI(XMDAppointment a)
        {           
            // A blank appointment makes the control show empty fields.
            if (a == null) a = new XMDAppointment();
            ucMDAppointment.ShowData(a);           
        }

        #endregion 

        private void lvAppointmentList_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rebinding the grid raises this with no selected item, which is ignored; while
            // MainWindow.tp.iSelectAble is 0 selections are not shown.
            if (MainWindow.tp.iSelectAble == 0 || lvAppointmentList.SelectedItem == null) return;
            XMDAppointment a = (XMDAppointment)lvAppointmentList.SelectedItem;           
            ShowAppointmentUI(a);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button pBtn = (Button)sender;
            if (pBtn == null) return;
            if (pBtn == btnNext)
            {
                // With nothing selected (index -1) Next selects the first row; e.g. with 3 rows,
                // index 1 moves to 2, which disables Next and enables Prev.
                if (lvAppointmentList.SelectedIndex < xLVAppointmentList.Count - 1)
                {
                    // Changing SelectedIndex raises SelectionChanged, which shows the new row in
                    // ucMDAppointment.
                    lvAppointmentList.SelectedIndex++;
                    if (lvAppointmentList.SelectedIndex == xLVAppointmentList.Count - 1)
                        btnNext.IsEnabled = false;
                    else
                        btnNext.IsEnabled = true;
                    if (lvAppointmentList.SelectedIndex > 0)
                        btnPrev.IsEnabled = true;
                    else
                        btnPrev.IsEnabled = false;

                    // Scrolls to the first column too, so the row shows from its start.
                    lvAppointmentList.ScrollIntoView(lvAppointmentList.SelectedItem, lvAppointmentList.Columns[0]);                  
                }
                return;
            }
            if (pBtn == btnPrev)
            {
                if (lvAppointmentList.SelectedIndex > 0)
                {
                    lvAppointmentList.SelectedIndex--;
                    if (lvAppointmentList.SelectedIndex == 0)
                        btnPrev.IsEnabled = false;
                    else
                        btnPrev.IsEnabled = true;
                    // From the last row Prev always leaves a row after it, so this turns Next back
                    // on.
                    if (lvAppointmentList.SelectedIndex == xLVAppointmentList.Count - 1)
                        btnNext.IsEnabled = false;
                    else
                        btnNext.IsEnabled = true;
                    lvAppointmentList.ScrollIntoView(lvAppointmentList.SelectedItem, lvAppointmentList.Columns[0]);                    
                }
                return;
            }
            if (pBtn == btnFilter)
            {
                FetchBookingList();
                return;
            }
            if (pBtn == btnExit)
            {
                Close();
                return;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Drops MainWindow's reference to this window once it closes.
            MainWindow.tp.wMDAppointmentPage = null;
        }
    }
}
