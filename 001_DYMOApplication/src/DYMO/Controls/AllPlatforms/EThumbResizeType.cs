namespace DYMO.Controls.AllPlatforms
{
    /// <summary>
    /// The axes a resize thumb works on.
    /// </summary>
    public enum EThumbResizeType
    {
        Both,
        Horizontal,
        Vertical
    }
}
