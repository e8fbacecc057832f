/*
 * Two binding converters read a printer error object. The string converter shows its first error
 * message or an empty string. The bool converter gives true when there is nothing to show, so the
 * UI can hide an error area.
 */
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.LabelAPI.Public.UserSettings.Interfaces;
using System;
using System.Linq;

namespace DYMO.DCDesktop.Mac.ViewControllers
{
	#region NullToEmptyStringConvrtrsNewLabel 
	public class NullToEmptyStringConverterNewLabel : IValueConverter<string>
	{
        public Func<object, string> PropertyGetConverter
		{
			get
			{
				return
					(obj) =>
					{
						IPrinterError error = obj as IPrinterError;
						if(error != null)
						{
							if(error.Errors != null && error.Errors.Length != 0)
							{
								return error.Errors.FirstOrDefault();
							}
							else
							{
								return string.Empty;
							}
						}
						return string.Empty;
					};
			}
		}

        public Func<string, object> PropertySetConverter
		{
			get
			{
				return (s) => s ?? string.Empty;
			}
		}

	}

	public class NullToBoolInvertedConverterNewLabel : IValueConverter<bool>
	{
		public Func<object, bool> PropertyGetConverter
		{
			get
			{
				return
					(obj) =>
					{
						IPrinterError error = obj as IPrinterError;
						if(error != null)
						{
							// For example, an error whose Errors array is null or has length 0
							// gives true. Any object that is not an IPrinterError, null included,
							// also gives true through the fallback below.
							return error.Errors == null || error.Errors.Length == 0;
						}
						return true;
					};
			}
		}

		public Func<bool, object> PropertySetConverter
		{
			get
			{
				return (s) => s;
			}
		}

	}



	#endregion
}
