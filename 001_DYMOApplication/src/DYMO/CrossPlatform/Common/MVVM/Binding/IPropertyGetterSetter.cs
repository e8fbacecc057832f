namespace DYMO.CrossPlatform.Common.MVVM.Binding
{
    /// <summary>
    /// Reads and writes one value somewhere else, as T.
    /// </summary>
    public interface IPropertyGetterSetter<T>
    {
        T Value { get; set; }
    }
}
