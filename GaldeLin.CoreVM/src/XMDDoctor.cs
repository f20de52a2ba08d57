/*
 * Holds one doctor record with metadata and personal text fields, along with the static copy,
 * console-check and IDX-reset helpers shared by the record types. Copy runs the constructor and
 * then overwrites every field from the source, except that IDX comes across only when fIDX is
 * true. CheckData tests seven string fields for null and writes one console line per failure
 * without throwing. The list overloads iterate over the single-record methods and ignore a null
 * list.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
namespace GaldeLin.CoreVM
{
	public class XMDDoctor
	{
		#region Properties
		public int IDX { get; set; }
		public int XParent_IDX { get; set; }
		public DateTime? XCreateTime { get; set; }
		public DateTime? XTime { get; set; }
		public int XReadPrvg { get; set; }
		public int XWritePrvg { get; set; }
		public int XCurrent { get; set; }
		public int XStatus { get; set; }
		/// <summary>
		/// ID is separate from IDX. Copy always copies ID, but copies IDX only with fIDX, so a copy
		/// made without it keeps ID and has IDX 0.
		/// </summary>
		public int ID { get; set; }
		public string Name { get; set; }
		public string Sex { get; set; }
		/// <summary>
		/// BirthDay is text and Age is a separate int. Nothing here derives one from the other or
		/// keeps them in step.
		/// </summary>
		public string BirthDay { get; set; }
		public int Age { get; set; }
		public string Address { get; set; }
		public string Phone { get; set; }
		public string Note { get; set; }
		public string Speciality { get; set; }
		/// <summary>
		/// Copied as plain text; nothing in this class parses it.
		/// </summary>
		public string LocationIDXStr { get; set; }
		#endregion

		#region Constructor
		public XMDDoctor()
		{
			XParent_IDX = -1;
			XCreateTime = DateTime.Now;
			XTime = DateTime.Now;
			XReadPrvg = 2;
			XWritePrvg = 7;
			XCurrent = 1;
			XStatus = 0;
		}
		#endregion

		#region Methods
		/// <summary>
		/// a must not be null. Every string is shared with the source, which is harmless because
		/// strings are immutable.
		/// </summary>
		public static XMDDoctor Copy(XMDDoctor a, bool fIDX, bool fChild)
		{
			XMDDoctor b = new XMDDoctor();
			if (fIDX) b.IDX = a.IDX;
			b.XParent_IDX = a.XParent_IDX;
			b.XCreateTime = a.XCreateTime;
			b.XTime = a.XTime;
			b.XReadPrvg = a.XReadPrvg;
			b.XWritePrvg = a.XWritePrvg;
			b.XCurrent = a.XCurrent;
			b.XStatus = a.XStatus;
			b.ID = a.ID;
			b.Name = a.Name;
			b.Sex = a.Sex;
			b.BirthDay = a.BirthDay;
			b.Age = a.Age;
			b.Address = a.Address;
			b.Phone = a.Phone;
			b.Note = a.Note;
			b.Speciality = a.Speciality;
			b.LocationIDXStr = a.LocationIDXStr;
			return b;
		}
		public static ObservableCollection<XMDDoctor> Copy(ObservableCollection<XMDDoctor> aList, bool fIDX, bool fChild)
		{
			if (aList == null) return null; else
			{
				ObservableCollection<XMDDoctor> a = new ObservableCollection<XMDDoctor>();
				foreach (var e in aList)
				{
					a.Add(Copy(e, fIDX, fChild));
				}
				return a;
			}
		}
		/// <summary>
		/// Only null fails, so empty strings pass. ID, Age and LocationIDXStr are never tested, and
		/// a record with every string null prints seven lines.
		/// </summary>
		public static void CheckData(string sFile, XMDDoctor a, bool fChild)
		{
			if (a.Name == null) Console.WriteLine("ERROR: {0} MDDoctor.Name is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.Sex == null) Console.WriteLine("ERROR: {0} MDDoctor.Sex is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.BirthDay == null) Console.WriteLine("ERROR: {0} MDDoctor.BirthDay is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.Address == null) Console.WriteLine("ERROR: {0} MDDoctor.Address is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.Phone == null) Console.WriteLine("ERROR: {0} MDDoctor.Phone is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.Note == null) Console.WriteLine("ERROR: {0} MDDoctor.Note is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.Speciality == null) Console.WriteLine("ERROR: {0} MDDoctor.Speciality is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
		}
		public static void CheckData(string sFile, ObservableCollection<XMDDoctor> aList, bool fChild)
		{
			if (aList == null) return;
			foreach (var a in aList) CheckData(sFile, a, fChild); 
		}
		public string GetName()
		{
			return Name;
		}
		public string GetIdxName()
		{
			return "Doctor: " + IDX + ": " + XParent_IDX + ": " + Name;
		}
		public string GetIdxParent()
		{
			return "Doctor" + ":" + IDX + ": " + XParent_IDX;
		}
		public string GetHeaderStr()
		{
			// Null Name becomes empty text. For example, IDX 3, parent -1 and ID 12 with no name
			// give "3: -1: 12: ".
			return IDX + ": " + XParent_IDX + ": " + ID + ": " + Name;
		}
		public static void ResetIdx(XMDDoctor a)
		{
			if (a == null) return;
			a.IDX = -1;
		}
		/// <summary>
		/// A null list returns at once. Each doctor's IDX is set to -1 where it stands.
		/// </summary>
		public static void ResetIdxAll(ObservableCollection<XMDDoctor> aList)
		{
			if (aList == null) return;
			foreach (var a in aList) ResetIdx (a);
		}
		#endregion
	}
}
