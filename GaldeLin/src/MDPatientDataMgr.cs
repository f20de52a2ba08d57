/*
 * Exposes the patient list held in CoreBT.BPXMDPatientMgr and finds a patient by IDX. Init must
 * run before FindMDPatient, whose loop reads aXMDPatientList, and a successful find also stores
 * its match in aXMDPatient.
 */
using System;


using System.Collections.ObjectModel;

using GaldeLin.CoreVM;

namespace GaldeLin
{
    /// <summary>
    /// 管理主MD列表數據
    /// </summary>
    public class MDPatientDataMgr
    {
        public static ObservableCollection<XMDPatient> aXMDPatientList = null;
        public static String ServiceError = "";

        public static XMDPatient aXMDPatient = null;
        public MDPatientDataMgr()
        {
        }

        public static void Init()
        {
            aXMDPatientList = CoreBT.BPXMDPatientMgr.aXMDPatientList;
        }
        /// <summary>
        /// Finds the first patient with this IDX by linear search; a miss returns null and leaves
        /// aXMDPatient unchanged.
        /// </summary>
        public static XMDPatient FindMDPatient(int IDX)
        {
            foreach (XMDPatient aPatient in aXMDPatientList)
            {
                if (aPatient.IDX == IDX)
                {
                    aXMDPatient = aPatient;
                    return aPatient;
                }
            }
            return null;
        }
    }
}
