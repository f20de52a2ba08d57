/*
 * Holds the cure records in one shared list, which the store's "XMDCure" table fills and which
 * Save and Delete keep in step with the file. Both lookups pick one patient's cures by XMDCure.ID,
 * and FindByID also bounds the visit date. Each returns a new collection of the list's own
 * records.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GaldeLin.CoreVM;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// Cure (visit) records; XMDCure.ID is the patient number.
    /// </summary>
    public static class BPXMDCureMgr
    {
        public static readonly ObservableCollection<XMDCure> aXMDCureList = new ObservableCollection<XMDCure>();
        //-------------------------
        public static void LoadAll(bool fChild)
        {
            BPAppMgr.bt.LoadInto("XMDCure", aXMDCureList);
        }
        //-------------------------
        public static int Save(XMDCure a)
        {
            return BPAppMgr.bt.Save("XMDCure", aXMDCureList, a);
        }
        //-------------------------
        public static bool Delete(int idx, bool fChild)
        {
            return BPAppMgr.bt.Delete("XMDCure", aXMDCureList, idx);
        }
        //-------------------------
        /// <summary>
        /// The patient's cures visited from sBegDate through the whole day of sEndDate; "" leaves
        /// that bound open.
        /// </summary>
        public static ObservableCollection<XMDCure> FindByID(int patientID, string sBegDate, string sEndDate)
        {
            ObservableCollection<XMDCure> aR = new ObservableCollection<XMDCure>();
            foreach (XMDCure a in aXMDCureList)
            {
                if (a.ID != patientID) continue;
                // The lower bound is the start of sBegDate's day, so a visit at any time that day
                // passes. Text that DateTime.Parse cannot read throws FormatException.
                if (!string.IsNullOrEmpty(sBegDate) && !(a.VisitDate >= DateTime.Parse(sBegDate).Date)) continue;
                // The upper bound is the midnight that starts the day after sEndDate, and it is
                // exclusive. For an sEndDate of day D, a visit at 23:59 on D is kept, while one at
                // 00:00 the next day is dropped.
                if (!string.IsNullOrEmpty(sEndDate) && !(a.VisitDate < DateTime.Parse(sEndDate).Date.AddDays(1))) continue;
                aR.Add(a);
            }
            return aR;
        }
        //-------------------------
        public static List<XMDCure> FindByPatientID(int patientID)
        {
            return aXMDCureList.Where(a => a.ID == patientID).ToList();
        }
    }
}
