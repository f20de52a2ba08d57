/*
 * Holds one user account record: the shared bookkeeping fields, sign-in strings, personal and
 * contact details, and a credit count. Copy duplicates one record or a collection and keeps IDX
 * only when fIDX is true. CheckData prints a console line for each null string field. ResetIdx and
 * ResetIdxAll set IDX to -1. The name helpers use UserID as the identifying text. Unlike the
 * patient type, GetFullName builds the name on every call and stores nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;


using System.Xml.Serialization;

namespace GaldeLin.CoreVM
{
    public class XMDUser : IBase {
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
        public string    UserID { get; set; }
        public string  Password { get; set; }
        public string PasswordQuestion { get; set; }
        public string PasswordAnswer { get; set; }
        //------
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Sex { get; set; }
        /// <summary>
        /// BirthDate is text and Age a separate int; nothing here keeps them in step.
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
        /// <summary>
        /// CreditPoints starts at 0, is carried over by Copy, and is not examined by CheckData.
        /// </summary>
        public int CreditPoints { get; set; }
        //-------------------------
        // Constructor
        //-------------------------
        public XMDUser() {
            // IDX is not set, so a new user has IDX 0; the privilege and status defaults match
            // XMDPatientNew.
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
        public static XMDUser Copy(XMDUser a, bool fIDX, bool fChild) {
            // a must be non-null, since it is read without a check. With fIDX false the copy keeps
            // IDX 0. Every other field, CreditPoints included, is taken from a, and strings are
            // shared rather than duplicated.
            XMDUser b = new XMDUser();
            if (fIDX) b.IDX = a.IDX;
            b.XParent_IDX = a.XParent_IDX;
            b.XCreateTime = a.XCreateTime;
            b.XTime = a.XTime;
            b.XReadPrvg = a.XReadPrvg;
            b.XWritePrvg = a.XWritePrvg;
            b.XCurrent = a.XCurrent;
            b.XStatus = a.XStatus;

            b.UserID = a.UserID;
            b.Password = a.Password;
            b.PasswordQuestion = a.PasswordQuestion;
            b.PasswordAnswer = a.PasswordAnswer;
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
            b.CreditPoints = a.CreditPoints;
            return b;
        }
        /// <summary>
        /// A null list gives null; otherwise each user is copied in order with the same flags.
        /// </summary>
        public static ObservableCollection<XMDUser> Copy(ObservableCollection<XMDUser> aList, bool fIDX, bool fChild) {
            if (aList == null) return null;
            ObservableCollection<XMDUser> results = new ObservableCollection<XMDUser>();
            foreach (XMDUser a in aList) {
                results.Add(Copy(a, fIDX, fChild));
            }
            return results;
        }
        //----------------------------------
        // Util Debug
        //----------------------------------
        public static void CheckData(string sFile, XMDUser a, bool fChild) {
            //---
            if (a.UserID == null) {
                // Checks every string field in declaration order and prints one line per null one.
                // The ints, the dates and CreditPoints are not checked, and nothing is thrown or
                // returned.
                Console.WriteLine("ERROR: {0} MDUser.UserID is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.Password == null) {
                Console.WriteLine("ERROR: {0} MDUser.Password is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.PasswordQuestion == null) {
                Console.WriteLine("ERROR: {0} MDUser.PasswordQuestion is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.PasswordAnswer == null) {
                Console.WriteLine("ERROR: {0} MDUser.PasswordAnswer is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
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
        /// A null list is skipped; otherwise each user is checked in collection order.
        /// </summary>
        public static void CheckData(string sFile, ObservableCollection<XMDUser> aList, bool fChild) {
            if (aList == null) return;
            foreach(XMDUser a in aList) {
                CheckData(sFile, a, fChild);
            }
        }
        //---------------
        // Methods
        //---------------
        public string GetName() {
            // Returns UserID as is, so a user without one gives null.
            return UserID;
        }
        public string GetFullName() {
            // Order is first, middle, last, built fresh on each call, with both separating spaces
            // always present: FirstName "Ann", MiddleName null, LastName "Lee" gives "Ann  Lee"
            // with two spaces.
            return string.Format("{0} {1} {2}", FirstName, MiddleName, LastName);
        }
        public string GetIdxName() {
            // Example: IDX 7, XParent_IDX -1, UserID "u1" gives "MDUser: 7: -1: u1"; GetIdxParent
            // below drops the UserID and the space after the first colon.
            return "MDUser: " + IDX.ToString() + ": " + XParent_IDX.ToString() + ": " + UserID;
        }
        public string GetIdxParent() {
            return "MDUser:" + IDX.ToString() + ": " + XParent_IDX.ToString();
        }
        public string GetHeaderStr() {
            // Same layout as GetIdxName without the prefix: IDX 7, XParent_IDX -1, UserID "u1"
            // gives "7: -1: u1".
            return IDX.ToString() + ": " + XParent_IDX.ToString() + ": " + UserID;
        }
        public static void ResetIdx(XMDUser a) {
            // A null record is ignored; otherwise IDX becomes -1, which differs from the
            // constructor's default of 0.
            if (a == null) return;
            a.IDX = -1;
        }
        public static void ResetIdxAll(ObservableCollection<XMDUser> aList) {
            // Resets every user in the list in place, in order; a null list does nothing.
            if (aList == null) return;
            foreach (XMDUser a in aList) {
                ResetIdx(a);
            }
        }
    }
}
