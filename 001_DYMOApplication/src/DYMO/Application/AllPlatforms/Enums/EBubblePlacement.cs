namespace DYMO.Application.AllPlatforms.Enums
{
    /// <summary>
    /// Where a help bubble sits against the view it explains. USPSService is the service notice
    /// of the postage labels, which has no tip bundle.
    /// </summary>
    public enum EBubblePlacement
    {
        Top,
        Bottom,
        Left,
        Right,
        Up,
        Down,
        USPSService
    }
}
