namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// How the current label info was chosen.
    /// </summary>
    public enum ELabelInfoSelection
    {
        /// <summary>Chosen by the user among the papers offered.</summary>
        FromOptions,
        /// <summary>Read from the roll in the printer.</summary>
        FromStorage,
        /// <summary>Only the paper changed; the label stays.</summary>
        MediaOnly,
        /// <summary>A custom label.</summary>
        Custom
    }
}
