using System.Collections.Generic;
using System.Linq;
using System.Text;
using GaldeLin;

namespace Com.Torvilio.TCMLibrary
{
    /// <summary>
    /// A word that links to a herb or prescription: Object is "HERB" or "PRESCRIBE", IDX that
    /// item's IDX, Tag the text written in a cure's drug text, Value a description.
    /// </summary>
    public class SubjectXX
    {
        public int IDX { get; set; }
        public string Object { get; set; } = "";
        public string Value { get; set; } = "";
        public string Tag { get; set; } = "";
    }
    //-------------------------
    /// <summary>
    /// Marks subjects in text as links in XStr's tag form, "&lt;&lt;Ren Shen@HERB:12&gt;&gt;", and
    /// turns them back.
    /// </summary>
    public static class SubjectLink
    {
        /// <summary>
        /// Every occurrence of a subject's Tag becomes a link to "Object:IDX". Where tags overlap,
        /// the longest wins; text already inside a link is left as it is.
        /// </summary>
        public static string SetLinkX(string text, List<SubjectXX> aSubjects)
        {
            if (text == null) return "";
            List<SubjectXX> aTags = aSubjects.Where(o => !string.IsNullOrEmpty(o.Tag)).OrderByDescending(o => o.Tag.Length).ToList();
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (i < text.Length)
            {
                int n = LinkLength(text, i);
                if (n > 0)
                {
                    sb.Append(text, i, n);
                    i += n;
                    continue;
                }
                SubjectXX o = aTags.FirstOrDefault(s => string.CompareOrdinal(text, i, s.Tag, 0, s.Tag.Length) == 0);
                if (o != null)
                {
                    sb.Append("<<" + o.Tag + "@" + o.Object + ":" + o.IDX + ">>");
                    i += o.Tag.Length;
                }
                else
                {
                    sb.Append(text[i]);
                    i++;
                }
            }
            return sb.ToString();
        }
        //-------------------------
        /// <summary>
        /// The length of the link starting at i, 0 when none does.
        /// </summary>
        private static int LinkLength(string text, int i)
        {
            if (string.CompareOrdinal(text, i, "<<", 0, 2) != 0) return 0;
            int end = text.IndexOf(">>", i + 2);
            if (end < 0 || text.IndexOf('@', i + 2, end - i - 2) < 0) return 0;
            return end + 2 - i;
        }
        //-------------------------
        /// <summary>
        /// The text with every link replaced by its shown part; null gives "".
        /// </summary>
        public static string RemoveLink(string text)
        {
            return XStr.RemoveDBTag(text) ?? "";
        }
    }
}
