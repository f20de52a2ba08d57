/*
 * Holds a patient record under the shared header fields and converts it to and from XMDPatientNew,
 * whose FullName carries Name and is also split into first, middle and last parts. ToXMDPatientNew
 * copies the fields, sets FullName from Name, then calls SplitPatientFullName, which reads
 * FullName, so that order matters. FromXMDPatientNew copies FullName back into Name and doesn't
 * read the split parts. Copy, CheckData, ResetIdx and the display methods follow the other record
 * types, reporting errors only on the console.
 */
using System;
using System.Collections.ObjectModel;

namespace GaldeLin.CoreVM
{
    public class XMDPatient : IBase
    {
        public int IDX { get; set; }
        public int XParent_IDX { get; set; }
        public DateTime? XCreateTime { get; set; }
        public DateTime? XTime { get; set; }
        public int XReadPrvg { get; set; }
        public int XWritePrvg { get; set; }
        public int XCurrent { get; set; }
        public int XStatus { get; set; }
        public int ID { get; set; }
        public string? PCase { get; set; }
        public string? Name { get; set; }
        public string? Sex { get; set; }
        /// <summary>
        /// Kept as text, not a DateTime; conversion passes it straight to XMDPatientNew.BirthDate.
        /// </summary>
        public string? BirthDay { get; set; }
        /// <summary>
        /// Stored separately from BirthDay; nothing here computes one from the other.
        /// </summary>
        public int Age { get; set; }
        public string? Address { get; set; }
        public string? Phone { get; set; }
        public string? Note { get; set; }

        public XMDPatient()
        {
            XParent_IDX = -1;
            XCreateTime = DateTime.Now;
            XTime = DateTime.Now;
            XReadPrvg = 2;
            XWritePrvg = 7;
            XCurrent = 1;
            XStatus = 0;
        }

        /// <summary>
        /// With fIDX false, IDX stays 0; every other field comes from a, and all are values or
        /// immutable strings, so the copy is independent.
        /// </summary>
        public static XMDPatient Copy(XMDPatient a, bool fIDX, bool fChild)
        {
            XMDPatient b = new XMDPatient();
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
            b.Name = a.Name;
            b.Sex = a.Sex;
            b.BirthDay = a.BirthDay;
            b.Age = a.Age;
            b.Address = a.Address;
            b.Phone = a.Phone;
            b.Note = a.Note;
            return b;
        }
        public static ObservableCollection<XMDPatient>? Copy(ObservableCollection<XMDPatient>? aList, bool fIDX, bool fChild)
        {
            if( aList == null) return null;
            ObservableCollection<XMDPatient> aR = new ObservableCollection<XMDPatient>();
            foreach (XMDPatient x in aList)
            {
                aR.Add(Copy(x, fIDX, fChild));
            }
            return aR;
        }

        /// <summary>
        /// Tests each of the seven string fields only for null and prints one line per gap, so an
        /// empty Name passes; ID and Age are ints and aren't tested.
        /// </summary>
        public static void CheckData(string sFile, XMDPatient a, bool fChild)
        {
            if (a.PCase == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDPatient.PCase is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.Name == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDPatient.Name is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.Sex == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDPatient.Sex is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.BirthDay == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDPatient.BirthDay is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.Address == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDPatient.Address is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.Phone == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDPatient.Phone is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.Note == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDPatient.Note is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
        }
        public static void CheckData(string sFile, ObservableCollection<XMDPatient>? aList, bool fChild)
        {
            if (aList == null) return;
            foreach (XMDPatient x in aList)
            {
                CheckData(sFile, x, fChild);
            }
        }

        public string GetName()
        {
            return Name;
        }
        /// <summary>
        /// E.g. IDX 5 under parent 3 named X gives "Patient: 5: 3: X".
        /// </summary>
        public string GetIdxName()
        {
            return $"Patient: {IDX}: {XParent_IDX}: {Name}";
        }
        public string GetIdxParent()
        {
            return $"Patient:{IDX}: {XParent_IDX}";
        }
        /// <summary>
        /// Shows both the record index IDX and the separate ID.
        /// </summary>
        public string GetHeaderStr()
        {
            return $"{IDX}: {XParent_IDX}: {ID}: {Name}";
        }

        /// <summary>
        /// Sets IDX to -1 in place; ID is kept and a null argument is ignored.
        /// </summary>
        public static void ResetIdx(XMDPatient? a)
        {
            if (a == null) return;
            a.IDX = -1;
        }
        public static void ResetIdxAll(ObservableCollection<XMDPatient>? aList)
        {
            if (aList == null) return;
            foreach (XMDPatient x in aList)
            {
                ResetIdx(x);
            }
        }

        #region VM
        /// <summary>
        /// A null list gives null; order is kept, and a null element maps to a null entry.
        /// </summary>
        public static ObservableCollection<XMDPatientNew>? ToXMDPatientNewList(ObservableCollection<XMDPatient>? aList)
        {
            if (aList == null) return null;
            ObservableCollection<XMDPatientNew>? aR = new ObservableCollection<XMDPatientNew>();
            foreach (XMDPatient x in aList)
            {
                aR.Add(ToXMDPatientNew(x));
            }
            return aR;
        }
        /// <summary>
        /// A null patient gives null. Name becomes FullName and is split into parts, and BirthDay
        /// maps to BirthDate. A null Name gives an empty FullName.
        /// </summary>
        public static XMDPatientNew? ToXMDPatientNew(XMDPatient? a)
        {
            if (a == null) return null;
            XMDPatientNew x = new XMDPatientNew();
            x.IDX = a.IDX;
            x.XParent_IDX = a.XParent_IDX;
            x.XCreateTime = a.XCreateTime;
            x.XTime = a.XTime;
            x.XReadPrvg = a.XReadPrvg;
            x.XWritePrvg = a.XWritePrvg;
            x.XCurrent = a.XCurrent;
            x.XStatus = a.XStatus;
            x.ID = a.ID;
            x.PCase = a.PCase;
            // The ?? keeps FullName non-null, which the split needs because it calls Split on
            // FullName with no null check.
            x.FullName = a.Name ?? "";
            // Must follow the FullName assignment, since the parts are derived from it.
            SplitPatientFullName(x);
            x.Sex = a.Sex;
            x.BirthDate = a.BirthDay;
            x.Age = a.Age;
            x.Address = a.Address;
            x.Phone = a.Phone;
            x.Note = a.Note;
            return x;
        }
        /// <summary>
        /// Splits on single spaces and trims each part: three or more parts fill FirstName,
        /// MiddleName and LastName from the first three and drop the rest, and two parts fill
        /// FirstName and LastName. Consecutive spaces make empty parts, so "A  B" with two spaces
        /// counts as three parts with an empty MiddleName.
        /// </summary>
        public static void SplitPatientFullName(XMDPatientNew x)
        {
            string[] arr = x.FullName.Split(' ');
            if( arr.Length >= 3)
            {
                x.FirstName = arr[0].Trim();
                x.MiddleName = arr[1].Trim();
                x.LastName = arr[2].Trim();
            }
            else if (arr.Length >= 2)
            {
                // MiddleName isn't assigned in this branch or in the single-word ones, so on a
                // reused object it keeps any earlier value.
                x.FirstName = arr[0].Trim();
                x.LastName = arr[1].Trim();
            }
            else
            {
                // With no space, a name of two or more characters puts its first character in
                // LastName and the rest in FirstName, e.g. "ABC" gives LastName "A" and FirstName
                // "BC".
                if( x.FullName.Length >= 2)
                {
                    x.LastName = x.FullName.Substring(0, 1);
                    x.FirstName = x.FullName.Substring(1);
                }
                else
                {
                    // One character goes to LastName; an empty FullName leaves both parts empty.
                    x.LastName = x.FullName.Length > 0 ? x.FullName.Substring(0, 1) : "";
                    x.FirstName = "";
                }
            }
        }

        public static  ObservableCollection<XMDPatient>? FromXMDPatientNewList(ObservableCollection<XMDPatientNew>? aList)
        {
            if (aList == null) return null;
            ObservableCollection<XMDPatient>? aR = new ObservableCollection<XMDPatient>();
            foreach (XMDPatientNew x in aList)
            {
                aR.Add(FromXMDPatientNew(x));
            }
            return aR;
        }
        /// <summary>
        /// Reverses ToXMDPatientNew for the stored fields; a null argument gives null.
        /// </summary>
        public static XMDPatient? FromXMDPatientNew(XMDPatientNew? a)
        {
            if (a == null) return null;
            XMDPatient x = new XMDPatient();
            x.IDX = a.IDX;
            x.XParent_IDX = a.XParent_IDX;
            x.XCreateTime = a.XCreateTime;
            x.XTime = a.XTime;
            x.XReadPrvg = a.XReadPrvg;
            x.XWritePrvg = a.XWritePrvg;
            x.XCurrent = a.XCurrent;
            x.XStatus = a.XStatus;
            x.ID = a.ID;
            x.PCase = a.PCase;
            // Only FullName is read for the name, so a change made only to FirstName, MiddleName
            // or LastName doesn't reach Name.
            x.Name = a.FullName;
            x.Sex = a.Sex;
            x.BirthDay = a.BirthDate;
            x.Age = a.Age;
            x.Address = a.Address;
            x.Phone = a.Phone;
            x.Note = a.Note;
            return x;
        }
        #endregion VM
    }

}
