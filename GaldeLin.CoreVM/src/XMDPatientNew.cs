/*
 * Holds one patient record, with the same bookkeeping fields as the other record types here plus
 * name, contact and ID fields. Copy duplicates one record or a whole collection, optionally
 * keeping IDX. CheckData prints a console line for each null string field. ResetIdx and
 * ResetIdxAll set IDX back to -1. GetFullName builds a display name on first use and stores it in
 * FullName, which GetIdxName then reads directly.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;


using System.Xml.Serialization;

namespace GaldeLin.CoreVM
{
    public class XMDPatientNew : IBase {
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

        //------
        public int      ID { get; set; }
        public string   PCase { get; set; }
        public int      UserIDX { get; set; }
        public string PictureFile { get; set; }
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Sex { get; set; }
        /// <summary>
        /// BirthDate is text and Age is a separate int; nothing in this class derives one from the
        /// other or keeps them consistent.
        /// </summary>
        public string BirthDate { get; set; }
        public int Age { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string WorkPhone { get; set; }
        public string EMail { get; set; }
        public string Note { get; set; }

        public DateTime? EffectiveBegin { get; set; }
        public DateTime? EffectiveEnd { get; set; }
        //-------------------------
        // Constructor
        //-------------------------
        public XMDPatientNew() {
            // IDX is not set here, so a new patient has IDX 0, unlike XLocation's -1; only
            // ResetIdx gives -1.
            XParent_IDX = -1;
            XCreateTime = System.DateTime.Now;
            XTime = System.DateTime.Now;
            XReadPrvg = 2;
            XWritePrvg = 7;
            XCurrent = 1;
            XStatus = 0;
        }
        //-------------------------
        // Class Methods
        //-------------------------
        public static XMDPatientNew Copy(XMDPatientNew a, bool fIDX, bool fChild) {
            // a must be non-null, since it is read without a check. With fIDX false the copy keeps
            // IDX 0 from the constructor, which lets the copy be told apart from its source. The
            // timestamps set by the constructor are then replaced with the source's.
            XMDPatientNew b = new XMDPatientNew();
            if (fIDX) b.IDX = a.IDX;
            b.XParent_IDX = a.XParent_IDX;
            b.XCreateTime = a.XCreateTime;
            b.XTime = a.XTime;
            b.XReadPrvg = a.XReadPrvg;
            b.XWritePrvg = a.XWritePrvg;
            b.XCurrent = a.XCurrent;
            b.XStatus = a.XStatus;

            b.ID = a.ID;
            b.PCase = a.PCase;
            b.UserIDX = a.UserIDX;
            b.PictureFile = a.PictureFile;
            // FullName is copied as stored, including a value that an earlier GetFullName call
            // cached, so the copy keeps that cached name.
            b.FullName = a.FullName;
            b.FirstName = a.FirstName;
            b.MiddleName = a.MiddleName;
            b.LastName = a.LastName;
            b.Sex = a.Sex;
            b.BirthDate = a.BirthDate;
            b.Age = a.Age;
            b.Address = a.Address;
            b.City = a.City;
            b.State = a.State;
            b.Zip = a.Zip;
            b.Phone = a.Phone;
            b.WorkPhone = a.WorkPhone;
            b.EMail = a.EMail;
            b.Note = a.Note;
            b.EffectiveBegin = a.EffectiveBegin;
            b.EffectiveEnd = a.EffectiveEnd;
            return b;
        }
        /// <summary>
        /// A null list gives null; otherwise each element is copied in order with the same fIDX and
        /// fChild values.
        /// </summary>
        public static ObservableCollection<XMDPatientNew> Copy(ObservableCollection<XMDPatientNew> aList, bool fIDX, bool fChild) {
            if (aList == null) return null;
            ObservableCollection<XMDPatientNew> results = new ObservableCollection<XMDPatientNew>();
            foreach (XMDPatientNew a in aList) {
                results.Add(Copy(a, fIDX, fChild));
            }
            return results;
        }
        //----------------------------------
        // Util Debug
        //----------------------------------
        public static void CheckData(string sFile, XMDPatientNew a, bool fChild) {
            //---
            if (a.PictureFile == null) {
                // Each message is labelled MDUser, the same label XMDUser uses, so sFile is what
                // tells the two apart in the output. FullName, PCase, ID and the dates are not
                // checked.
                Console.WriteLine("ERROR: {0} MDUser.PictureFile is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.FirstName == null) {
                Console.WriteLine("ERROR: {0} MDUser.FirstName is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.MiddleName == null) {
                Console.WriteLine("ERROR: {0} MDUser.MiddleName is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.LastName == null) {
                Console.WriteLine("ERROR: {0} MDUser.LastName is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.Sex == null) {
                Console.WriteLine("ERROR: {0} MDUser.Sex is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.BirthDate == null) {
                Console.WriteLine("ERROR: {0} MDUser.BirthDate is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.Address == null) {
                Console.WriteLine("ERROR: {0} MDUser.Address is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.City == null) {
                Console.WriteLine("ERROR: {0} MDUser.City is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.State == null) {
                Console.WriteLine("ERROR: {0} MDUser.State is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.Zip == null) {
                Console.WriteLine("ERROR: {0} MDUser.Zip is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.Phone == null) {
                Console.WriteLine("ERROR: {0} MDUser.Phone is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.WorkPhone == null) {
                Console.WriteLine("ERROR: {0} MDUser.WorkPhone is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.EMail == null) {
                Console.WriteLine("ERROR: {0} MDUser.EMail is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.Note == null) {
                Console.WriteLine("ERROR: {0} MDUser.Note is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
        }
        /// <summary>
        /// A null list is skipped; otherwise each patient is checked in order.
        /// </summary>
        public static void CheckData(string sFile, ObservableCollection<XMDPatientNew> aList, bool fChild) {
            if (aList == null) return;
            foreach(XMDPatientNew a in aList) {
                CheckData(sFile, a, fChild);
            }
        }
        //---------------
        // Methods
        //---------------
        public string GetName() {
            // Returns the numeric ID as text, not a person's name.
            return ID.ToString();
        }
        public string GetFullName() {
            // Builds the name only while FullName is null or empty, then caches it, so later
            // changes to the parts are not reflected. Order is last, middle, first: LastName
            // "Lee", FirstName "Ann" gives "Lee Ann", and with MiddleName "B" gives "Lee B Ann". A
            // null part formats as empty, so LastName null gives " Ann".
            if (string.IsNullOrEmpty(FullName)) {
                if (!string.IsNullOrEmpty(MiddleName)) FullName = string.Format("{0} {1} {2}", LastName, MiddleName, FirstName);
                else FullName = string.Format("{0} {1}", LastName, FirstName);
            }
            return FullName;
        }
        public string GetIdxName() {
            // Reads the FullName property directly rather than calling GetFullName, so this ends
            // in an empty name until FullName has been set or built.
            return "MDUser: " + IDX.ToString() + ": " + XParent_IDX.ToString() + ": " + FullName;
        }
        public string GetIdxParent() {
            return "MDUser:" + IDX.ToString() + ": " + XParent_IDX.ToString();
        }
        public string GetHeaderStr() {
            // Example: IDX 5, XParent_IDX -1, ID 12 gives "5: -1: 12".
            return IDX.ToString() + ": " + XParent_IDX.ToString() + ": " + ID.ToString();
        }
        public static void ResetIdx(XMDPatientNew a) {
            // A null record is ignored. After this call IDX is -1, which differs from the
            // constructor's default of 0.
            if (a == null) return;
            a.IDX = -1;
        }
        public static void ResetIdxAll(ObservableCollection<XMDPatientNew> aList) {
            // Resets every patient in the list in place; a null list does nothing.
            if (aList == null) return;
            foreach (XMDPatientNew a in aList) {
                ResetIdx(a);
            }
        }
    }
}
