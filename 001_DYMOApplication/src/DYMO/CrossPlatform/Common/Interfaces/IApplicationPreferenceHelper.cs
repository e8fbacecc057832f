/*
 * Declares the keyed preference store, for plain values and for objects that serialize themselves
 * as XML.
 */
using System.Threading.Tasks;

namespace DYMO.CrossPlatform.Common.Interfaces
{
    /// <summary>
    /// The platform's store of the application preferences, by key.
    /// </summary>
    public interface IApplicationPreferenceHelper
    {
        bool AddOrUpdateSerializableValue(string key, IDYMOXMLSerializable serializable);

        /// <summary>
        /// T needs a parameterless constructor; defaultValue is default(T) when omitted.
        /// </summary>
        T GetSerializableValueOrDefault<T>(string key, T defaultValue = default) where T : IDYMOXMLSerializable, new();

        bool AddOrUpdateValue<T>(string key, T value);

        T GetValueOrDefault<T>(string key, T defaultValue = default);

        void ClearPreferences();

        Task SaveLocal();
    }
}
