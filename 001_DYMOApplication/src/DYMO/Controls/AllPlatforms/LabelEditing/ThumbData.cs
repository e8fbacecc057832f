namespace DYMO.Controls.AllPlatforms.LabelEditing
{
    /// <summary>
    /// The resize thumb an object frame is being resized with.
    /// </summary>
    public class ThumbData
    {
        public EThumbLocation Location { get; set; }

        public EResizeMode ResizeMode { get; set; }

        public EThumbResizeType ResizeType { get; set; }

        /// <summary>
        /// True when the thumb drags the left side (else the right side or neither).
        /// </summary>
        internal bool DragsLeft => Location == EThumbLocation.TopLeft || Location == EThumbLocation.LeftCenter || Location == EThumbLocation.BottomLeft;

        /// <summary>
        /// True when the thumb drags the top side (else the bottom side or neither).
        /// </summary>
        internal bool DragsTop => Location == EThumbLocation.TopLeft || Location == EThumbLocation.TopCenter || Location == EThumbLocation.TopRight;
    }
}
