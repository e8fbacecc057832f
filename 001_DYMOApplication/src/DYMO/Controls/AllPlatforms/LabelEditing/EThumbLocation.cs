namespace DYMO.Controls.AllPlatforms.LabelEditing
{
    /// <summary>
    /// Where a thumb (resize or crop handle) sits on the frame. The side thumbs have two names:
    /// Top is TopCenter, Left is LeftCenter and so on.
    /// </summary>
    public enum EThumbLocation
    {
        TopLeft,
        TopCenter,
        TopRight,
        LeftCenter,
        RightCenter,
        BottomLeft,
        BottomCenter,
        BottomRight,

        Top = TopCenter,
        Left = LeftCenter,
        Right = RightCenter,
        Bottom = BottomCenter
    }
}
