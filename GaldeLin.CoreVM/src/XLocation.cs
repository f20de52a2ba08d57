/*
 * Holds one named address record and static helpers that work on collections of these records. The
 * helpers look up a record by IDX or Name, turn a pipe-separated IDX string into the matching
 * records and back, make field-by-field copies, and print a console line for each missing address
 * string. Find is the lookup IDXStr2List relies on, and CopyList relies on Copy. Nothing here is
 * shared between calls, and no method needs to run before another.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;


using System.Xml.Serialization;

namespace GaldeLin.CoreVM
{
    public class XLocation {
        //-------------------------
        // Properties
        //-------------------------
        public int IDX { get; set; }
        public int XParent_IDX { get; set; }
        public DateTime? XCreateTime { get; set; }
        public DateTime? XTime { get; set; }
        public int XReadPrvg { get; set; }
        public int XWritePrvg { get; set; }
        public int XCurrent { get; set; }
        public int XStatus { get; set; }

        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }

        public string Note { get; set; }
        public DateTime? EffectiveBegin { get; set; }
        public DateTime? EffectiveEnd { get; set; }

        //-------------------------
        // Constructor
        //-------------------------
        public XLocation() {
            // A new record starts with IDX -1, and both timestamps take the local clock time at
            // construction; Copy overwrites every one of these defaults with the source's values.
            IDX = -1;
            XParent_IDX = -1;
            XCreateTime = System.DateTime.Now;
            XTime = System.DateTime.Now;
            XReadPrvg = 3;
            XWritePrvg = 6;
            XCurrent = 1;
            XStatus = 0;
        }

        //-------------------------
        // Class Methods
        //-------------------------
        public static XLocation Find(ObservableCollection<XLocation> aList, int idx) {
            // Scans in collection order and returns the first record whose IDX matches, so with
            // duplicate IDX values the earliest one wins; a null list or no match gives null.
            if (aList == null) return null;
            foreach (XLocation d in aList) {
                if (d.IDX == idx) return d;
            }
            return null;
        }

        /// <summary>
        /// Uses string ==, so the match is ordinal and case-sensitive; a null _name matches the
        /// first record whose Name is also null.
        /// </summary>
        public static XLocation FindByName(ObservableCollection<XLocation> aList, string _name) {
            if (aList == null) return null;
            foreach (XLocation d in aList) {
                if (d.Name == _name) return d;
            }
            return null;
        }

        /// <summary>
        /// Example: "3| 7 |9" splits into "3", " 7 ", "9", each trimmed and parsed, and the result
        /// keeps the order of the string. IDs with no record in aList are dropped silently. A piece
        /// that is not an integer, including the empty piece between two adjacent pipes, makes
        /// int.Parse throw. A null list or an empty string gives null, not an empty collection.
        /// </summary>
        public static ObservableCollection<XLocation> IDXStr2List(ObservableCollection<XLocation> aList, string _idxStr) {
            if (aList == null || string.IsNullOrEmpty(_idxStr)) return null;
            string[] sArray = _idxStr.Split('|');
            ObservableCollection<XLocation> results = new ObservableCollection<XLocation>();
            for (int i = 0; i < sArray.Length; i++) {
                int idx = int.Parse(sArray[i].Trim());
                XLocation found = Find(aList, idx);
                if (found != null) results.Add(found);
            }
            return results;
        }

        /// <summary>
        /// Inverse of IDXStr2List: records with IDX 3, 7, 9 give "3|7|9", and an empty collection
        /// gives "" rather than null.
        /// </summary>
        public static string List2IDXStr(ObservableCollection<XLocation> aList) {
            if (aList == null) return null;
            string sResults = "";
            for (int i = 0; i < aList.Count; i++) {
                if (i == 0) sResults = aList[i].IDX.ToString();
                else sResults = sResults + "|" + aList[i].IDX.ToString();
            }
            return sResults;
        }

        /// <summary>
        /// Produces a List, not an ObservableCollection, and each element goes through Copy, so a
        /// null element stays null in the result.
        /// </summary>
        public static List<XLocation> CopyList(List<XLocation> aList) {
            if (aList == null) return null;
            List<XLocation> results = new List<XLocation>();
            foreach (XLocation a in aList) {
                results.Add(Copy(a));
            }
            return results;
        }
        public static XLocation Copy(XLocation a) {
            if (a == null) return null;
            // Strings are shared with the source and value fields are copied, so changing b
            // afterwards does not affect a.
            XLocation b = new XLocation();
            b.IDX = a.IDX;
            b.XParent_IDX = a.XParent_IDX;
            b.XCreateTime = a.XCreateTime;
            b.XTime = a.XTime;
            b.XReadPrvg = a.XReadPrvg;
            b.XWritePrvg = a.XWritePrvg;
            b.XCurrent = a.XCurrent;
            b.XStatus = a.XStatus;

            b.Name = a.Name;
            b.Address = a.Address;
            b.City = a.City;
            b.State = a.State;
            b.Zip = a.Zip;

            b.Note = a.Note;
            b.EffectiveBegin = a.EffectiveBegin;
            b.EffectiveEnd = a.EffectiveEnd;
            return b;
        }
        //----------------------------------
        // Util Debug
        //----------------------------------
        public static void CheckData(string sFile, XLocation a, bool fChild) {
            //---
            if (a.Name == null) {
                // Only the five address strings are checked; Note and the dates may be null
                // without a message, and nothing is thrown or returned.
                Console.WriteLine("ERROR: {0} Location.Name is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.Address == null) {
                Console.WriteLine("ERROR: {0} Location.Address is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.City == null) {
                Console.WriteLine("ERROR: {0} Location.City is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.State == null) {
                Console.WriteLine("ERROR: {0} Location.State is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.Zip == null) {
                Console.WriteLine("ERROR: {0} Location.Zip is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
        }
        /// <summary>
        /// A null list is skipped; otherwise each record is checked in collection order with the
        /// same sFile label.
        /// </summary>
        public static void CheckData(string sFile, ObservableCollection<XLocation> aList, bool fChild) {
            if (aList == null) return;
            foreach (XLocation a in aList) {
                CheckData(sFile, a, fChild);
            }
        }
    }
}
