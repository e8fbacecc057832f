using System;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// One printer firmware offered by the update server.
    /// </summary>
    public interface IFwUpdateItem
    {
        /// <summary>The USB product id of the printers it is for.</summary>
        ushort ProductId { get; }

        string HardwareVersion { get; }

        string FirmwareVersion { get; }

        string DownloadUrl { get; }

        string FirmwareHash { get; }

        DateTime? ReleaseDate { get; }
    }
}
