/*
 * Holds one appointment record as plain settable properties, plus static helpers that copy it or a
 * list of them, print console errors for a missing field, and set identifiers to -1. Copy builds a
 * new object through the constructor and then overwrites every field from the source. The
 * constructor's defaults therefore survive only in IDX, which stays 0 when fIDX is false. Each
 * list overload loops over its single-record version and treats a null list as nothing to do.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
namespace GaldeLin.CoreVM
{
	public class XMDAppointment : IBase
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
		public int ProviderIDX { get; set; }
		public string PatientName { get; set; }
		public int PatientIDX { get; set; }
		public string ProviderName { get; set; }
		public string SchType { get; set; }
		public int LocationIDX { get; set; }
		public string Location { get; set; }
		public string SchDate { get; set; }
		public string SchTime { get; set; }
		public int SchLength { get; set; }
		public string Reason { get; set; }
		public string Note { get; set; }
		public int apptIDX { get; set; }
		public int bookDayIDX { get; set; }
		public int timeSlotGrpIDX { get; set; }
		public DateTime? EffectiveBegin { get; set; }
		public DateTime? EffectiveEnd { get; set; }
		#endregion

		#region Constructor
		/// <summary>
		/// A new record starts with parent -1 and both time fields set to the local clock. IDX is
		/// left at 0 until something assigns it.
		/// </summary>
		public XMDAppointment()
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
		/// a must not be null. When fIDX is false, the copy's IDX stays 0, not -1, so call ResetIdx
		/// afterward if the -1 marker is needed. String fields share references with the source,
		/// which is harmless because strings are immutable.
		/// </summary>
		public static XMDAppointment Copy(XMDAppointment a, bool fIDX, bool fChild)
		{
			XMDAppointment b = new XMDAppointment();
			if (fIDX) b.IDX = a.IDX;
			b.XParent_IDX = a.XParent_IDX;
			// This replaces the constructor's DateTime.Now, so the copy keeps the source's
			// timestamps, including null ones.
			b.XCreateTime = a.XCreateTime;
			b.XTime = a.XTime;
			b.XReadPrvg = a.XReadPrvg;
			b.XWritePrvg = a.XWritePrvg;
			b.XCurrent = a.XCurrent;
			b.XStatus = a.XStatus;
			b.ProviderIDX = a.ProviderIDX;
			b.ProviderName = a.ProviderName;
			b.PatientIDX = a.PatientIDX;
			b.PatientName = a.PatientName;
			b.SchType = a.SchType;
			b.LocationIDX = a.LocationIDX;
			b.Location = a.Location;
			b.SchDate = a.SchDate;
			b.SchTime = a.SchTime;
			b.SchLength = a.SchLength;
			b.Reason = a.Reason;
			b.Note = a.Note;
			b.apptIDX = a.apptIDX;
			b.bookDayIDX = a.bookDayIDX;
			b.timeSlotGrpIDX = a.timeSlotGrpIDX;
			b.EffectiveBegin = a.EffectiveBegin;
			b.EffectiveEnd = a.EffectiveEnd;
			return b;
		}
		/// <summary>
		/// A null list returns null rather than an empty list. A null element throws inside the
		/// single-record Copy.
		/// </summary>
		public static ObservableCollection<XMDAppointment> Copy(ObservableCollection<XMDAppointment> aList, bool fIDX, bool fChild)
		{
			if (aList == null) return null; else
			{
				ObservableCollection<XMDAppointment> a = new ObservableCollection<XMDAppointment>();
				foreach (var e in aList)
				{
					a.Add(Copy(e, fIDX, fChild));
				}
				return a;
			}
		}
		/// <summary>
		/// Only ProviderName is tested. A failure is reported as a console line and never thrown,
		/// so the caller sees no result. a must not be null, and sFile only labels the message.
		/// </summary>
		public static void CheckData(string sFile, XMDAppointment a, bool fChild)
		{
			if (a.ProviderName == null) Console.WriteLine("ERROR: {0} MDAppointment.ProviderName is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
		}
		public static void CheckData(string sFile, ObservableCollection<XMDAppointment> aList, bool fChild)
		{
			if (aList == null) return;
			foreach (var a in aList) CheckData(sFile, a, fChild); 
		}
		/// <summary>
		/// A null ProviderName concatenates as empty text. For example, ProviderIDX 5 with a null
		/// name gives "5: ".
		/// </summary>
		public string GetName()
		{
			return ProviderIDX + ": " + ProviderName;
		}
		public string GetFullName()
		{
			return ProviderName;
		}
		public string GetIdxName()
		{
			return "MDAppointment: " + IDX + ": " + ProviderIDX + ": " + ProviderName;
		}
		public string GetIdxParent()
		{
			return "MDAppointment" + ":" + IDX + ": " + XParent_IDX;
		}
		public string GetHeaderStr()
		{
			return IDX + ": " + XParent_IDX + ": " + ProviderIDX;
		}
		public static void ResetIdx(XMDAppointment a)
		{
			if (a == null) return;
			a.IDX = -1;
		}
		/// <summary>
		/// Each record is changed in place; the list itself is not replaced or reordered.
		/// </summary>
		public static void ResetIdxAll(ObservableCollection<XMDAppointment> aList)
		{
			if (aList == null) return;
			foreach (var a in aList) ResetIdx (a);
		}
		#endregion
	}
}
