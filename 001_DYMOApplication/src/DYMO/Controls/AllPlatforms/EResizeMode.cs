namespace DYMO.Controls.AllPlatforms
{
    /// <summary>
    /// What dragging a resize thumb changes on the object.
    /// </summary>
    public enum EResizeMode
    {
        /// <summary>Only the size: the thumb is on the right or bottom side.</summary>
        TransformationOnly,
        /// <summary>The size and the location: the thumb drags the left or top side.</summary>
        TransformationAndTranslation
    }
}
