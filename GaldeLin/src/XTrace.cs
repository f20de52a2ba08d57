/*
 * Two parallel holders each keep a list of facts and render it as text, one CRLF-led line per
 * fact, built by the fact's own toStr with a two-space indent.
 */
using System.Collections.Generic;

namespace GaldeLin
{
  public class XTrace
  {
        public List<InputFact> aInputFactList;
        /// <summary>
        /// The list stays null here, so it must be assigned before toStr runs.
        /// </summary>
        public XTrace()
        {
        }
        public XTrace(List<InputFact> inputFactList)
        {
            // Keeps the caller's list itself, so later changes to it appear in toStr.
            aInputFactList = inputFactList;
        }
        public string toStr()
        {
            string str = "";
            foreach (InputFact inputF in aInputFactList)
            {
                // Each fact gets a leading break, so two facts yield "\r\nA\r\nB" and an empty
                // list yields "".
                str += "\r\n" + inputF.toStr("  ");
            }
            return str;
        }
    }

  public class XTrace2
  {
        public List<XInputFact> aXInputFactList;
        public XTrace2()
        {
        }
        public XTrace2(List<XInputFact> inputFactList)
        {
            aXInputFactList = inputFactList;
        }
        public string toStr()
        {
            string str = "";
            foreach (XInputFact inputF in aXInputFactList)
            {
                str += "\r\n" + inputF.toStr("  ");
            }
            return str;
        }
    }
}
