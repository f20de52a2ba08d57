/*
 * Plain property holders for list rows: one for a patient (ID, name, sex, age) and one for a visit
 * (date, sequence, tongue, pulse, history), each with an IDX value.
 */
namespace GaldeLin
{
    public class LVPATIENTLISTDATA
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Sex { get; set; }
        public int Age { get; set; }
        public int IDX { get; set; }
    }

    public class LVPATIENTCURELISTDATA
    {
        public int ID { get; set; }
        public string VisitDate { get; set; }
        public int Seq { get; set; }
        public string Tongue { get; set; }
        public string Pulse { get; set; }
        public string History { get; set; }
        public int IDX { get; set; }
    }
}
