using DYMO.Controls.AllPlatforms.LabelEditing.MVVM.Implementation.Attributes;

namespace DYMO.Controls.AllPlatforms.LabelEditing.ViewModels
{
    /// <summary>
    /// The state of an object frame on the canvas. The callers name the same states in two ways:
    /// Normal, Deselected and IDLE; Selected and SELECTED; Dragging and MOVING.
    /// </summary>
    public enum EFrameState
    {
        /// <summary>Not selected.</summary>
        Normal,
        [HandlesVisible]
        Selected,
        /// <summary>Selected and being moved.</summary>
        [HandlesVisible]
        Dragging,
        /// <summary>Selected and being resized by a thumb.</summary>
        [HandlesVisible]
        Resizing,

        Deselected = Normal,
        IDLE = Normal,
        SELECTED = Selected,
        MOVING = Dragging
    }
}
