namespace DymoSDK.Interfaces
{
    /// <summary>
    /// Kind of a label object as the SDK reports it.
    /// </summary>
    public enum TypeObject
    {
        Unknown,
        Text,
        Address,
        BarCode,
        QRCode,
        Image,
        Shape,
        Line,
        Counter,
        DateTime,
        CircularText
    }
}
