namespace DymoSDK.Interfaces
{
    /// <summary>
    /// A label object as the SDK reports it: the name that identifies it on its label, and its kind.
    /// </summary>
    public interface ILabelObject
    {
        string Name { get; }
        TypeObject Type { get; }
    }
}
