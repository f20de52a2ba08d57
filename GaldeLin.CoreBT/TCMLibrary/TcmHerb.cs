using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Com.Torvilio.TCMLibrary
{
    /// <summary>
    /// One herb of the reference. iGrpIDX is the IDX of the herb section it belongs to. Each text
    /// is kept plain (what the editor saves); its X form, which the ActionText boxes show, marks
    /// the subjects in it as links and is worked out when read.
    /// </summary>
    public class TcmHerbX
    {
        //-------------------------
        // Properties
        //-------------------------
        public int IDX { get; set; }
        public int iGrpIDX { get; set; }
        public string XName { get; set; } = "";
        public string ChineseName { get; set; } = "";
        public string Name { get; set; } = "";
        public string SrcUrl { get; set; } = "";
        public List<string> aImageFiles { get; set; } = new List<string>();
        public TcmHerbEffect aEffect { get; set; } = new TcmHerbEffect();
        public TcmHerbProcessing aProcessing { get; set; } = new TcmHerbProcessing();
        //-------------------------
        // Class Methods
        //-------------------------
        /// <summary>
        /// The position of the herb with this IDX in the list, -1 when absent.
        /// </summary>
        public static int Find(ObservableCollection<TcmHerbX> aList, int idx)
        {
            for (int i = 0; i < aList.Count; i++)
            {
                if (aList[i].IDX == idx) return i;
            }
            return -1;
        }
    }
    //-------------------------
    public class TcmHerbEffect
    {
        public string Property { get; set; } = "";
        public string Actions { get; set; } = "";
        public string Indications { get; set; } = "";
        public string DosageAdmit { get; set; } = "";
        public string Sources { get; set; } = "";
        public string Cautions { get; set; } = "";
        //------
        public string PropertyX { get { return BPTCMSubjectMgr.LinkX(Property); } }
        public string ActionsX { get { return BPTCMSubjectMgr.LinkX(Actions); } }
        public string IndicationsX { get { return BPTCMSubjectMgr.LinkX(Indications); } }
        public string DosageAdmitX { get { return BPTCMSubjectMgr.LinkX(DosageAdmit); } }
        public string SourcesX { get { return BPTCMSubjectMgr.LinkX(Sources); } }
        public string CautionsX { get { return BPTCMSubjectMgr.LinkX(Cautions); } }
    }
    //-------------------------
    public class TcmHerbProcessing
    {
        public string Origin { get; set; } = "";
        public string Location { get; set; } = "";
        public string Harvest { get; set; } = "";
        public string RealSmellTaste { get; set; } = "";
        public string BestQuality { get; set; } = "";
        public string Processing { get; set; } = "";
        //------
        public string OriginX { get { return BPTCMSubjectMgr.LinkX(Origin); } }
        public string LocationX { get { return BPTCMSubjectMgr.LinkX(Location); } }
        public string HarvestX { get { return BPTCMSubjectMgr.LinkX(Harvest); } }
        public string RealSmellTasteX { get { return BPTCMSubjectMgr.LinkX(RealSmellTaste); } }
        public string BestQualityX { get { return BPTCMSubjectMgr.LinkX(BestQuality); } }
        public string ProcessingX { get { return BPTCMSubjectMgr.LinkX(Processing); } }
    }
    //-------------------------
    /// <summary>
    /// A chapter of the herb reference, holding its sections.
    /// </summary>
    public class TcmHerbChapterX
    {
        public int IDX { get; set; }
        public string XName { get; set; } = "";
        public ObservableCollection<TcmHerbSectionX> aSectionList { get; set; } = new ObservableCollection<TcmHerbSectionX>();
    }
    //-------------------------
    /// <summary>
    /// A section: its herbs are not stored with it but gathered at load, those whose iGrpIDX is
    /// its IDX.
    /// </summary>
    public class TcmHerbSectionX
    {
        public int IDX { get; set; }
        public string XName { get; set; } = "";
        [XmlIgnore]
        public ObservableCollection<TcmHerbX> aTcmHerbXList { get; set; } = new ObservableCollection<TcmHerbX>();
    }
}
