/*
 * Stores application preferences through CrossSettings from Plugin.Settings, keyed by string. The
 * generic AddOrUpdateValue and GetValueOrDefault pick the CrossSettings overload by comparing T
 * with nine supported types, converting values with Convert.ChangeType. Types that implement
 * IDYMOXMLSerializable are written as an XML string by AddOrUpdateSerializableValue and read back
 * by GetSerializableValueOrDefault. Any other type throws ArgumentException. SaveLocal does no
 * work, and ClearPreferences removes everything CrossSettings holds.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using Plugin.Settings;

namespace DYMO.DCDesktop.Mac.Services;

[DYMOExport(typeof(IApplicationPreferenceHelper), true)]
public class PreferenceHelper : IApplicationPreferenceHelper
{
    public bool AddOrUpdateSerializableValue(string key, IDYMOXMLSerializable serializable)
    {
        var doc = new XDocument();
        // The writer must be disposed before doc.ToString() is called, because disposal flushes
        // what Serialize wrote into the document; the stored value is that document's XML text.
        using (XmlWriter writer = doc.CreateWriter())
        {
            serializable.Serialize(writer);
        }
        // Returns whatever CrossSettings reports for the write.
        return CrossSettings.Current.AddOrUpdateValue(key, doc.ToString());
    }

    public T GetSerializableValueOrDefault<T>(string key, T defaultValue = default) where T : IDYMOXMLSerializable, new()
    {

        // A missing key yields null, which takes the default branch below.
        var value = CrossSettings.Current.GetValueOrDefault(key, null);
        // A fresh T is built up front and filled by Deserialize only when stored XML exists.
        // Otherwise it is discarded and defaultValue is returned, which may be null for reference
        // types.
        var ret = new T();
        if (!string.IsNullOrEmpty(value))
        {
            var doc = XDocument.Parse(value);
            using (XmlReader reader = doc.CreateReader())
            {
                ret.Deserialize(reader);
            }
        }
        else
            ret = defaultValue;
        return ret;
    }

    public bool AddOrUpdateValue<T>(string key, T value)
    {
        // The branch is chosen by testing typeof(T), the generic argument, and not the runtime
        // type of value. Convert.ChangeType then turns the value into the matching overload's
        // type.
        if (typeof(T) == typeof(string))
        {
            var valueAsString = (string)Convert.ChangeType(value, typeof(string));
            return CrossSettings.Current.AddOrUpdateValue(key, valueAsString);
        }
        else if (typeof(T) == typeof(bool))
        {
            var valueAsBool = (bool)Convert.ChangeType(value, typeof(bool));
            return CrossSettings.Current.AddOrUpdateValue(key, valueAsBool);
        }
        else if (typeof(T) == typeof(int))
        {
            var valueAsInt = (int)Convert.ChangeType(value, typeof(int));
            return CrossSettings.Current.AddOrUpdateValue(key, valueAsInt);
        }
        else if (typeof(T) == typeof(float))
        {
            var valueAsFloat = (float)Convert.ChangeType(value, typeof(float));
            return CrossSettings.Current.AddOrUpdateValue(key, valueAsFloat);
        }
        else if (typeof(T) == typeof(decimal))
        {
            var valueAsDecimal = (decimal)Convert.ChangeType(value, typeof(decimal));
            return CrossSettings.Current.AddOrUpdateValue(key, valueAsDecimal);
        }
        else if (typeof(T) == typeof(double))
        {
            var valueAsDouble = (double)Convert.ChangeType(value, typeof(double));
            return CrossSettings.Current.AddOrUpdateValue(key, valueAsDouble);
        }
        else if (typeof(T) == typeof(long))
        {
            var valueAsLong = (long)Convert.ChangeType(value, typeof(long));
            return CrossSettings.Current.AddOrUpdateValue(key, valueAsLong);
        }
        else if (typeof(T) == typeof(Guid))
        {
            var valueAsGuid = (Guid)Convert.ChangeType(value, typeof(Guid));
            return CrossSettings.Current.AddOrUpdateValue(key, valueAsGuid);
        }
        else if (typeof(T) == typeof(DateTime))
        {
            var valueAsDateTime = (DateTime)Convert.ChangeType(value, typeof(DateTime));
            return CrossSettings.Current.AddOrUpdateValue(key, valueAsDateTime);
        }
        else if (value as IDYMOXMLSerializable != null)
        {
            // This last case tests the runtime value, so a null value of a serializable type is
            // not matched and reaches the ArgumentException.
            var serializable = value as IDYMOXMLSerializable;
            return AddOrUpdateSerializableValue(key, serializable!);
        }
        else
            throw new ArgumentException("Unsupported settings type");
    }

    public T GetValueOrDefault<T>(string key, T defaultValue = default)
    {
        object? returnValue = null;

        if (typeof(T) == typeof(string))
        {
            // When the default is a null string it converts to null, so a missing key returns
            // null.
            var defaultValueAsString = (string)Convert.ChangeType(defaultValue, typeof(string));
            returnValue = CrossSettings.Current.GetValueOrDefault(key, defaultValueAsString);
        }
        else if (typeof(T) == typeof(bool))
        {
            var defaultValueAsBool = (bool)Convert.ChangeType(defaultValue, typeof(bool));
            returnValue = CrossSettings.Current.GetValueOrDefault(key, defaultValueAsBool);
        }
        else if (typeof(T) == typeof(int))
        {
            var defaultValueAsInt = (int)Convert.ChangeType(defaultValue, typeof(int));
            returnValue = CrossSettings.Current.GetValueOrDefault(key, defaultValueAsInt);
        }
        else if (typeof(T) == typeof(float))
        {
            var defaultValueAsFloat = (float)Convert.ChangeType(defaultValue, typeof(float));
            returnValue = CrossSettings.Current.GetValueOrDefault(key, defaultValueAsFloat);
        }
        else if (typeof(T) == typeof(decimal))
        {
            var defaultValueAsDecimal = (decimal)Convert.ChangeType(defaultValue, typeof(decimal));
            returnValue = CrossSettings.Current.GetValueOrDefault(key, defaultValueAsDecimal);
        }
        else if (typeof(T) == typeof(double))
        {
            var defaultValueAsDouble = (double)Convert.ChangeType(defaultValue, typeof(double));
            returnValue = CrossSettings.Current.GetValueOrDefault(key, defaultValueAsDouble);
        }
        else if (typeof(T) == typeof(long))
        {
            var defaultValueAsLong = (long)Convert.ChangeType(defaultValue, typeof(long));
            returnValue = CrossSettings.Current.GetValueOrDefault(key, defaultValueAsLong);
        }
        else if (typeof(T) == typeof(Guid))
        {
            var defaultValueAsGuid = (Guid)Convert.ChangeType(defaultValue, typeof(Guid));
            returnValue = CrossSettings.Current.GetValueOrDefault(key, defaultValueAsGuid);
        }
        else if (typeof(T) == typeof(DateTime))
        {
            var defaultValueAsDateTime = (DateTime)Convert.ChangeType(defaultValue, typeof(DateTime));
            returnValue = CrossSettings.Current.GetValueOrDefault(key, defaultValueAsDateTime);
        }
        else if (typeof(IDYMOXMLSerializable).IsAssignableFrom(typeof(T)))
        {
            // Reflection is used because T here lacks the IDYMOXMLSerializable and new()
            // constraints that GetSerializableValueOrDefault requires. MakeGenericMethod checks
            // those constraints at run time, and the result comes back typed as object.
            returnValue = GetType()
                .GetMethod("GetSerializableValueOrDefault")!
                .MakeGenericMethod(typeof(T))
                .Invoke(this, [key, defaultValue]);
        }
        else
            throw new ArgumentException("Unsupported settings type");

        // For the nine listed types this converts the stored value to T; a serializable result
        // whose runtime type is exactly T passes through unchanged.
        return (T)Convert.ChangeType(returnValue, typeof(T));
    }

    public void ClearPreferences() => CrossSettings.Current.Clear();

    /// <summary>
    /// Returns an already-completed task; nothing is flushed here.
    /// </summary>
    public System.Threading.Tasks.Task SaveLocal()
    {
        return System.Threading.Tasks.Task.CompletedTask;
    }
}
