using DYMO.Controls.AllPlatforms.SnapLines;
using DYMO.LabelAPI;

namespace DYMO.Controls.AllPlatforms.LabelEditing.ViewModels
{
    /// <summary>
    /// A guide line shown while objects snap to it, from Point1 to Point2 in label inches.
    /// </summary>
    public class SnapLineViewModel
    {
        public SnapLineViewModel(DYMOPoint point1, DYMOPoint point2, SnapLinePayload payload)
        {
            Point1 = point1;
            Point2 = point2;
            Payload = payload;
        }

        public DYMOPoint Point1 { get; }

        public DYMOPoint Point2 { get; }

        public SnapLinePayload Payload { get; }
    }
}
