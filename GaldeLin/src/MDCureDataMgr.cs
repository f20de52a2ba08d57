/*
 * Filters the cure records held in CoreBT.BPXMDCureMgr.aXMDCureList into new collections for
 * display. GetCureByFilter searches sixteen text fields of each record, and GetCureByFilterH
 * matches records by positional criteria; both read the source list directly. GetAllCure copies
 * the source reference into aXMDCureList, which FindMDCure searches, so GetAllCure must run before
 * FindMDCure. FindMDCure also leaves its match in aXMDCure.
 */
using System;

using GaldeLin.CoreVM;
using System.Collections.ObjectModel;

namespace GaldeLin
{
    /// <summary>
    /// 管理主MD列表數據
    /// </summary>
    public class MDCureDataMgr
    {
        /// <summary>
        /// Null until GetAllCure runs, then the same collection object as the source list.
        /// </summary>
        public static ObservableCollection<XMDCure> aXMDCureList = null; //cureList, visitList
        public static String ServiceError = "";

        /// <summary>
        /// Holds the last record found by FindMDCure; a failed search leaves it unchanged.
        /// </summary>
        public static XMDCure aXMDCure = null;

        public MDCureDataMgr()
        {
        }

        public static ObservableCollection<XMDCure> GetAllCure()
        {
            // Hands out the source collection itself, so items added or removed through either
            // name are seen by both.
            aXMDCureList = CoreBT.BPXMDCureMgr.aXMDCureList;
            return aXMDCureList;
        }
        public static ObservableCollection<XMDCure> GetCureByFilter(int iBegID, String sFilter, int current)
        {
            // Returns null rather than an empty list when the source is not loaded.
            if (CoreBT.BPXMDCureMgr.aXMDCureList == null) return null;
            ObservableCollection<XMDCure> aList = new ObservableCollection<XMDCure>();
            // A filter containing '|' is an OR of its pieces; otherwise the pieces split on '%'
            // and ',' must all appear. Records are first limited to IDX >= iBegID (skipped when
            // iBegID <= 0) and to XCurrent == current (skipped when current < 0). Example:
            // "cough|fever" keeps a record if any of its text fields contains either word.
            if (sFilter.IndexOf("|") >= 0)
            { //or match
                // Empty pieces, as from "a||b" or a saved query's blank parts, are left out.
                String[] wants = sFilter.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                // The sixteen fields are tried in turn, and bincluded skips the rest once one
                // matches, so each record is added at most once. Null or empty fields never match.
                foreach (XMDCure aCure in CoreBT.BPXMDCureMgr.aXMDCureList)
                {
                    if ((iBegID <= 0 || aCure.IDX >= iBegID)
                        && (current < 0 || aCure.XCurrent == current))
                    {
                    }
                    else
                    {
                        continue;
                    }
                    bool bincluded = false;
                    if (XStr.StrOrMatch(aCure.MainApply, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.History, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.PhysicalExam, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.Tongue, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.Pulse, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.Allergy, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.ChemCheck, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.Symptom, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.CurePlan, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.CurrentHandle, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.ChineseMDDiag, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.WesternMDDiag, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.CureMethod, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.Drug, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.Future, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrOrMatch(aCure.Note, wants))
                    { 
                        aList.Add(aCure);
                        bincluded = true;
                    }
                }
            }
            else
            { //and match
                // Unlike the OR branch, empty pieces are kept. An empty piece is found in any
                // string, so "cough,,fever" behaves like "cough,fever".
                char[] delim = { '%', ',' };
                String[] wants = sFilter.Split(delim);
                foreach (XMDCure aCure in CoreBT.BPXMDCureMgr.aXMDCureList)
                {
                    if ((iBegID <= 0 || aCure.IDX >= iBegID)
                        && (current < 0 || aCure.XCurrent == current))
                    {
                    }
                    else
                    {
                        continue;
                    }
                    // All pieces must occur in the same field. With "cough,fever", a record whose
                    // Symptom holds only "cough" and whose Note holds only "fever" is not added.
                    bool bincluded = false;
                    if (XStr.StrAndMatch(aCure.MainApply, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.History, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.PhysicalExam, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.Tongue, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.Pulse, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.Allergy, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.ChemCheck, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.Symptom, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.CurePlan, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.CurrentHandle, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.ChineseMDDiag, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.WesternMDDiag, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.CureMethod, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.Drug, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.Future, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                    if (!bincluded && XStr.StrAndMatch(aCure.Note, wants))
                    {
                        aList.Add(aCure);
                        bincluded = true;
                    }
                }
            }
            // The new collection holds references to the source records, so edits to a record show
            // in both lists.
            return aList;
        }
        /// <summary>
        /// ID is for line line of table key
        /// </summary>
        public static ObservableCollection<XMDCure> GetCureByFilterH(int iBegID, String sFilter, int current)
        {
            // An empty filter returns every record without checking current. Otherwise the filter
            // is read by position as "IDX|ID|visit date|Seq|text". A record is kept if any given
            // criterion hits, then dropped if current >= 0 and its XCurrent differs.
            if (CoreBT.BPXMDCureMgr.aXMDCureList == null) return null;
            ObservableCollection<XMDCure> aList = new ObservableCollection<XMDCure>();
            if (String.IsNullOrEmpty(sFilter))
            {
                foreach (XMDCure aCure in CoreBT.BPXMDCureMgr.aXMDCureList)
                {
                    aList.Add(aCure);
                }
                return aList;
            }
            else
            { //byIDX&byMemb&byVisitDate&bySeq
                // These defaults leave a criterion off when its position is absent: negative
                // numbers, DateTime.MinValue and null text.
                int iMemb = -1;
                DateTime dtVisit = DateTime.MinValue;
                int iSeq = -1;
                String fullText = null;
                int findIDX = -1;
                String[] requirements = sFilter.Split('|');
                // Split always returns at least one piece, so only the first position is sure to
                // exist. Example: "5|7" keeps records with IDX 5 or ID 7.
                findIDX = WHelper.GetInt32(requirements[0]);
                if (requirements.Length > 1) iMemb = WHelper.GetInt32(requirements[1]);
                if (requirements.Length > 2) dtVisit = WHelper.GetDateTimeX(requirements[2]);
                if (requirements.Length > 3) iSeq = WHelper.GetInt32(requirements[3]);
                if (requirements.Length > 4) fullText = requirements[4];
                foreach (XMDCure aCure in CoreBT.BPXMDCureMgr.aXMDCureList)
                {
                    bool bFound = false;
                    if (findIDX >= 0 && aCure.IDX == findIDX) bFound = true;
                    if (iMemb >= 0 && aCure.ID == iMemb) bFound = true;
                    // The visit's day is matched, whatever its time of day.
                    if (dtVisit != DateTime.MinValue && aCure.VisitDate?.Date == dtVisit.Date) bFound = true;
                    if (iSeq >= 0 && aCure.Seq == iSeq) bFound = true;
                    // The free text is looked for only in History, as a case-sensitive substring.
                    if (!String.IsNullOrEmpty(fullText))
                    {
                        if (aCure.History.IndexOf(fullText) >= 0)
                        {
                            bFound = true;
                        }
                    }
                    // This check runs after matching and overrides it, so a matched record with
                    // another XCurrent is left out.
                    if (current >= 0 && aCure.XCurrent != current)
                    {
                        continue;
                    }
                    if (bFound && !aList.Contains(aCure)) aList.Add(aCure);
                }
            }
            return aList;
        }
        /// <summary>
        /// Finds the first record with this IDX by linear search, or returns null when none
        /// matches.
        /// </summary>
        public static XMDCure FindMDCure(int IDX)
        {
            foreach (XMDCure aCure in aXMDCureList)
            {
                if (aCure.IDX == IDX)
                {
                    aXMDCure = aCure;
                    return aCure;
                }
            }
            return null;
        }
    }
}
