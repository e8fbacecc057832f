namespace DYMO.DCDesktop.ViewModels
{
    /// <summary>
    /// Base class for user controls to view and save their own preferences. 
    /// </summary>
    public abstract class BasePreferenceVM : BaseViewModelWithServices
    {
        /// <summary>
        /// The section title of the preference, to be displayed in the treeview and the header of the panel
        /// </summary>
        public abstract string Title { get; }

        /// <summary>
        /// Detailed description of the preference. To be displayed under the title.
        /// </summary>
        public abstract string Message { get; }

        /// <summary>
        /// Initialize the current user control using the current saved preferences. 
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// Save the current preferences. 
        /// </summary>
        public abstract void Commit();

        /// <summary>
        /// Returns Title so the section shows its title in the tree view when it is used as plain
        /// text.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }
}
