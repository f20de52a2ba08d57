/*
 * Holds a discussion entry that can own a nested list of entries of the same type, forming a tree.
 * Copy and CheckData descend into that list only when fChild is true, with each pair of overloads
 * calling the other: a record calls its child list, and the list calls each record. ResetIdx
 * always walks the whole subtree, whatever the flags are. The other helpers match the sibling
 * record types.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
namespace GaldeLin.CoreVM
{
	public class XMDDiscussion : IBase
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
		public int MDDiscussionCategory_IDX { get; set; }
		public int User_IDX { get; set; }
		public string Author { get; set; }
		public int Rating { get; set; }
		public string Subject { get; set; }
		public string Description { get; set; }
		public string PictureFileName { get; set; }
		public string VideoFileName { get; set; }
		/// <summary>
		/// This child list is not created by the constructor, so it is null until assigned, and
		/// every helper that reads it accepts null.
		/// </summary>
		public ObservableCollection<XMDDiscussion> aMDDiscussion { get; set; }
		#endregion

		#region Constructor
		public XMDDiscussion()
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
		/// With fChild false, the copy has no child list (null); it is neither shared with the
		/// source nor empty. With fChild true, the subtree is rebuilt to any depth with fIDX
		/// applied at every level. The children must form a tree, because an entry that reaches
		/// itself would recurse without end.
		/// </summary>
		public static XMDDiscussion Copy(XMDDiscussion a, bool fIDX, bool fChild)
		{
			XMDDiscussion b = new XMDDiscussion();
			if (fIDX) b.IDX = a.IDX;
			b.XParent_IDX = a.XParent_IDX;
			b.XCreateTime = a.XCreateTime;
			b.XTime = a.XTime;
			b.XReadPrvg = a.XReadPrvg;
			b.XWritePrvg = a.XWritePrvg;
			b.XCurrent = a.XCurrent;
			b.XStatus = a.XStatus;
			b.MDDiscussionCategory_IDX = a.MDDiscussionCategory_IDX;
			b.User_IDX = a.User_IDX;
			b.Author = a.Author;
			b.Rating = a.Rating;
			b.Subject = a.Subject;
			b.Description = a.Description;
			b.PictureFileName = a.PictureFileName;
			b.VideoFileName = a.VideoFileName;
			if (fChild) {
				b.aMDDiscussion = Copy(a.aMDDiscussion, fIDX, fChild);
			}
			return b;
		}
		public static ObservableCollection<XMDDiscussion> Copy(ObservableCollection<XMDDiscussion> aList, bool fIDX, bool fChild)
		{
			if (aList == null) return null; else
			{
				ObservableCollection<XMDDiscussion> a = new ObservableCollection<XMDDiscussion>();
				foreach (var e in aList)
				{
					a.Add(Copy(e, fIDX, fChild));
				}
				return a;
			}
		}
		/// <summary>
		/// The child checks run after this entry's own three, so console lines come out
		/// depth-first. Example: an entry with a null Subject and one child with a null Author
		/// prints the parent's line first.
		/// </summary>
		public static void CheckData(string sFile, XMDDiscussion a, bool fChild)
		{
			if (a.Author == null) Console.WriteLine("ERROR: {0} MDDiscussion.Author is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.Subject == null) Console.WriteLine("ERROR: {0} MDDiscussion.Subject is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (a.Description == null) Console.WriteLine("ERROR: {0} MDDiscussion.Description is null. => IDX:{1} XParent_IDX:{2}", sFile, a.IDX, a.XParent_IDX);
			if (fChild)
			{
				CheckData(sFile, a.aMDDiscussion, fChild);
			}
		}
		public static void CheckData(string sFile, ObservableCollection<XMDDiscussion> aList, bool fChild)
		{
			if (aList == null) return;
			foreach (var a in aList) CheckData(sFile, a, fChild); 
		}
		public string GetName()
		{
			return User_IDX.ToString();
		}
		public string GetIdxName()
		{
			return "MDDiscussion: " + IDX + ": " + XParent_IDX + ": " + User_IDX;
		}
		public string GetIdxParent()
		{
			return "MDDiscussion" + ":" + IDX + ": " + XParent_IDX;
		}
		public string GetHeaderStr()
		{
			return IDX + ": " + XParent_IDX + ": " + User_IDX;
		}
		/// <summary>
		/// Sets IDX to -1 on this entry and every descendant through ResetIdxAll. Unlike Copy and
		/// CheckData, no flag limits it to the top level.
		/// </summary>
		public static void ResetIdx(XMDDiscussion a)
		{
			if (a == null) return;
			a.IDX = -1;
			ResetIdxAll(a.aMDDiscussion);
		}
		/// <summary>
		/// A null list or a null element is skipped, so entries without children end the recursion.
		/// </summary>
		public static void ResetIdxAll(ObservableCollection<XMDDiscussion> aList)
		{
			if (aList == null) return;
			foreach (var a in aList) ResetIdx (a);
		}
		#endregion
	}
}
