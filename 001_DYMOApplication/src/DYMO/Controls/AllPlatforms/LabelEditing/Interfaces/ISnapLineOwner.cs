using DYMO.Controls.AllPlatforms.LabelEditing.ViewModels;

namespace DYMO.Controls.AllPlatforms.LabelEditing.Interfaces
{
    /// <summary>
    /// A view that draws the snap lines of a move.
    /// </summary>
    public interface ISnapLineOwner
    {
        void AddSnapLine(SnapLineViewModel vm);

        void ClearAllSnapLines();
    }
}
