using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;

namespace GaldeLin
{
    /// <summary>
    /// A rule net as OExpert reads it from its .json file: the conclusions (the goals FactInputDlg
    /// offers) and the input facts the user answers. The rules themselves are run by the expert
    /// helper program.
    /// </summary>
    public class XRuleNet
    {
        public List<XConclusion> aConclusionList { get; set; }
        public List<InputFact> aInputFactList { get; set; }
        //-------------------------
        public static XRuleNet Load(string sFile)
        {
            using (FileStream fs = File.OpenRead(sFile))
            {
                return (XRuleNet)new DataContractJsonSerializer(typeof(XRuleNet)).ReadObject(fs);
            }
        }
    }
    //-------------------------
    public class XConclusion
    {
        public string conclusion { get; set; }
    }
    //-------------------------
    /// <summary>
    /// One input fact: FactInputDlg lists its options in the row's combo and writes the pick to
    /// value, with its position in ivalue.
    /// </summary>
    public class InputFact
    {
        public string name { get; set; }
        public List<string> options { get; set; }
        public string value { get; set; }
        public int ivalue { get; set; }
        //-------------------------
        public string toStr(string indent)
        {
            return indent + name + ": " + value;
        }
    }
    //-------------------------
    /// <summary>
    /// The input fact as XTrace2 lists it.
    /// </summary>
    public class XInputFact : InputFact
    {
    }
}
