namespace DYMO.Controls.AllPlatforms.LabelEditing.Interfaces
{
    /// <summary>
    /// The view of the label outline and background.
    /// </summary>
    public interface ILabelFrame
    {
        /// <summary>Draws the label again.</summary>
        void Refresh();
    }
}
