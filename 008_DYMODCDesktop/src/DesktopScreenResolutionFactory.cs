/*
 * Supplies the screen resolution for the desktop app and is registered to override the default
 * screen resolution factory. On first access it makes sure a screen DPI is stored in preferences,
 * picking the listed DPI closest to the measured one. It then builds and caches a Resolution from
 * that stored DPI and the helper's screen scale.
 */
using System;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.CrossPlatform.Common;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.Interfaces;

namespace DYMO.DCDesktop
{
    [DYMOExport(typeof(IScreenResolutionFactory), true, Override=true)]
    public class DesktopScreenResolutionFactory : ScreenResolutionFactory
    {
        IScreenDPIHelper _dpiHelper;
        IResolution _resolution;

        public DesktopScreenResolutionFactory()
        {
             _dpiHelper = ServiceLocator.Instance.CreateTypeFromInterface<IScreenDPIHelper>();
        }

        public override IResolution ScreenResolution
        {
            get
            {
                if (_resolution == null)
                {
                    // Runs before the preference is read, so that on a first run a DPI is stored
                    // rather than the unset value being read.
                    InitScreenDPISetting();
                    float scaleFactor = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value.ScreenDPI;
                    _resolution = new Resolution(scaleFactor, _dpiHelper.GetScreenScale());
                    DYMOLog.Info($"SCREEN RESOLUTION dpi:{scaleFactor} scale:{_dpiHelper.GetScreenScale()}");
                }

                return _resolution;        
            }
        }

        // Figure out the first-run screen resolution
        // pick the supported dpi closest to the screen dpi
        void InitScreenDPISetting()
        {
            var preference = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
            if (preference.ScreenDPI > 0)
            {
                // dpi already determined
                return;
            }

            float screenDPI = _dpiHelper.GetScreenDPI();
            float baseDPI = float.MaxValue;

            foreach (float dpi in DisplayViewModel.DISPLAY_SETTING_DPIS) // in preferences order is important
            {
                // Strict less-than keeps the earlier entry on a tie: with candidates 96 then 144
                // and a screen of 120, both are 24 away and 96 stays. The first entry always wins
                // its comparison because baseDPI starts at float.MaxValue.
                if (Math.Abs(screenDPI - dpi) < Math.Abs(baseDPI - screenDPI))
                {
                    baseDPI = dpi;
                }
            }

            preference.ScreenDPI = baseDPI;// saves to preferences
        }

    }
}
