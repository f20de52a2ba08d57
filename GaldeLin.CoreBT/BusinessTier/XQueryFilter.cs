namespace PatientMgmt.BusinessTier
{
    /// <summary>
    /// A saved query of a filter window: QString holds the criteria joined by '|', AndOr one
    /// '0'/'1' flag per criterion, and QType the window ("MDCure").
    /// </summary>
    public class XQueryFilter
    {
        public int IDX { get; set; }
        public string QName { get; set; }
        public string QType { get; set; }
        public string AndOr { get; set; }
        public string QString { get; set; }
        public int XCurrent { get; set; }
        public int XStatus { get; set; }
    }
}
