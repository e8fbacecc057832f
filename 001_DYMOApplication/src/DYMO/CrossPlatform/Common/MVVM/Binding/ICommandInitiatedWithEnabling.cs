namespace DYMO.CrossPlatform.Common.MVVM.Binding
{
    /// <summary>
    /// A command initiator that a command binding enables only while the command can execute.
    /// </summary>
    public interface ICommandInitiatedWithEnabling : ICommandInitiated
    {
        bool Enabled { get; set; }
    }
}
