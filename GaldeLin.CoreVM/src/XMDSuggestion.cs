/*
 * Holds one suggestion record, with the shared bookkeeping fields plus a user IDX, author, subject
 * and description. It follows the same pattern as the other record types here. Copy duplicates one
 * record or a collection and keeps IDX only when asked. CheckData prints a console line for each
 * null text field. ResetIdx and ResetIdxAll set IDX to -1. The name and header helpers identify a
 * suggestion by User_IDX rather than by its own text.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

using System.ComponentModel;

using System.Xml.Serialization;

namespace GaldeLin.CoreVM
{
    public class XMDSuggestion : IBase {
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

        /// <summary>
        /// User_IDX is a plain int, defaulting to 0; nothing here checks that such a user exists.
        /// </summary>
        public int   User_IDX { get; set; }
        public string Author { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }

        //-------------------------
        // Constructor
        //-------------------------
        public XMDSuggestion() {
            // IDX is left at 0 here; the other defaults match XMDUser and XMDPatientNew.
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
        public static XMDSuggestion Copy(XMDSuggestion a, bool fIDX, bool fChild) {
            // a must be non-null. With fIDX false the copy keeps IDX 0 instead of the source's
            // IDX.
            XMDSuggestion b = new XMDSuggestion();
            if (fIDX) b.IDX = a.IDX;
            b.XParent_IDX = a.XParent_IDX;
            b.XCreateTime = a.XCreateTime;
            b.XTime = a.XTime;
            b.XReadPrvg = a.XReadPrvg;
            b.XWritePrvg = a.XWritePrvg;
            b.XCurrent = a.XCurrent;
            b.XStatus = a.XStatus;

            b.User_IDX = a.User_IDX;
            b.Author = a.Author;
            b.Subject = a.Subject;
            b.Description = a.Description;
            return b;
        }
        /// <summary>
        /// A null list gives null; otherwise each suggestion is copied in order.
        /// </summary>
        public static ObservableCollection<XMDSuggestion> Copy(ObservableCollection<XMDSuggestion> aList, bool fIDX, bool fChild) {
            if (aList == null) return null;
            ObservableCollection<XMDSuggestion> results = new ObservableCollection<XMDSuggestion>();
            foreach (XMDSuggestion a in aList) {
                results.Add(Copy(a, fIDX, fChild));
            }
            return results;
        }
        //----------------------------------
        // Util Debug
        //----------------------------------
        public static void CheckData(string sFile, XMDSuggestion a, bool fChild) {
            // Only the three strings are checked; User_IDX is an int and cannot be null.
            if (a.Author == null) {
                Console.WriteLine("ERROR: {0} MDSuggestion.Author is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.Subject == null) {
                Console.WriteLine("ERROR: {0} MDSuggestion.Subject is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
            if (a.Description == null) {
                Console.WriteLine("ERROR: {0} MDSuggestion.Description is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
            }
        }
        /// <summary>
        /// A null list is skipped; otherwise each suggestion is checked in order.
        /// </summary>
        public static void CheckData(string sFile, ObservableCollection<XMDSuggestion> aList, bool fChild) {
            if (aList == null) return;
            foreach (XMDSuggestion a in aList) {
                CheckData(sFile, a, fChild);
            }
        }
        //---------------
        // Methods
        //---------------
        public string GetName() {
            // The "name" is User_IDX as text, so two suggestions from the same user give the same
            // result.
            return User_IDX.ToString();
        }
        public string GetIdxName() {
            return "MDSuggestion: " + IDX.ToString() + ": " + XParent_IDX.ToString() + ": " + User_IDX.ToString();
        }
        public string GetIdxParent() {
            return "MDSuggestion:" + IDX.ToString() + ": " + XParent_IDX.ToString();
        }
        public string GetHeaderStr() {
            // Example: IDX 4, XParent_IDX 2, User_IDX 9 gives "4: 2: 9".
            return IDX.ToString() + ": " + XParent_IDX.ToString() + ": " + User_IDX.ToString();
        }
        public static void ResetIdx(XMDSuggestion a) {
            // A null record is ignored; otherwise IDX becomes -1, not the constructor's 0.
            if (a == null) return;
            a.IDX = -1;
        }
        public static void ResetIdxAll(ObservableCollection<XMDSuggestion> aList) {
            // Resets every suggestion in the list in place; a null list does nothing.
            if (aList == null) return;
            foreach (XMDSuggestion a in aList) {
                ResetIdx(a);
            }
        }
    }
}
