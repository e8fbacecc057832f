/*
 * Copies a changed property from the source label object to every shadow object by looking the
 * property up by name at run time.
 */
using System.Reflection;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.CrossPlatform.Common;
using System.Collections.Generic;

namespace DYMO.DCDesktop.Factories
{
	public class ReflectionWorker<T> : IProxyWorker<T>
		{
		public ReflectionWorker(T source)
			{
			Source = source;
			}

	public T Source { get; set; }

	public void DoWork(LabelObjectContentChangedEventArgs e, List<T> shadowObjects)
		{
		PropertyInfo propertyInfo = Source.GetType().GetRuntimeProperty(e.PropertyName);
		// Unknown or read-only properties are skipped; each shadow must be of a type that has this
		// property, or SetValue throws.
		if (propertyInfo == null || propertyInfo.CanWrite == false)
			{
			return;
			}

        object value = propertyInfo.GetValue(Source);


        for (var i = 0; i < shadowObjects.Count; i++)
			{
            propertyInfo.SetValue(shadowObjects[i], value);
			}
        }
	}
}
