/*
 * Flattens the shared booking list into one appointment per booked slot group, filters those
 * appointments by date range and by patient and provider text, and shows the result in a grid with
 * previous and next stepping. On load, the page sets up the appointment detail control and takes
 * the booking manager's list. It then builds aXMDAppointmentListALL and applies the current filter
 * boxes. xLVAppointmentList holds the filtered rows and is shared by the grid binding, the
 * navigation buttons and UpdateLV, which the detail control calls back to rebind the grid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GaldeLin;
using GaldeLin.CoreBT;
using GaldeLin.CoreVM;
using System.Windows.Media.Animation;  //ColorAnimation
using System.Globalization; //DateTimeFormatInfo

namespace GaldeLin
{
//=============================================
   public partial class MDCheckInPage : Window
   {
      public String ServiceError;
      public int iRtn;
      public String sRtnStr;
      //
      public ObservableCollection<XMDBooking> aXMDBookingList = null;
      /// <summary>
      /// Every booked group from every booking day; it is cleared and refilled, not replaced, on
      /// each rebuild.
      /// </summary>
      public List<XMDAppointment> aXMDAppointmentListALL = null;
      /// <summary>
      /// The filtered subset bound to the grid; each filter run assigns a new list.
      /// </summary>
      public List<XMDAppointment> xLVAppointmentList = null;
      /// <summary>
      /// Holds the count of the unfiltered list, not of the rows shown.
      /// </summary>
      public int nAppointmentCount = 0; //total count
      
      //
      
      //-----------------------------
      public MDCheckInPage( )
      {
          WHelper.XSupport_LogInfo("MDCheckInPage","Starting");
         InitializeComponent();
      }
      //------------------------
      private void MDCheckInPage_Loaded(object sender, RoutedEventArgs e)
      {
         ucMDAppointment.SetMode(1);
         ucMDAppointment.ShowMode();
         // UpdateLV ignores both callback arguments and only rebinds the grid.
         ucMDAppointment.pShowCB = new WHelper.CBHandler2((o1, o2) => UpdateLV(o1, o2));

         aXMDBookingList = BPXMDBookingMgr.aXMDBookingList;
         // Must run before FetchBookingList, because the filter walks aXMDAppointmentListALL and
         // needs it built.
         GetMDAppointmentList( );

         FetchBookingList(); //init for fetching patient list

      }
      //=========================
      public void GetMDAppointmentList( )
      {
          if (aXMDAppointmentListALL == null)
             aXMDAppointmentListALL = new List<XMDAppointment>( );
         else
             aXMDAppointmentListALL.Clear(); //refresh

         // With no bookings the list stays empty and the grid shows nothing.
         if (aXMDBookingList != null)
         {
            foreach (XMDBooking aXMDBooking in aXMDBookingList)
            {
               foreach (XBookingDay aXBookingDay in aXMDBooking.aXBookingDays)
               {
                  // Slots are grouped by GrpID, and each group takes its field values from its
                  // first slot. For example, three slots sharing GrpID 7 yield one 45 minute
                  // appointment at the first slot's time.
                  var groupedBookings = aXBookingDay.aXBookingList.GroupBy(row => row.GrpID)
                                  .Select(bk => new
                                  {
                                     GrpID = bk.Key,
                                     aTSlot = bk.First(),
                                     CountOfItems = bk.Count()
                                  });

                  foreach (var xItem in groupedBookings)
                  {
                     // GrpID of zero or less means an ungrouped slot. Only the first slot's
                     // IsAvailable is checked for the whole group.
                     if (xItem.GrpID <= 0 || xItem.aTSlot.IsAvailable) continue;
                     //
                     int schLength = xItem.CountOfItems * 15; //15 mins per count
                                                              //
                     XMDAppointment xAppointment = new XMDAppointment();
                     //
                     if (xItem.aTSlot.LocationIDX > 0)
                     {
                        XLocation xLoc = BPXLocationMgr.Find(xItem.aTSlot.LocationIDX);
                        if (xLoc != null)
                           xAppointment.Location = xLoc.Name;
                        else
                           xAppointment.Location = "";
                     }
                     else
                     {
                        xAppointment.Location = "";
                     }

                     xAppointment.ProviderIDX = aXMDBooking.ProviderIDX;
                     xAppointment.ProviderName = aXMDBooking.ProviderName;
                     // apptIDX is the booking's IDX, so appointments from one booking share it.
                     // Telling them apart also needs bookDayIDX and timeSlotGrpIDX.
                     xAppointment.apptIDX = aXMDBooking.IDX;
                     xAppointment.bookDayIDX = aXBookingDay.IDX;
                     // The date is kept as text and parsed back by the filter. "/" in a .NET
                     // format string becomes the current culture's date separator.
                     xAppointment.SchDate = aXBookingDay.XDate.ToString("MM/dd/yyyy");
                     xAppointment.timeSlotGrpIDX = xItem.aTSlot.GrpID;
                     xAppointment.PatientIDX = xItem.aTSlot.PatientIDX;
                     xAppointment.PatientName = xItem.aTSlot.PatientName;
                     xAppointment.SchTime = xItem.aTSlot.TSlot;

                     xAppointment.SchLength = schLength;
                     xAppointment.LocationIDX = xItem.aTSlot.LocationIDX;
                     // Location is assigned again here, so the name from GetName is the value
                     // kept.
                     xAppointment.Location = BPXLocationMgr.GetName(xItem.aTSlot.LocationIDX);
                     xAppointment.SchType = xItem.aTSlot.SchType;
                     xAppointment.Reason = xItem.aTSlot.Reason;
                     xAppointment.Note = xItem.aTSlot.Note;

                     aXMDAppointmentListALL.Add(xAppointment);

                  }
               }
            }
         }
      }
      //==================================
      public void UpdateLV(Object o1, Object o2)
      {
         //
         int nIndex = lvAppointmentList.SelectedIndex;
         //
         lvAppointmentList.ItemsSource = null;
         lvAppointmentList.ItemsSource = xLVAppointmentList;
         //
         lvAppointmentList.SelectedIndex = nIndex;
      }
      //=======================
      private void FetchBookingList()
      {
         //
         DateTime? startDt = dpFilterDate.SelectedDate;
         //
         int nday = WHelper.GetInt32(tbNDays.Text);
         // A day count of zero or less falls back to one day.
         if (nday <= 0) nday = 1;
         //
         String patName = tbFilterPatName.Text;
         String proName = tbFilterProName.Text;
         //
         MDAppointment_GetByFilter(startDt, nday, patName, proName);
         //
      }
      //----------------------
      public void MDAppointment_GetByFilter(DateTime? startDt, int nday, String patName, String proName)
      {
         DateTime? endt = null;
         // The end bound is exclusive. A start of 03/01 with 1 day gives an end of 03/02, and rows
         // dated 03/02 fail the < test. With no start date, neither date bound applies and
         // nday is ignored.
         if (startDt != null)
            endt = startDt.Value.AddDays(nday);
         //
         xLVAppointmentList = new List<XMDAppointment>();
         //
         foreach(XMDAppointment xItem in aXMDAppointmentListALL)
         {
            // The lower bound is inclusive. Comparing a DateTime with a null DateTime? gives
            // false, which is why each bound is guarded by its own null test.
            if((startDt == null || WHelper.GetDateTime(xItem.SchDate) >= startDt) &&
               (endt == null || WHelper.GetDateTime(xItem.SchDate) < endt))
            {
               // IndexOf(string) is a case-sensitive, culture-sensitive substring match. An empty
               // box matches every row.
               if((String.IsNullOrEmpty(patName) || xItem.PatientName.IndexOf(patName) >= 0) &&
                  (String.IsNullOrEmpty(proName) || xItem.ProviderName.IndexOf(proName) >= 0))
               {
                  //
                  xLVAppointmentList.Add(xItem);
               }
            }
         }
         //
         //
         nAppointmentCount = aXMDAppointmentListALL.Count;
         // This shows the total only until ShowAppointmentList below replaces the label with the
         // filtered count.
         labelN.Content = "#: " + nAppointmentCount.ToString();
         //
         ShowAppointmentList(lvAppointmentList);
         //
      }
      //------------------------
      public void SaveBooking(XMDBooking aBooking)
      {
         BPXMDBookingMgr.Save(aBooking);
      }
      //----------------------------
      private void ShowAppointmentList(DataGrid dg)
      {
         // Clearing the selection first leaves no row selected, so Prev starts disabled.
         dg.SelectedItem = null;
         dg.ItemsSource = null;
         //
         btnPrev.IsEnabled=false;
         // Next is enabled only with two or more rows. With one row it stays disabled, and the row
         // must be clicked.
         if(xLVAppointmentList.Count > 1)
            btnNext.IsEnabled = true;
         else
            btnNext.IsEnabled = false;
         //
         if (xLVAppointmentList != null)
            labelN.Content = "#: " + xLVAppointmentList.Count.ToString();
         else
            labelN.Content = "#: 0";
         //
         dg.ItemsSource = xLVAppointmentList;
         // After rebinding no row is selected, so the detail control keeps what it last showed
         // until a row is picked.
         dg.SelectedItem = null;
      }
      //======================
      private void ShowAppointmentUI(XMDAppointment a)
      {
         // ShowData always receives an object, and a null item becomes a blank appointment.
         if (a == null) a = new XMDAppointment();
         //
         ucMDAppointment.ShowData(a);
      }
      //=====================
      private void lvAppointmentList_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
      {
         // When iSelectAble is 0, selection changes are ignored. The null selection that happens
         // while the grid is unbound also returns here.
         if (MainWindow.tp.iSelectAble == 0 || lvAppointmentList.SelectedItem == null) return;
         //
         XMDAppointment xItem = (XMDAppointment)(lvAppointmentList.SelectedItem);
         //
         ShowAppointmentUI(xItem);
         //
      }
      //=============================
      private void Button_Click(object sender, RoutedEventArgs e)
      {
         Button b = (Button)sender;
         if (b == null) return;
         //
         if (b == btnNext)
         {
            // Nothing happens when the last row is already selected. From no selection (-1), Next
            // moves to row 0. With 3 rows, going from index 1 to 2 disables Next and enables Prev.
            if (lvAppointmentList.SelectedIndex >= (xLVAppointmentList.Count - 1)) return;
            //
            lvAppointmentList.SelectedIndex = lvAppointmentList.SelectedIndex + 1;
            //
            if (lvAppointmentList.SelectedIndex == (xLVAppointmentList.Count - 1))
               btnNext.IsEnabled = false;
            else
               btnNext.IsEnabled = true;
            //
            //
            if (lvAppointmentList.SelectedIndex > 0)
               btnPrev.IsEnabled = true;
            else
               btnPrev.IsEnabled = false;
            //
            lvAppointmentList.ScrollIntoView(lvAppointmentList.SelectedItem, lvAppointmentList.Columns[0]);
         }
         else if (b == btnPrev)
         {
            // Nothing happens on the first row or with no row selected.
            if (lvAppointmentList.SelectedIndex <= 0) return;
            //
            lvAppointmentList.SelectedIndex = lvAppointmentList.SelectedIndex - 1;
            //
            if (lvAppointmentList.SelectedIndex == 0)
               btnPrev.IsEnabled = false;
            else
               btnPrev.IsEnabled = true;
            //
            //
            if (lvAppointmentList.SelectedIndex == (xLVAppointmentList.Count - 1))
               btnNext.IsEnabled = false;
            else
               btnNext.IsEnabled = true;
            //
            lvAppointmentList.ScrollIntoView(lvAppointmentList.SelectedItem, lvAppointmentList.Columns[0]);
            //
         }
         else if (b == btnFilter)
         {
            //
            FetchBookingList();
            //
         }
         else if (b == btnExit)
         {
            // Close raises Window_Closing, which clears the main window's reference.
            this.Close();
         }
      }
      //=======================================
      private void Window_Closing(object sender, CancelEventArgs e)
      {
         // Clears the page reference held on MainWindow.tp when this window closes.
         MainWindow.tp.wMDCheckInPage = null;
      }
   }
}
