namespace DYMO.Controls.AllPlatforms.LabelEditing.ViewModels
{
    /// <summary>
    /// An object frame changed its state (or is asked to, when the canvas view receives it).
    /// </summary>
    public class FrameStateChangedPayLoad
    {
        public LabelObjectFrameViewModel Sender { get; set; }

        public EFrameState State { get; set; }

        /// <summary>True: the other frames keep their selection.</summary>
        public bool MultiSelect { get; set; }
    }
}
