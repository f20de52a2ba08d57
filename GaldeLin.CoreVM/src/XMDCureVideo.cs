/*
 * Holds one video record linked to a cure and a patient, and mirrors the image record field for
 * field, except that it has VideoFile in place of ImageFile. Its static helpers make copies, print
 * console lines for missing or non-positive values, and set IDX to -1. Copy first runs the
 * constructor and then overwrites its defaults, so only IDX can keep a default (0).
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
namespace GaldeLin.CoreVM
{
	public class XMDCureVideo
	{
		#region Properties
		public int IDX { get; set; }
		public string sType { get; set; }
		public string XName { get; set; }
		public int XParent_IDX { get; set; }
		public DateTime? XCreateTime { get; set; }
		public DateTime? XTime { get; set; }
		public int XReadPrvg { get; set; }
		public int XWritePrvg { get; set; }
		public int XCurrent { get; set; }
		public int XStatus { get; set; }
		public int CureIDX { get; set; }
		public int PatientID { get; set; }
		public DateTime? VisitDate { get; set; }
		public string State { get; set; }
		public string Note { get; set; }
		public string VideoFile { get; set; }
		#endregion

		#region Constructor
		/// <summary>
		/// The VisitDate and State defaults let a new record pass those checks. sType, XName,
		/// VideoFile and both ids still start empty or 0.
		/// </summary>
		public XMDCureVideo()
		{
			XParent_IDX = -1;
			XCreateTime = DateTime.Now;
			XTime = DateTime.Now;
			XReadPrvg = 2;
			XWritePrvg = 7;
			XCurrent = 1;
			XStatus = 0;
			VisitDate = DateTime.Now;
			State = "Not Specified";
		}
		#endregion

		#region Methods
		/// <summary>
		/// Copies the metadata and the data fields; IDX only when fIDX.
		/// </summary>
		public static XMDCureVideo Copy(XMDCureVideo a, bool fIDX, bool fChild)
		{
			// a must not be null. Every field except IDX is always copied. IDX is copied only when
			// fIDX is true, so otherwise the copy holds 0.
			XMDCureVideo b = new XMDCureVideo();
			if (fIDX) b.IDX = a.IDX;
			b.XParent_IDX = a.XParent_IDX;
			b.XCreateTime = a.XCreateTime;
			b.XTime = a.XTime;
			b.XReadPrvg = a.XReadPrvg;
			b.XWritePrvg = a.XWritePrvg;
			b.XCurrent = a.XCurrent;
			b.XStatus = a.XStatus;
			b.sType = a.sType;
			b.XName = a.XName;
			b.CureIDX = a.CureIDX;
			b.PatientID = a.PatientID;
			b.VisitDate = a.VisitDate;
			b.State = a.State;
			b.Note = a.Note;
			b.VideoFile = a.VideoFile;
			return b;
		}
		/// <summary>
		/// A null list returns null rather than an empty collection, so callers must check before
		/// iterating.
		/// </summary>
		public static ObservableCollection<XMDCureVideo> Copy(ObservableCollection<XMDCureVideo> aList, bool fIDX, bool fChild)
		{
			if (aList == null) return null; else
			{
				ObservableCollection<XMDCureVideo> a = new ObservableCollection<XMDCureVideo>();
				foreach (var e in aList)
				{
					a.Add(Copy(e, fIDX, fChild));
				}
				return a;
			}
		}
		/// <summary>
		/// Seven independent tests, so several lines can print for one record. CureIDX and
		/// PatientID fail at zero or below. VideoFile fails on null or "", and the remaining fields
		/// fail only on null. Example: VideoFile "clip" with PatientID -1 prints one line. a must
		/// not be null.
		/// </summary>
		public static void CheckData(string sFile, XMDCureVideo a, bool fChild)
		{
			if (a.sType == null) Console.WriteLine("ERROR: {0} MDCureVideo.sType is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.XName == null) Console.WriteLine("ERROR: {0} MDCureVideo.XName is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.CureIDX <= 0) Console.WriteLine("ERROR: {0} MDCureVideo.CureIDX is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (string.IsNullOrEmpty(a.VideoFile)) Console.WriteLine("ERROR: {0} MDCureVideo.ImageFile is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.PatientID <= 0) Console.WriteLine("ERROR: {0} MDCureVideo.PatientIDX is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.State == null) Console.WriteLine("ERROR: {0} MDCureVideo.State is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.VisitDate == null) Console.WriteLine("ERROR: {0} MDCureVideo.VisitDate is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
		}
		public static void CheckData(string sFile, ObservableCollection<XMDCureVideo> aList, bool fChild)
		{
			if (aList == null) return;
			foreach (var a in aList) CheckData(sFile, a, fChild); 
		}
		/// <summary>
		/// Returns the IDX number as text, for example "0" for a record copied without its IDX.
		/// </summary>
		public string GetName()
		{
			return IDX.ToString();
		}
		public string GetIdxName()
		{
			// IDX appears twice, as in the image record.
			return "CureVideo: " + IDX + ": " + XParent_IDX + ": " + IDX;
		}
		public string GetIdxParent()
		{
			return "CureVideo" + ":" + IDX + ": " + XParent_IDX;
		}
		public string GetHeaderStr()
		{
			// A null XName or VisitDate contributes empty text, and a non-null VisitDate uses the
			// current culture's date format.
			return IDX + ": " + XParent_IDX + ": " + XName + ": " + VisitDate;
		}
		public static void ResetIdx(XMDCureVideo a)
		{
			if (a == null) return;
			a.IDX = -1;
		}
		/// <summary>
		/// A null list is ignored, while a null element is skipped inside ResetIdx.
		/// </summary>
		public static void ResetIdxAll(ObservableCollection<XMDCureVideo> aList)
		{
			if (aList == null) return;
			foreach (var a in aList) ResetIdx (a);
		}
		#endregion
	}
}
