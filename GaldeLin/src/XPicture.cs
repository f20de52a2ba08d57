namespace GaldeLin
{
    /// <summary>
    /// One row of the picture player's list: the record type, its name and the file under
    /// GlobalVarX.ImageDir.
    /// </summary>
    public class XPicture
    {
        public string sTable { get; set; }
        public string sName { get; set; }
        public string sFile { get; set; }
    }
}
