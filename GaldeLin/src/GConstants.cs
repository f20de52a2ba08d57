using System;
using System.Collections.Generic;

namespace GaldeLin
{
    /// <summary>
    /// Appointment states, stored in XMDAppointment.XStatus by their number.
    /// </summary>
    public enum EnumXStatus
    {
        Scheduled = 0,
        Confirmed = 1,
        CheckedIn = 2,
        Completed = 3,
        Cancelled = 4,
        NoShow = 5
    }
}

namespace GaldeLin.UILibraryWPF
{
    public class GConstants
    {
        /// <summary>
        /// The status names, indexed by EnumXStatus.
        /// </summary>
        public static List<string> aXStatusList = null;

        public static void SetXStatusList()
        {
            aXStatusList = new List<string>(Enum.GetNames(typeof(EnumXStatus)));
        }
        //-------------------------
        /// <summary>
        /// "" for a number outside the list.
        /// </summary>
        public static string GetXStatusName(int iStatus)
        {
            if (aXStatusList == null) SetXStatusList();
            if (iStatus < 0 || iStatus >= aXStatusList.Count) return "";
            return aXStatusList[iStatus];
        }
        //-------------------------
        /// <summary>
        /// 0 for a name not in the list.
        /// </summary>
        public static int GetXStatus(string sName)
        {
            if (aXStatusList == null) SetXStatusList();
            int i = aXStatusList.IndexOf((sName ?? "").Trim());
            return i < 0 ? 0 : i;
        }
    }
}
