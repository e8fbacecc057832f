namespace DYMO.Controls.AllPlatforms.LabelEditing.Interfaces
{
    /// <summary>
    /// The view of one label object on the canvas.
    /// </summary>
    public interface ILabelObjectFrame
    {
        /// <summary>False: the frame cannot be dragged.</summary>
        bool SupportsMove { get; set; }

        /// <summary>False: the frame shows no resize thumbs.</summary>
        bool SupportsResize { get; set; }
    }
}
