namespace GaldeLin.CoreVM
{
    /// <summary>
    /// What the trees call on any record they show.
    /// </summary>
    public interface IBase
    {
        string GetIdxName();
    }
}
