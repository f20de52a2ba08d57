/*
 * String helpers for text that embeds tags written as "<<text@target>>". They can list each tag's
 * text, strip the markup, split comma-separated tagged items into a dictionary, or turn tags into
 * HTML anchors. GetDBTagStr, RemoveDBTag and ToHTML each feed their single-tag partner's result
 * back into it. The partner rewrites only the first "<<" that has a later ">>" and an '@' between
 * them, so the loop ends once no such tag is left. Smaller helpers build padding and test a string
 * for all or any of several substrings.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GaldeLin
{
    public static class XStr
    {
        /// <summary>
        /// Returns the text from skey, or from just past it when removeKey is true, up to but not
        /// including the next send. If send is absent, the rest of the string is returned; a
        /// missing key gives null. Example: "a=1;b=2" with key "b=", send ";" and removeKey true
        /// gives i = 4 + 2 = 6; no ";" follows, so the result is "2".
        /// </summary>
        public static String GetSubstr(String sstr, String skey, String send, bool removeKey)
        {
            if (sstr == null) return null;
            int i = sstr.IndexOf(skey);
            if (i < 0) return null;
            if (removeKey) i += skey.Length;
            // Without removeKey the search for send starts one past the key, so a send equal to
            // the key does not end at the key itself.
            int j = sstr.IndexOf(send, removeKey ? i : i + 1);
            return (j < i) ? sstr.Substring(i) : sstr.Substring(i, j - i);
        }

        /// <summary>
        /// Zero or a negative count gives "".
        /// </summary>
        public static String IndentStr(int nind) { String res = ""; for (int i = 0; i < nind; i++) { res += " "; } return res; }
        public static String IndentStr(int nind, char fillChar) { String res = ""; for (int i = 0; i < nind; i++) { res += fillChar; } return res; }
        /// <summary>
        /// 將 xxx<<<MARK1@abc1>>>yyy%zzz 只保留 MARK1,將 xxx<<MARK1@abc1>>yyy 只保留 MARK1
        /// </summary>
        public static String GetDBTagStr(String sstr)
        {
            // Collects each tag's text, comma-joined, by feeding every GetOneDBTag result back in.
            // "x<<M1@a1>>y<<M2@a2>>z" yields "M1", then "M2", then no tag, giving "M1,M2". Null
            // means no tag was found, but input shorter than two characters comes back as is.
            if (sstr == null) return null;
            if (sstr.Length < 2) return sstr;
            String sTag = "";
            String sTagged = null;
            String begStr = sstr;
            String aLead = null;
            for (String nextStr = begStr; nextStr != null && nextStr != ""; nextStr = aLead)
            {
                aLead = GetOneDBTag(nextStr, ref sTag);
                if (sTag == null)
                {
                    break;
                }
                else
                {
                    if (sTagged != null) sTagged += "," + sTag; else sTagged = sTag;
                }
            }
            return sTagged;
        }
        /// <summary>
        /// Replaces the whole first "&lt;&lt;...&gt;&gt;" with the text between "&lt;&lt;" and '@'
        /// and returns that text, trimmed, in sTag. If the first "&lt;&lt;" has no later
        /// "&gt;&gt;", or no '@' before that "&gt;&gt;", the input comes back unchanged with sTag
        /// null. Looping callers stop there even if later tags are well formed.
        /// </summary>
        public static String GetOneDBTag(String sstr, ref String sTag)
        {
            sTag = null;
            if (sstr == null) return null;
            if (sstr.Length < 2) return sstr;

            int begN = sstr.IndexOf("<<");
            if (begN < 0) return sstr;
            begN += 2;
            int endN = sstr.IndexOf(">>", begN);
            if (endN < 0) return sstr;
            int tagN = sstr.IndexOf('@', begN, endN - begN);
            if (tagN < 0) return sstr;
            String res = sstr.Substring(0, begN - 2) + sstr.Substring(begN, tagN - begN) + sstr.Substring(endN + 2);
            sTag = sstr.Substring(begN, tagN - begN).Trim();
            return res;
        }
        /// <summary>
        /// Repeats RemoveOneDBTag until a call returns the string unchanged. Each tag keeps its
        /// text before '@' and loses its brackets and target.
        /// </summary>
        public static String RemoveDBTag(String sstr)
        {
            if (sstr == null) return null;
            if (sstr.Length < 2) return sstr;
            String begStr = sstr;
            String aLead = null;
            for (String nextStr = begStr; !String.IsNullOrEmpty(nextStr); nextStr = aLead)
            {
                aLead = RemoveOneDBTag(nextStr);
                if (aLead == nextStr)
                {
                    return aLead;
                } //avoide deadloop
            }
            return aLead;
        }
        public static String RemoveOneDBTag(String sstr)
        {
            if (sstr == null) return null;
            if (sstr.Length < 2) return sstr;

            int begN = sstr.IndexOf("<<");
            if (begN < 0) return sstr;
            begN += 2;
            int endN = sstr.IndexOf(">>", begN);
            if (endN < 0) return sstr;
            int tagN = sstr.IndexOf('@', begN, endN - begN);
            if (tagN < 0) return sstr;
            String res = sstr.Substring(0, begN - 2) + sstr.Substring(begN, tagN - begN) + sstr.Substring(endN + 2);
            return res;
        }
        /// <summary>
        /// Makes one entry per comma piece. With '@', the key is the text before '@' plus the text
        /// after "&gt;&gt;", and the value is the text after '@'; text before "&lt;&lt;" is
        /// dropped, so "a&lt;&lt;M1@x1&gt;&gt;b" gives key "M1b", value "x1". A piece without
        /// brackets is its own untrimmed key with value "". A repeated key makes Dictionary.Add
        /// throw.
        /// </summary>
        public static Dictionary<String, String> SplitDBTags(String sstr)
        {
            if (String.IsNullOrEmpty(sstr)) return null;
            Dictionary<String, String> aDict = new Dictionary<string, string>();
            String sTag, vTag;
            String[] aStrs = sstr.Split(',');
            for (int i = 0; i < aStrs.Length; i++)
            {
                int begN = aStrs[i].IndexOf("<<");
                int endN = aStrs[i].IndexOf(">>");
                if (begN >= 0 && endN >= 0)
                {
                    int tagN = aStrs[i].IndexOf('@', begN, endN - begN);
                    if (tagN >= 0)
                    {
                        sTag = aStrs[i].Substring(tagN + 1, endN - tagN - 1).Trim();
                        vTag = aStrs[i].Substring(begN + 2, tagN - begN - 2).Trim()
                                + aStrs[i].Substring(endN + 2).Trim();
                    }
                    else
                    {
                        vTag = aStrs[i].Substring(begN + 2, endN - begN - 2).Trim();
                        sTag = "";
                    }
                }
                else
                {
                    vTag = aStrs[i];
                    sTag = "";
                }
                aDict.Add(vTag, sTag);
            }
            return aDict;
        }
        /// <summary>
        /// 允許xxx<<<MARK1@abc1>>>yyy%zzz, xxx<<abc1>>yyy, [=abc2=], *=abc2=*, Out=, FOut=,
        /// invalid: xxxx<<abc1>
        /// </summary>
        public static String ToHTML(String sstr)
        {
            // Each ToOneHTML call converts one tag. The anchor it writes holds no "<<", so the
            // next call reaches the next tag, and the loop returns once a call changes nothing.
            if (sstr == null || sstr == "") return sstr;
            if (sstr.Length < 2) return sstr;
            String begStr = sstr;
            String aLead = null;
            for (String nextStr = begStr; nextStr != null && nextStr != ""; nextStr = aLead)
            {
                aLead = ToOneHTML(nextStr);
                if (aLead == nextStr)
                {
                    return aLead;
                } //avoide deadloop
            }
            return sstr;
        }
        /// <summary>
        /// Example: "x&lt;&lt;M1@a1&gt;&gt;y" becomes x&lt;A HREF="a1"&gt;M1&lt;/A&gt;y, with the
        /// untrimmed text after '@' as the target.
        /// </summary>
        public static String ToOneHTML(String sstr)
        {
            if (sstr == null) return null;
            if (sstr.Length < 2) return sstr;
            int begN = sstr.IndexOf("<<");
            if (begN < 0) return sstr;
            begN += 2;
            int endN = sstr.IndexOf(">>", begN);
            if (endN < 0) return sstr;
            int tagN = sstr.IndexOf('@', begN, endN - begN);
            if (tagN < 0) return sstr;
            String sLink = sstr.Substring(tagN + 1, endN - tagN - 1);
            String res = sstr.Substring(0, begN - 2)
                + "<A HREF=\"" + sLink + "\">" + sstr.Substring(begN, tagN - begN) + "</A>" + sstr.Substring(endN + 2);
            return res;
        }
        public static String MakeHREF(String sRef, String sText)
        {
            String sLink = "<A HREF=\"" + sRef + "\">" + sText + "</A>";
            return sLink;
        }

        public static String CharArray2String(char[] aarray)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(aarray);
            return sb.ToString();
        }

        /// <summary>
        /// 檢查str是否滿足了aWants裡的全部需求
        /// </summary>
        public static bool StrAndMatch(String str, String[] aWants)
        {
            // Every entry must occur somewhere in str. An empty entry always counts as found,
            // since IndexOf with an empty string returns 0. An empty str or no entries give false.
            if (String.IsNullOrEmpty(str))            return false;
            if (aWants==null || aWants.Length < 1)    return false;
            for (int i = 0; i < aWants.Length; i++)
            {
                if (str.IndexOf(aWants[i]) < 0) return false;
            }
            return true;
        }
        /// <summary>
        /// 檢查str是否滿足了aWants裡的任何需求
        /// </summary>
        public static bool StrOrMatch(String str, String[] aWants)
        {
            // True as soon as one entry occurs in str; an empty str or no entries give false.
            if (String.IsNullOrEmpty(str))return false;
            if (aWants == null || aWants.Length < 1) return false;
            for (int i = 0; i < aWants.Length; i++)
            {
                if (str.IndexOf(aWants[i]) >= 0) return true;
            }
            return false;
        }
    }
}
