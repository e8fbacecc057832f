using System;
using System.Globalization;
using System.Threading;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// Sets the invariant culture on the current thread until disposed, so numbers and dates are
    /// written the same in every language.
    /// </summary>
    public class ScopeInvariantLocale : IDisposable
    {
        private readonly CultureInfo _culture;
        private readonly CultureInfo _uiCulture;

        public ScopeInvariantLocale()
        {
            _culture = Thread.CurrentThread.CurrentCulture;
            _uiCulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
            Thread.CurrentThread.CurrentUICulture = _uiCulture;
        }
    }
}
