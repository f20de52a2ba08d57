using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// One store ("BT"): the folder dir/name, holding one XML file per record type, written with
    /// XmlSerializer. BPAppMgr and BPTcmMgr each open one.
    /// </summary>
    public class XBTStore
    {
        public string Folder { get; private set; }
        //-------------------------
        public XBTStore(string dir, string name)
        {
            Folder = Path.Combine(dir ?? "", name ?? "");
            Directory.CreateDirectory(Folder);
        }
        //-------------------------
        private string FileOf(string table)
        {
            return Path.Combine(Folder, table + ".xml");
        }
        //-------------------------
        /// <summary>
        /// The records of one table; a missing file gives an empty list.
        /// </summary>
        public List<T> Load<T>(string table)
        {
            string sFile = FileOf(table);
            if (!File.Exists(sFile)) return new List<T>();
            using (FileStream fs = File.OpenRead(sFile))
            {
                return (List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(fs) ?? new List<T>();
            }
        }
        //-------------------------
        /// <summary>
        /// Writes the whole table at once, through a temporary file so a failed write keeps the old one.
        /// </summary>
        public void Write<T>(string table, IEnumerable<T> aList)
        {
            string sFile = FileOf(table);
            string sTmp = sFile + ".tmp";
            using (FileStream fs = File.Create(sTmp))
            {
                new XmlSerializer(typeof(List<T>)).Serialize(fs, new List<T>(aList));
            }
            if (File.Exists(sFile)) File.Delete(sFile);
            File.Move(sTmp, sFile);
        }
        //-------------------------
        // The managers' lists: every record type has an int IDX, 0 or less until stored.
        //-------------------------
        private static int IdxOf<T>(T a)
        {
            return (int)typeof(T).GetProperty("IDX").GetValue(a);
        }
        //-------------------------
        /// <summary>
        /// Clears the list and refills it from the table, so the list keeps its instance.
        /// </summary>
        public void LoadInto<T>(string table, ObservableCollection<T> aList)
        {
            aList.Clear();
            foreach (T a in Load<T>(table)) aList.Add(a);
        }
        //-------------------------
        /// <summary>
        /// The list's own record with this IDX, or null.
        /// </summary>
        public static T Find<T>(IEnumerable<T> aList, int idx) where T : class
        {
            foreach (T a in aList)
            {
                if (IdxOf(a) == idx) return a;
            }
            return null;
        }
        //-------------------------
        /// <summary>
        /// A record with IDX &lt;= 0 gets the next free IDX and joins the list (unless a grid already
        /// put it there); any other replaces the entry with its IDX. Only this record's row is
        /// written, so a shown record saved as new leaves its stored row in place, and in the list
        /// that stored row (the one stored row the list lacks) takes the record's place while the
        /// record moves to the end, as in the file. Returns the IDX.
        /// </summary>
        public int Save<T>(string table, ObservableCollection<T> aList, T a) where T : class
        {
            int idx = IdxOf(a);
            List<T> aRows = Load<T>(table);
            if (idx <= 0)
            {
                idx = 1;
                foreach (T x in aList.Concat(aRows)) idx = Math.Max(idx, IdxOf(x) + 1);
                typeof(T).GetProperty("IDX").SetValue(a, idx);
                int i = aList.IndexOf(a);
                HashSet<int> aListed = new HashSet<int>(aList.Select(x => IdxOf(x)));
                List<T> aGone = aRows.FindAll(x => !aListed.Contains(IdxOf(x)));
                T stored = i >= 0 && aGone.Count == 1 ? aGone[0] : null;
                if (stored != null) aList[i] = stored;
                if (!aList.Contains(a)) aList.Add(a);
            }
            else
            {
                T old = Find(aList, idx);
                if (old == null) aList.Add(a);
                else aList[aList.IndexOf(old)] = a;
            }
            int n = aRows.FindIndex(x => IdxOf(x) == idx);
            if (n < 0) aRows.Add(a);
            else aRows[n] = a;
            Write(table, aRows);
            return idx;
        }
        //-------------------------
        public bool Delete<T>(string table, ObservableCollection<T> aList, int idx) where T : class
        {
            T old = Find(aList, idx);
            if (old != null) aList.Remove(old);
            List<T> aRows = Load<T>(table);
            bool fStored = aRows.RemoveAll(x => IdxOf(x) == idx) > 0;
            if (fStored) Write(table, aRows);
            return old != null || fStored;
        }
        //-------------------------
        /// <summary>
        /// A filter's text criterion: "" (or null) is off, else it must occur in the field.
        /// </summary>
        public static bool Match(string sField, string sWant)
        {
            return string.IsNullOrEmpty(sWant) || (sField != null && sField.Contains(sWant));
        }
    }
}
