/*
 * Declares the desktop clipboard service and an enum that classifies clipboard content. A caller
 * can read the content type, then read the content as a Base64 image, as label objects or as a raw
 * object, and can write label objects back.
 */
using System.Collections.Generic;
using DYMO.LabelAPI.Interfaces;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Common.Interfaces;

namespace DYMO.DCDesktop.Interfaces
{
    public enum EClipboardContentType
    {
        Image = 0x00,
        LabelObjects = 0x01,
        Other = 0x02
    }

    public interface IDesktopClipboardService : IClipboardService, IDYMOService
    {
        EClipboardContentType GetClipboardContentType();

        string GetClipboardContentAsBase64Image(string filePath = "");

        IEnumerable<ILabelObject> GetClipboardContentAsLabelObjects();

        object GetClipboardContent();

        void SetClipboardLabelObjects(IEnumerable<ILabelObject> labelObjects);
    }
}
