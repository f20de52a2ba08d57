/*
 * Holds one discussion category record with metadata, a user id, a rating and two text fields. Its
 * static helpers copy a record or a list, print console lines when Name or Description is null,
 * and set IDX to -1. Copy runs the constructor and then overwrites every field from the source,
 * leaving IDX at 0 unless fIDX is true. The list overloads just loop over the single-record
 * versions.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
namespace GaldeLin.CoreVM
{
	public class XMDDiscussionCategory : IBase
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
		public int User_IDX { get; set; }
		public int Rating { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		#endregion

		#region Constructor
		/// <summary>
		/// Only the shared metadata gets defaults. Name and Description start null, so a fresh
		/// record fails both of its checks.
		/// </summary>
		public XMDDiscussionCategory()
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
		/// a must not be null. The copy keeps the source's timestamps and privilege values instead
		/// of the constructor's defaults.
		/// </summary>
		public static XMDDiscussionCategory Copy(XMDDiscussionCategory a, bool fIDX, bool fChild)
		{
			XMDDiscussionCategory b = new XMDDiscussionCategory();
			if (fIDX) b.IDX = a.IDX;
			b.XParent_IDX = a.XParent_IDX;
			b.XCreateTime = a.XCreateTime;
			b.XTime = a.XTime;
			b.XReadPrvg = a.XReadPrvg;
			b.XWritePrvg = a.XWritePrvg;
			b.XCurrent = a.XCurrent;
			b.XStatus = a.XStatus;
			b.User_IDX = a.User_IDX;
			b.Rating = a.Rating;
			b.Name = a.Name;
			b.Description = a.Description;
			return b;
		}
		/// <summary>
		/// Returns null for a null list. Each element is copied independently in the original
		/// order.
		/// </summary>
		public static ObservableCollection<XMDDiscussionCategory> Copy(ObservableCollection<XMDDiscussionCategory> aList, bool fIDX, bool fChild)
		{
			if (aList == null) return null; else
			{
				ObservableCollection<XMDDiscussionCategory> a = new ObservableCollection<XMDDiscussionCategory>();
				foreach (var e in aList)
				{
					a.Add(Copy(e, fIDX, fChild));
				}
				return a;
			}
		}
		/// <summary>
		/// Only the two strings are tested, and only for null, so an empty Name passes. User_IDX
		/// and Rating are not checked at all.
		/// </summary>
		public static void CheckData(string sFile, XMDDiscussionCategory a, bool fChild)
		{
			if (a.Name == null) Console.WriteLine("ERROR: {0} MDDiscussionCategory.Name is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.Description == null) Console.WriteLine("ERROR: {0} MDDiscussionCategory.Description is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
		}
		public static void CheckData(string sFile, ObservableCollection<XMDDiscussionCategory> aList, bool fChild)
		{
			if (aList == null) return;
			foreach (var a in aList) CheckData(sFile, a, fChild); 
		}
		/// <summary>
		/// The name text is the user id, not Name. For example, a default record gives "0".
		/// </summary>
		public string GetName()
		{
			return User_IDX.ToString();
		}
		public string GetIdxName()
		{
			return "MDDiscussionCategory: " + IDX + ": " + XParent_IDX + ": " + User_IDX;
		}
		public string GetIdxParent()
		{
			return "MDDiscussionCategory" + ":" + IDX + ": " + XParent_IDX;
		}
		public string GetHeaderStr()
		{
			return IDX + ": " + XParent_IDX + ": " + User_IDX;
		}
		public static void ResetIdx(XMDDiscussionCategory a)
		{
			if (a == null) return;
			a.IDX = -1;
		}
		/// <summary>
		/// A null list does nothing. Otherwise each category's IDX becomes -1 in place.
		/// </summary>
		public static void ResetIdxAll(ObservableCollection<XMDDiscussionCategory> aList)
		{
			if (aList == null) return;
			foreach (var a in aList) ResetIdx (a);
		}
		#endregion
	}
}
