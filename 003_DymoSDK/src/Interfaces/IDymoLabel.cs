using System.Collections.Generic;

namespace DymoSDK.Interfaces
{
    /// <summary>
    /// The SDK's label: loads, edits, previews and saves one label.
    /// </summary>
    public interface IDymoLabel
    {
        /// <summary>
        /// The loaded label as label file XML.
        /// </summary>
        string XMLContent { get; }

        void LoadLabelFromXML(string xmlContent);

        void LoadLabelFromFilePath(string filePath);

        /// <summary>
        /// PNG image of the loaded label.
        /// </summary>
        byte[] GetPreviewLabel();

        IEnumerable<ILabelObject> GetLabelObjects();

        ILabelObject GetLabelObject(string name);

        void UpdateLabelObject(ILabelObject labelObject, string value);

        bool Save(string filePath);
    }
}
