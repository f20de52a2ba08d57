/*
 * Holds one image record linked to a cure and a patient, with the same copy, console-check and
 * IDX-reset helpers as the other record types. The constructor fills VisitDate and State, so a
 * fresh record passes those two checks. Copy then overwrites every field from the source.
 * CheckData reads a record field by field and only writes console lines; it neither throws nor
 * returns a result.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
namespace GaldeLin.CoreVM
{
	public class XMDCureImage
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
		public string ImageFile { get; set; }
		#endregion

		#region Constructor
		/// <summary>
		/// Unlike the metadata-only defaults elsewhere, VisitDate and State are set here. A bare
		/// new record still fails the sType, XName, CureIDX, PatientID and ImageFile checks.
		/// </summary>
		public XMDCureImage()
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
		public static XMDCureImage Copy(XMDCureImage a, bool fIDX, bool fChild)
		{
			// The constructor's VisitDate and State defaults are replaced by the source's values.
			// A source with a null State therefore yields a copy with a null State.
			XMDCureImage b = new XMDCureImage();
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
			b.ImageFile = a.ImageFile;
			return b;
		}
		/// <summary>
		/// A null list returns null. A null element throws when the single-record Copy reads from
		/// it.
		/// </summary>
		public static ObservableCollection<XMDCureImage> Copy(ObservableCollection<XMDCureImage> aList, bool fIDX, bool fChild)
		{
			if (aList == null) return null; else
			{
				ObservableCollection<XMDCureImage> a = new ObservableCollection<XMDCureImage>();
				foreach (var e in aList)
				{
					a.Add(Copy(e, fIDX, fChild));
				}
				return a;
			}
		}
		/// <summary>
		/// Each test runs on its own, so one record can print up to seven lines. The int fields
		/// count as missing when zero or negative, since an int cannot be null. ImageFile also
		/// fails on an empty string, while the other strings fail only on null. Example: CureIDX 0,
		/// PatientID 3 and ImageFile "" print two lines.
		/// </summary>
		public static void CheckData(string sFile, XMDCureImage a, bool fChild)
		{
			if (a.sType == null) Console.WriteLine("ERROR: {0} MDCureImage.sType is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.XName == null) Console.WriteLine("ERROR: {0} MDCureImage.XName is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.CureIDX <= 0) Console.WriteLine("ERROR: {0} MDCureImage.CureIDX is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (string.IsNullOrEmpty(a.ImageFile)) Console.WriteLine("ERROR: {0} MDCureImage.ImageFile is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.PatientID <= 0) Console.WriteLine("ERROR: {0} MDCureImage.PatientIDX is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.State == null) Console.WriteLine("ERROR: {0} MDCureImage.State is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.VisitDate == null) Console.WriteLine("ERROR: {0} MDCureImage.VisitDate is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
		}
		public static void CheckData(string sFile, ObservableCollection<XMDCureImage> aList, bool fChild)
		{
			if (aList == null) return;
			foreach (var a in aList) CheckData(sFile, a, fChild); 
		}
		public string GetName()
		{
			// A copy made with fIDX false shows "0" here.
			return IDX.ToString();
		}
		public string GetIdxName()
		{
			return "CureImage: " + IDX + ": " + XParent_IDX + ": " + IDX;
		}
		public string GetIdxParent()
		{
			return "CureImage" + ":" + IDX + ": " + XParent_IDX;
		}
		public string GetHeaderStr()
		{
			// VisitDate is formatted with DateTime's culture-dependent ToString, and a null XName
			// or VisitDate becomes empty text. Example: IDX 4, parent -1 and no name give "4: -1:
			// : " followed by the date.
			return IDX + ": " + XParent_IDX + ": " + XName + ": " + VisitDate;
		}
		public static void ResetIdx(XMDCureImage a)
		{
			if (a == null) return;
			a.IDX = -1;
		}
		/// <summary>
		/// A null list is ignored. Each record's IDX is set to -1 in place.
		/// </summary>
		public static void ResetIdxAll(ObservableCollection<XMDCureImage> aList)
		{
			if (aList == null) return;
			foreach (var a in aList) ResetIdx (a);
		}
		#endregion
	}
}
