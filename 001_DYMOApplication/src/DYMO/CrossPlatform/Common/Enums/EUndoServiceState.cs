namespace DYMO.CrossPlatform.Common.Enums
{
    /// <summary>
    /// What changed the undo stack: a new command, an undo or a redo.
    /// </summary>
    public enum EUndoServiceState
    {
        Do,
        Undo,
        Redo
    }
}
