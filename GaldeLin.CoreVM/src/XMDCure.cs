/*
 * Holds one visit record: the shared header fields, an ID, a visit date and sequence, sixteen
 * free-text fields and Doctor_IDX, with static helpers to copy, check and reset it. Copy works
 * field by field, and since the record has no child collections and only value types and strings,
 * a copy shares nothing changeable with its source. CheckData tests each text field for null and
 * prints one console line per gap, so a newly constructed record yields sixteen lines. The Get...
 * methods format IDX, XParent_IDX, ID and VisitDate for display.
 */
using System;
using System.Collections.ObjectModel;

namespace GaldeLin.CoreVM
{
    public class XMDCure
    {
        public int IDX { get; set; }
        /// <summary>
        /// Parent record index; the constructor sets it to -1, Copy carries it over and ResetIdx
        /// leaves it unchanged.
        /// </summary>
        public int XParent_IDX { get; set; }
        public DateTime? XCreateTime { get; set; }
        public DateTime? XTime { get; set; }
        public int XReadPrvg { get; set; }
        public int XWritePrvg { get; set; }
        public int XCurrent { get; set; }
        public int XStatus { get; set; }
        /// <summary>
        /// A number separate from IDX: GetName and GetIdxName show ID, and ResetIdx leaves it
        /// unchanged.
        /// </summary>
        public int ID { get; set; }
        public DateTime? VisitDate { get; set; }
        public int Seq { get; set; }
        public string? MainApply { get; set; }
        public string? History { get; set; }
        public string? PhysicalExam { get; set; }
        public string? Tongue { get; set; }
        public string? Pulse { get; set; }
        public string? Allergy { get; set; }
        public string? ChemCheck { get; set; }
        public string? Symptom { get; set; }
        public string? CurePlan { get; set; }
        public string? CurrentHandle { get; set; }
        public string? ChineseMDDiag { get; set; }
        public string? WesternMDDiag { get; set; }
        public string? CureMethod { get; set; }
        public string? Drug { get; set; }
        public string? Future { get; set; }
        public string? Note { get; set; }
        /// <summary>
        /// Copied by Copy but not tested by CheckData; stays 0 from construction until set.
        /// </summary>
        public int Doctor_IDX { get; set; }

        /// <summary>
        /// Header defaults shared with the other record types; all sixteen text fields start null,
        /// so CheckData reports each one until it is filled.
        /// </summary>
        public XMDCure()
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
        /// With fIDX false, IDX stays 0 from construction; every other field, VisitDate and
        /// Doctor_IDX included, comes from a, and shared strings keep the copy independent because
        /// .NET strings are immutable.
        /// </summary>
        public static XMDCure Copy(XMDCure a, bool fIDX, bool fChild)
        {
            XMDCure b = new XMDCure();
            if (fIDX) b.IDX = a.IDX;
            b.XParent_IDX = a.XParent_IDX;
            b.XCreateTime = a.XCreateTime;
            b.XTime = a.XTime;
            b.XReadPrvg = a.XReadPrvg;
            b.XWritePrvg = a.XWritePrvg;
            b.XCurrent = a.XCurrent;
            b.XStatus = a.XStatus;
            b.ID = a.ID;
            b.VisitDate = a.VisitDate;
            b.Seq = a.Seq;
            b.MainApply = a.MainApply;
            b.History = a.History;
            b.PhysicalExam = a.PhysicalExam;
            b.Tongue = a.Tongue;
            b.Pulse = a.Pulse;
            b.Allergy = a.Allergy;
            b.ChemCheck = a.ChemCheck;
            b.Symptom = a.Symptom;
            b.CurePlan = a.CurePlan;
            b.CurrentHandle = a.CurrentHandle;
            b.ChineseMDDiag = a.ChineseMDDiag;
            b.WesternMDDiag = a.WesternMDDiag;
            b.CureMethod = a.CureMethod;
            b.Drug = a.Drug;
            b.Future = a.Future;
            b.Note = a.Note;
            b.Doctor_IDX = a.Doctor_IDX;
            return b;
        }
        /// <summary>
        /// A null list gives null; elements are copied in order with the same flags.
        /// </summary>
        public static ObservableCollection<XMDCure>? Copy(ObservableCollection<XMDCure>? aList, bool fIDX, bool fChild)
        {
            if (aList == null) return null;
            ObservableCollection<XMDCure> aR = new ObservableCollection<XMDCure>();
            foreach (XMDCure x in aList)
            {
                aR.Add(Copy(x, fIDX, fChild));
            }
            return aR;
        }

        /// <summary>
        /// Tests fields in declaration order and only for null, so an empty string passes; ID,
        /// VisitDate, Seq and Doctor_IDX aren't tested. Each gap prints its own line naming sFile,
        /// IDX and XParent_IDX.
        /// </summary>
        public static void CheckData(string sFile, XMDCure a, bool fChild)
        {
            if (a.MainApply == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.MainApply is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.History == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.History is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.PhysicalExam == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.PhysicalExam is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.Tongue == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.Tongue is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.Pulse == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.Pulse is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.Allergy == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.Allergy is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.ChemCheck == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.ChemCheck is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.Symptom == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.Symptom is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.CurePlan == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.CurePlan is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.CurrentHandle == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.CurrentHandle is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.ChineseMDDiag == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.ChineseMDDiag is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.WesternMDDiag == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.WesternMDDiag is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.CureMethod == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.CureMethod is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.Drug == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.Drug is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.Future == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.Future is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.Note == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDCure.Note is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
        }
        /// <summary>
        /// A null list is ignored; each record is checked in turn.
        /// </summary>
        public static void CheckData(string sFile, ObservableCollection<XMDCure>? aList, bool fChild)
        {
            if (aList == null) return;
            foreach (XMDCure x in aList)
            {
                CheckData(sFile, x, fChild);
            }
        }

        /// <summary>
        /// Uses ID, not IDX; e.g. ID 42 gives "42".
        /// </summary>
        public string GetName()
        {
            return ID.ToString();
        }
        public string GetIdxName()
        {
            return $"Cure: {IDX}: {XParent_IDX}: {ID}";
        }
        /// <summary>
        /// E.g. IDX 5 under parent 3 gives "Cure:5: 3", with no space after the first colon.
        /// </summary>
        public string GetIdxParent()
        {
            return $"Cure:{IDX}: {XParent_IDX}";
        }
        /// <summary>
        /// VisitDate uses the current culture's default date-time pattern; a null VisitDate leaves
        /// the last part empty, e.g. "5: 3: 42: ".
        /// </summary>
        public string GetHeaderStr()
        {
            return $"{IDX}: {XParent_IDX}: {ID}: {VisitDate}";
        }

        /// <summary>
        /// Sets IDX to -1 in place; ID and XParent_IDX are kept, and a null argument is ignored.
        /// </summary>
        public static void ResetIdx(XMDCure? a)
        {
            if (a == null) return;
            a.IDX = -1;
        }
        public static void ResetIdxAll(ObservableCollection<XMDCure>? aList)
        {
            if (aList == null) return;
            foreach (XMDCure x in aList)
            {
                ResetIdx(x);
            }
        }
    }

}
