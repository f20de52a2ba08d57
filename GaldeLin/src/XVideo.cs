namespace GaldeLin
{
    /// <summary>
    /// One row of the video player's list: the record type, its name and the file under
    /// GlobalVarX.VideoDir.
    /// </summary>
    public class XVideo
    {
        public string sTable { get; set; }
        public string sName { get; set; }
        public string sFile { get; set; }
    }
}
