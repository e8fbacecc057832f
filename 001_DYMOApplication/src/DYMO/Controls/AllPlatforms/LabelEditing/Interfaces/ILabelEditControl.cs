using DYMO.Controls.AllPlatforms.LabelEditing.ViewModels;

namespace DYMO.Controls.AllPlatforms.LabelEditing.Interfaces
{
    /// <summary>
    /// The view of the canvas: it shows the label frame and, through the frame view models
    /// collection, one frame per label object.
    /// </summary>
    public interface ILabelEditControl
    {
        /// <summary>Shows the label frame.</summary>
        void AddLabelBounds(LabelFrameViewModel vm);

        /// <summary>Sizes the shown label frame to the view model's label.</summary>
        void SetLabelBounds(LabelFrameViewModel vm);

        /// <summary>Removes the label frame and the object frames.</summary>
        void Clear();

        /// <summary>Puts the object's frame at this place in the drawing order.</summary>
        void UpdateZIndex(LabelObjectFrameViewModel vm, int zIndex);

        /// <summary>The zoom at which the whole label fits the view.</summary>
        double GetZoomToFitDelta();
    }
}
