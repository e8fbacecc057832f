namespace DYMO.Controls.AllPlatforms.SnapLines
{
    /// <summary>
    /// What a snap line stands for: the side that snapped and whether the guide is an edge of the
    /// label or of another object.
    /// </summary>
    public class SnapLinePayload
    {
        public ESnapLine ResponderSnapLine { get; set; }

        public bool IsLabelEdge { get; set; }
    }
}
