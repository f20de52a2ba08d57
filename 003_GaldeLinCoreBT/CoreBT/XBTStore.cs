using System;
using System.Collections.Generic;
using System.IO;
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
    }
}
