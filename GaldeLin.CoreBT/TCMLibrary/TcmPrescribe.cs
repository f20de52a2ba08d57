using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Com.Torvilio.TCMLibrary
{
    /// <summary>
    /// One prescription (formula) of the reference. iGrpIDX is the IDX of the prescription section
    /// it belongs to. Texts are kept plain; their X forms mark the subjects as links (see TcmHerbX).
    /// </summary>
    public class TcmPrescribeX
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
        public TcmPrescribeEffect aEffect { get; set; } = new TcmPrescribeEffect();
        public TcmPrescription aPrescription { get; set; } = new TcmPrescription();
    }
    //-------------------------
    public class TcmPrescribeEffect
    {
        public string Administrations { get; set; } = "";
        public string Contraindication { get; set; } = "";
        public string Effect { get; set; } = "";
        public string Indications { get; set; } = "";
        //------
        public string AdministrationsX { get { return BPTCMSubjectMgr.LinkX(Administrations); } }
        public string ContraindicationX { get { return BPTCMSubjectMgr.LinkX(Contraindication); } }
        public string EffectX { get { return BPTCMSubjectMgr.LinkX(Effect); } }
        public string IndicationsX { get { return BPTCMSubjectMgr.LinkX(Indications); } }
    }
    //-------------------------
    public class TcmPrescription
    {
        public string Source { get; set; } = "";
        public string Explanation { get; set; } = "";
        public ObservableCollection<TcmIngredient> Ingredients { get; set; } = new ObservableCollection<TcmIngredient>();
        //------
        public string SourceX { get { return BPTCMSubjectMgr.LinkX(Source); } }
        public string ExplanationX { get { return BPTCMSubjectMgr.LinkX(Explanation); } }
    }
    //-------------------------
    /// <summary>
    /// One line of a prescription, e.g. "Huang Qi 60 g".
    /// </summary>
    public class TcmIngredient
    {
        public string Ingredient { get; set; } = "";
        public string IngredientX { get { return BPTCMSubjectMgr.LinkX(Ingredient); } }
    }
    //-------------------------
    /// <summary>
    /// A chapter of the prescription reference, holding its sections.
    /// </summary>
    public class TcmPrescribeChapterX
    {
        public int IDX { get; set; }
        public string XName { get; set; } = "";
        public ObservableCollection<TcmPrescribeSectionX> aSectionList { get; set; } = new ObservableCollection<TcmPrescribeSectionX>();
    }
    //-------------------------
    /// <summary>
    /// A section: its prescriptions are gathered at load, those whose iGrpIDX is its IDX.
    /// </summary>
    public class TcmPrescribeSectionX
    {
        public int IDX { get; set; }
        public string XName { get; set; } = "";
        [XmlIgnore]
        public ObservableCollection<TcmPrescribeX> aPrescribeList { get; set; } = new ObservableCollection<TcmPrescribeX>();
    }
}
