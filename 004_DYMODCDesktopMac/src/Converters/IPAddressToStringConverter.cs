/*
 * Shows an IP address as text and parses edited text back into an address.
 */
using System;
using System.Net;
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;

namespace DYMO.DCDesktop.Mac.Converters
{
	public class IPAddressToStringConverter : IValueConverter<string>
	{

		public Func<object, string> PropertyGetConverter
		{
			get
			{
				return (object obj) =>
				{
					var ipAddress = obj as IPAddress;

					// A null source, or one that is not an address, shows as empty text.
					if (ipAddress == null)
						return string.Empty;

					return ipAddress.ToString();
				};
			}
		}

		public Func<string, object> PropertySetConverter
		{
			get
			{
				return (string str) =>
				{
					if (string.IsNullOrEmpty(str))
						return null;

					IPAddress ipAddress;

					// Empty or unparseable text yields null instead of throwing.
					if (IPAddress.TryParse(str, out ipAddress))
						return ipAddress;

					return null;
				};
			}
		}
	}
}
