namespace DYMO.CrossPlatform.Services.Interfaces
{
    public enum ETransactionState
    {
        InProgress,
        Commited,
        RolledBack,
        /// <summary>Ended by the undo service (its stack was reset) before it was committed.</summary>
        Closed
    }
}
