namespace GaldeLin
{
    /// <summary>
    /// MainWindow keeps a field of this type that nothing opens; prescriptions show in
    /// TCMPrescribeChapterViewer and TCMPrescribeViewerPU.
    /// </summary>
    public class TCMPrescribeViewer
    {
    }
}
