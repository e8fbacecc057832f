using DYMO.Controls.AllPlatforms.LabelEditing.ViewModels;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// An object frame of the canvas changed its state (selected, deselected, moving, resizing).
    /// </summary>
    public class FrameStateChangedEvent : DYMOEvent<FrameStateChangedPayLoad>
    {
    }
}
