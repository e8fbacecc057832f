using System.Collections.Generic;

namespace DYMO.Application.AllPlatforms.Interfaces
{
    public interface ICameraHelper
    {
        /// <summary>The platform view that shows the camera's picture.</summary>
        object GetCameraView();

        /// <summary>The names of the cameras found.</summary>
        IEnumerable<string> GetCameraDevices();

        /// <summary>Starts showing the named camera's picture.</summary>
        void Start(string cameraName);

        void Stop();

        /// <summary>Takes a picture, saves it in the file and returns it as base64.</summary>
        string GetBase64Image(string fileName);
    }
}
