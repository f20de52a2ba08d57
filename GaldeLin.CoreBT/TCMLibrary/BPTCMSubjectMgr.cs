using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Com.Torvilio.TCMLibrary
{
    public static class BPTCMSubjectMgr
    {
        public static readonly ObservableCollection<SubjectXX> aSubjectXXList = new ObservableCollection<SubjectXX>();
        //-------------------------
        /// <summary>
        /// "" gives every subject; otherwise those whose Tag or Value holds the text.
        /// </summary>
        public static ObservableCollection<SubjectXX> GetByFilter(string sFilter)
        {
            return new ObservableCollection<SubjectXX>(aSubjectXXList.Where(o => o.Tag.Contains(sFilter) || o.Value.Contains(sFilter)));
        }
        //-------------------------
        /// <summary>
        /// The X form of a plain text: its subjects marked as links.
        /// </summary>
        internal static string LinkX(string text)
        {
            return SubjectLink.SetLinkX(text, aSubjectXXList.ToList());
        }
    }
}
