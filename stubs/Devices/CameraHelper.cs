// Stand-in for the platform camera: this machine has no camera, so none is listed and nothing is
// captured.
using System.Collections.Generic;
using System.Linq;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.Application.AllPlatforms.Helpers
{
    [DYMOExport(typeof(ICameraHelper))]
    public class CameraHelper : ICameraHelper
    {
        public object GetCameraView() => null;

        public IEnumerable<string> GetCameraDevices() => Enumerable.Empty<string>();

        public void Start(string cameraName)
        {
        }

        public void Stop()
        {
        }

        public string GetBase64Image(string fileName) => null;
    }
}
