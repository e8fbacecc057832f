namespace DYMO.Controls.AllPlatforms.SnapLines
{
    /// <summary>
    /// The side of the moved objects (the responder) that snapped to a guide.
    /// </summary>
    public enum ESnapLine
    {
        ResponderLeft,
        ResponderTop,
        ResponderRight,
        ResponderBottom
    }
}
