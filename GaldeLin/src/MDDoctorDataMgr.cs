/*
 * Exposes the doctor list held in CoreBT.BPXMDDoctorMgr and finds a doctor by IDX. Init must run
 * before FindMDDoctor, whose loop reads aXMDDoctorList, and a successful find also stores its
 * match in aXMDDoctor.
 */
using System;


using System.Collections.ObjectModel;

using GaldeLin.CoreVM;

namespace GaldeLin
{
    /// <summary>
    /// 管理主MD列表數據
    /// </summary>
    public class MDDoctorDataMgr
    {
        public static ObservableCollection<XMDDoctor> aXMDDoctorList = null;
        public static String ServiceError = "";

        public static XMDDoctor aXMDDoctor = null;
        public MDDoctorDataMgr()
        {
        }

        public static void Init()
        {
            aXMDDoctorList = CoreBT.BPXMDDoctorMgr.aXMDDoctorList;
        }

        /// <summary>
        /// Finds the first doctor with this IDX by linear search; a miss returns null and leaves
        /// aXMDDoctor unchanged.
        /// </summary>
        public static XMDDoctor FindMDDoctor(int IDX)
        {
            foreach (XMDDoctor aDoctor in aXMDDoctorList)
            {
                if (aDoctor.IDX == IDX)
                {
                    aXMDDoctor = aDoctor;
                    return aDoctor;
                }
            }
            return null;
        }
    }
}
