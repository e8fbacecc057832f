/*
 * Settable implementation of ILabelObject holding an object's name and kind.
 */
using DymoSDK.Interfaces;

namespace DymoSDK.Model
{
    public class LabelObject : ILabelObject
    {
        public string Name { get; set; }
        public TypeObject Type { get; set; }
    }
}
