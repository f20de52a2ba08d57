/*
 * Hands the pages their caption texts, each a get-only static property that reads
 * RS_ChineseMDSx.RSList under the key named after "RS_". A single RS_ChineseMDSx instance, made
 * once when the class is first used, serves every property. Nothing is cached: each read looks the
 * key up again, so a text changed in RSList shows on the next read. The properties are in ordinal
 * key order, where uppercase sorts before lowercase.
 */
namespace GaldeLin
{
    /// <summary>
    /// The captions the pages show, each read from RS_ChineseMDSx.RSList by the key after "RS_".
    /// </summary>
    public static class RS_ChineseMDS
    {
        /// <summary>
        /// Made during type initialization; if the RS_ChineseMDSx constructor throws, every later
        /// use of RS_ChineseMDS throws TypeInitializationException.
        /// </summary>
        private static readonly RS_ChineseMDSx rs = new RS_ChineseMDSx();

        /// <summary>
        /// Expression-bodied, so this is a lookup on each get and not a field set once.
        /// </summary>
        public static string RS_AboutAbstract => rs.RSList["AboutAbstract"];
        public static string RS_AboutContent => rs.RSList["AboutContent"];
        public static string RS_Access => rs.RSList["Access"];
        public static string RS_Address => rs.RSList["Address"];
        public static string RS_Age => rs.RSList["Age"];
        public static string RS_Allergy => rs.RSList["Allergy"];
        public static string RS_Appointment => rs.RSList["Appointment"];
        public static string RS_BirthDate => rs.RSList["BirthDate"];
        public static string RS_Case => rs.RSList["Case"];
        /// <summary>
        /// Ordinal order puts "ChName" before "ChemCheck" because 'N' sorts before 'e'.
        /// </summary>
        public static string RS_ChName => rs.RSList["ChName"];
        public static string RS_ChemCheck => rs.RSList["ChemCheck"];
        public static string RS_ChineseMD => rs.RSList["ChineseMD"];
        public static string RS_ChineseMDDiag => rs.RSList["ChineseMDDiag"];
        public static string RS_City => rs.RSList["City"];
        public static string RS_Clear => rs.RSList["Clear"];
        public static string RS_Company => rs.RSList["Company"];
        public static string RS_CureMethod => rs.RSList["CureMethod"];
        public static string RS_CurePlan => rs.RSList["CurePlan"];
        public static string RS_CurrentHandle => rs.RSList["CurrentHandle"];
        public static string RS_Date => rs.RSList["Date"];
        public static string RS_Delete => rs.RSList["Delete"];
        public static string RS_Description => rs.RSList["Description"];
        public static string RS_Doctor => rs.RSList["Doctor"];
        public static string RS_DoctorIDX => rs.RSList["DoctorIDX"];
        public static string RS_EMail => rs.RSList["EMail"];
        /// <summary>
        /// "EMail" comes before "Edit" for the same reason, uppercase 'M' before lowercase 'd'.
        /// </summary>
        public static string RS_Edit => rs.RSList["Edit"];
        public static string RS_Execute => rs.RSList["Execute"];
        public static string RS_Expert => rs.RSList["Expert"];
        public static string RS_Female => rs.RSList["Female"];
        public static string RS_Filter => rs.RSList["Filter"];
        public static string RS_FirstName => rs.RSList["FirstName"];
        public static string RS_Future => rs.RSList["Future"];
        /// <summary>
        /// "GID" sorts before "GeneralContent" in the same way.
        /// </summary>
        public static string RS_GID => rs.RSList["GID"];
        public static string RS_GeneralContent => rs.RSList["GeneralContent"];
        public static string RS_Go => rs.RSList["Go"];
        public static string RS_GroupName => rs.RSList["GroupName"];
        public static string RS_HomePhone => rs.RSList["HomePhone"];
        /// <summary>
        /// "ID" and "IDX" are separate keys, each with its own text.
        /// </summary>
        public static string RS_ID => rs.RSList["ID"];
        public static string RS_IDX => rs.RSList["IDX"];
        public static string RS_LastName => rs.RSList["LastName"];
        public static string RS_Login => rs.RSList["Login"];
        public static string RS_MainDesp => rs.RSList["MainDesp"];
        public static string RS_Male => rs.RSList["Male"];
        public static string RS_Name => rs.RSList["Name"];
        public static string RS_New => rs.RSList["New"];
        /// <summary>
        /// "NoteE" and "NoteX" are separate keys as well.
        /// </summary>
        public static string RS_NoteE => rs.RSList["NoteE"];
        public static string RS_NoteX => rs.RSList["NoteX"];
        public static string RS_Others => rs.RSList["Others"];
        public static string RS_PDrug => rs.RSList["PDrug"];
        /// <summary>
        /// These read caption texts under keys named Password, PasswordAnswer and PasswordQuestion,
        /// not any stored password.
        /// </summary>
        public static string RS_Password => rs.RSList["Password"];
        public static string RS_PasswordAnswer => rs.RSList["PasswordAnswer"];
        public static string RS_PasswordQuestion => rs.RSList["PasswordQuestion"];
        public static string RS_PatHistory => rs.RSList["PatHistory"];
        public static string RS_Patient => rs.RSList["Patient"];
        public static string RS_PatientData => rs.RSList["PatientData"];
        public static string RS_Phone => rs.RSList["Phone"];
        public static string RS_PhysicalExam => rs.RSList["PhysicalExam"];
        public static string RS_PictureFile => rs.RSList["PictureFile"];
        public static string RS_Product => rs.RSList["Product"];
        public static string RS_Pulse => rs.RSList["Pulse"];
        public static string RS_Put => rs.RSList["Put"];
        public static string RS_Query => rs.RSList["Query"];
        public static string RS_Read => rs.RSList["Read"];
        public static string RS_Role => rs.RSList["Role"];
        /// <summary>
        /// "Role" and "Roles" are separate keys, each read on its own.
        /// </summary>
        public static string RS_Roles => rs.RSList["Roles"];
        public static string RS_Save => rs.RSList["Save"];
        public static string RS_Seq => rs.RSList["Seq"];
        public static string RS_Sex => rs.RSList["Sex"];
        public static string RS_State => rs.RSList["State"];
        public static string RS_Symptom => rs.RSList["Symptom"];
        public static string RS_Tongue => rs.RSList["Tongue"];
        public static string RS_Type => rs.RSList["Type"];
        public static string RS_UserID => rs.RSList["UserID"];
        public static string RS_Users => rs.RSList["Users"];
        public static string RS_VideoFile => rs.RSList["VideoFile"];
        public static string RS_WesternMDDiag => rs.RSList["WesternMDDiag"];
        public static string RS_WorkPhone => rs.RSList["WorkPhone"];
        public static string RS_Write => rs.RSList["Write"];
        /// <summary>
        /// "XUserID" is its own key, apart from "UserID".
        /// </summary>
        public static string RS_XUserID => rs.RSList["XUserID"];
        /// <summary>
        /// The last key in order; a new caption property goes in its key's ordinal place among
        /// these.
        /// </summary>
        public static string RS_Zip => rs.RSList["Zip"];
    }
}
