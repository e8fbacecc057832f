/*
 * Stores the desktop application's preferences in the inherited Helper key-value store, where each
 * property reads its key with a fallback default and writes the new value back on set. The ruler,
 * guide, print-settings and language setters also publish change events so listeners can react.
 * Language is kept through a shared settings helper instead of Helper. ClearPreferences empties
 * the store, then uses reflection to republish the reset value of every property marked with the
 * Preference attribute, followed by a general reset event. SetAssemblyVersion must run before
 * LastInstalledVersion is read, because that getter builds its default from the stored assembly
 * version.
 */
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.Misc;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Misc;
using DYMO.LabelAPI;
using DYMO.CrossPlatform.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;
using System.Globalization;

namespace DYMO.DCDesktop.Services
{
	[DYMO.CrossPlatform.Common.ServiceLocator.DYMOServiceExport(typeof(IDesktopPreferenceService))]
	public class DesktopPreferenceService : PreferenceService, IDesktopPreferenceService
	{
		#region constants
		/// <summary>
		/// Separates width and height in cached window size strings, as in "800,600".
		/// </summary>
		private readonly string WINDOW_SIZE_DELIMETER = ",";
		#endregion

		#region fields

		/// <summary>
		/// Set only by SetAssemblyVersion and null until then; AssemblyVersion returns it directly
		/// and LastInstalledVersion derives its default from it.
		/// </summary>
		private Version _appVersion;

		#endregion


		#region properties

		/// <summary>
		/// Resolved from the service locator on every access rather than cached.
		/// </summary>
		protected IFileService FileService { get { return ServiceLocator.Instance.CreateServiceFromInterface<IFileService>().Value; } }

		public string LastSavedLabelApplication
		{
			get
			{
				return Helper.GetValueOrDefault<string>("LastSavedLabelApplication", string.Empty);
			}
			set
			{
				Helper.AddOrUpdateValue<string>("LastSavedLabelApplication", value);
			}
		}

		public string LastSavedPath
		{
			get
			{
				return Helper.GetValueOrDefault<string>("LastSavedPath", string.Empty);
			}
			set
			{
				Helper.AddOrUpdateValue<string>("LastSavedPath", value);
			}
		}

		public bool ContextHelp
		{
			get
			{
				return Helper.GetValueOrDefault<bool>("ContextHelp", false);
			}
			set
			{
				Helper.AddOrUpdateValue<bool>("ContextHelp", value);
			}
		}

		/// <summary>
		/// The attribute names the event type that ClearPreferences looks up and republishes for
		/// this property after a reset.
		/// </summary>
		[Preference(typeof(DYMO.CrossPlatform.Services.Events.ShowRulerChangedEvent))]
		public bool ShowRulers
		{
			get
			{
				return Helper.GetValueOrDefault<bool>("ShowRulers", true);
			}
			set
			{
				Helper.AddOrUpdateValue<bool>("ShowRulers", value);
				// Published after the store is written, so a handler that reads ShowRulers back
				// gets the new value.
				ShowRulerChangedEvent.Publish(value, null, null);
			}
		}

		public float ScreenDPI
		{
			get
			{
				// 0 is the value returned when no DPI has been stored.
				return Helper.GetValueOrDefault<float>("SCREENDPI", 0f);
			}
			set
			{
				Helper.AddOrUpdateValue<float>("SCREENDPI", value);
			}
		}

		[Preference(typeof(ShowGuidesChangedEvent))]
		public bool ShowGuides
		{
			get
			{
				return Helper.GetValueOrDefault<bool>("ShowGuides", true);
			}
			set
			{
				Helper.AddOrUpdateValue<bool>("ShowGuides", value);
				ShowGuidesChangedEvent.Publish(value, null, null);
			}
		}


		public int NumberOfRecentLabels
		{
			get
			{
				return Helper.GetValueOrDefault<int>("NumberOfRecentLabels", 10);
			}
			set
			{
				Helper.AddOrUpdateValue<int>("NumberOfRecentLabels", value);
			}
		}

		public bool AutoCutter
		{
			get
			{
				return Helper.GetValueOrDefault<bool>("AutoCutter", false);
			}
			set
			{
				Helper.AddOrUpdateValue<bool>("AutoCutter", value);
			}
		}

		public PrintSettings PrintSettings
		{
			get
			{
				// Stored in serialized form; a new default PrintSettings is returned when nothing
				// has been saved.
				return Helper.GetSerializableValueOrDefault<PrintSettings>("PrintSettings", new PrintSettings());
			}
			set
			{
				Helper.AddOrUpdateSerializableValue("PrintSettings", value);
				EventService.Value.GetEvent<PrintSettingsChangedEvent>().Publish(value, null, null);
			}
		}

		public string Language
		{
			get
			{
				// Reads through the shared settings helper instead of Helper, falling back to the
				// language helper's default language when unset.
				var sharedSettingsManager = ServiceLocator.Instance.CreateTypeFromInterface<ISharedSettingHelper>();
				var languageHelper = ServiceLocator.Instance.CreateTypeFromInterface<ILanguageHelper>();
				return sharedSettingsManager.GetSharedString("Language", languageHelper.GetDefaultLanguage());
			}
			set
			{
				var sharedSettingsManager = ServiceLocator.Instance.CreateTypeFromInterface<ISharedSettingHelper>();
				sharedSettingsManager.SetSharedString("Language", value);
				EventService.Value.GetEvent<LanguageChangedEvent>().Publish(value, null, null);
			}
		}

		public bool StartWithLayoutLocked
		{
			get
			{
				return Helper.GetValueOrDefault<bool>("LayoutLocked", false);
			}
			set
			{
				Helper.AddOrUpdateValue<bool>("LayoutLocked", value);
			}
		}

		/// <summary>
		/// This and the other window position and size properties return -1 when no value has been
		/// saved.
		/// </summary>
		public double MainWindowWidth
		{
			get
			{
				return Helper.GetValueOrDefault<double>("MainWindowWidth", -1);
			}
			set
			{
				Helper.AddOrUpdateValue<double>("MainWindowWidth", value);
			}
		}

		public double MainWindowHeight
		{
			get
			{
				return Helper.GetValueOrDefault<double>("MainWindowHeight", -1);
			}
			set
			{
				Helper.AddOrUpdateValue<double>("MainWindowHeight", value);
			}
		}

		public bool IsMainWindowMaximized
		{
			get
			{
				return Helper.GetValueOrDefault<bool>("IsMainWindowMaximized", false);
			}
			set
			{
				Helper.AddOrUpdateValue<bool>("IsMainWindowMaximized", value);
			}
		}

		public double MainWindowLeft
		{
			get
			{
				return Helper.GetValueOrDefault<double>("MainWindowLeft", -1);
			}
			set
			{
				Helper.AddOrUpdateValue<double>("MainWindowLeft", value);
			}
		}

		public double MainWindowTop
		{
			get
			{
				return Helper.GetValueOrDefault<double>("MainWindowTop", -1);
			}
			set
			{
				Helper.AddOrUpdateValue<double>("MainWindowTop", value);
			}
		}

		public System.Version AssemblyVersion
		{
			get
			{
				return _appVersion;
			}
		}

		public System.Version LastInstalledVersion
		{
			get
			{
				// With no stored value, the current assembly version is the default, so the last
				// installed version matches the running one; Version.Parse throws if the stored
				// text is not a valid version.
				string defaultVersion = _appVersion.ToString();
				return Version.Parse(Helper.GetValueOrDefault<string>("LastInstalledVersion", defaultVersion));
			}
			set
			{
				Helper.AddOrUpdateValue<string>("LastInstalledVersion", value.ToString());
			}
		}

		/// <summary>
		/// Kept as one semicolon-terminated string, so the list ["A", "B"] is stored as "A;B;" and
		/// read back with the empty trailing entry removed. Each read builds a new list, so changes
		/// only persist when the list is assigned back.
		/// </summary>
		public List<string> BothRollPrinters
		{
			get
			{
				var printers = Helper.GetValueOrDefault<string>("BothRollPrinters", String.Empty);
				var printerList = printers.Split(new string[] { ";" },
				   StringSplitOptions.RemoveEmptyEntries).ToList<string>();
				return printerList;
			}
			private set
			{
				var printers = string.Empty;
				foreach (var printer in value)
				{
					printers += printer + ";";
				}
				Helper.AddOrUpdateValue<string>("BothRollPrinters", printers);
			}
		}

		/// <summary>
		/// Adds the name only if it is not already listed, then writes the whole list back, so
		/// repeated calls leave a single entry.
		/// </summary>
		public void AddBothRollPrinter(string printerName)
		{
			var printers = BothRollPrinters;
			if (printers.Where(p => p == printerName).Count() == 0)
			{
				printers.Add(printerName);
			}
			BothRollPrinters = printers;
		}

		/// <summary>
		/// List.Remove drops only the first match; AddBothRollPrinter never adds a duplicate, so
		/// one removal clears the name.
		/// </summary>
		public void RemoveBothRollPrinter(string printerName)
		{
			var printers = BothRollPrinters;
			if (printers.Where(p => p == printerName).Count() > 0)
			{
				printers.Remove(printerName);
			}
			BothRollPrinters = printers;
		}

		public void SetAssemblyVersion(System.Version version)
		{
			_appVersion = version;
		}

		public bool CheckForUpdates
		{
			get
			{
				return Helper.GetValueOrDefault<bool>("CheckForUpdates", true);
			}
			set
			{
				Helper.AddOrUpdateValue<bool>("CheckForUpdates", value);
			}
		}


		public DateTime LastUpdateCheck
		{
			get
			{
				var lastUpdateString = Helper.GetValueOrDefault<string>("LastUpdateCheck", String.Empty);
				// An empty or missing value yields DateTime.MinValue in local time, which callers
				// see as "never checked".
				if (String.IsNullOrWhiteSpace(lastUpdateString)) return DateTime.MinValue.ToLocalTime();

				DateTime lastUpdateCheck;
				const string dateFormat = "yyyy-MM-dd HH:mm:ss";
				// AssumeUniversal with AdjustToUniversal reads the stored text as UTC, matching
				// the setter, and the result is converted to local time before it is returned.
				if (DateTime.TryParseExact(lastUpdateString, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out lastUpdateCheck))
				{
					return lastUpdateCheck.ToLocalTime();
				}
				else
				{
					// Text that does not match the format also falls back to the minimum value
					// rather than throwing.
					return DateTime.MinValue.ToLocalTime();
				}
			}
			set
			{
				const string dateFormat = "yyyy-MM-dd HH:mm:ss";
				// The value is converted to UTC before formatting, matching the getter, which
				// treats the stored text as UTC.
				var lastUpdateCheckString = value.ToUniversalTime().ToString(dateFormat, CultureInfo.InvariantCulture);
				Helper.AddOrUpdateValue<string>("LastUpdateCheck", lastUpdateCheckString);
			}
		}

		public string BackupLabel
		{
			get
			{
				return Helper.GetValueOrDefault<string>("BackupLabel", string.Empty);
			}
			set
			{
				Helper.AddOrUpdateValue<string>("BackupLabel", value);
			}
		}

		public async Task SaveLocal()
		{
			// Persists the values held by Helper to local storage.
			await Helper.SaveLocal();
		}

		public override void ClearPreferences()
		{
			// The default label object cache is emptied before the stored preferences are removed.
			DefaultLabelObjectCache.Clear();
			Helper.ClearPreferences();
			// Written back as false immediately after the clear, so the emptied store still holds
			// this flag.
			Helper.AddOrUpdateValue<bool>("UpgradeRequired", false);
			// For each property carrying PreferenceAttribute, the attribute's first constructor
			// argument is the event type. GetEvent is closed over that type by reflection, and
			// that event's Publish is invoked with the property's current value. Because the store
			// was just cleared, that value is the getter's default, so ShowRulers publishes true.
			foreach (var property in typeof(DesktopPreferenceService).GetRuntimeProperties())
			{
				foreach (var attributedata in property.CustomAttributes)
				{
					if (attributedata.AttributeType.Equals(typeof(DYMO.CrossPlatform.Services.ServiceImplementations.PreferenceAttribute)))
					{
						var preferencetype = (Type)attributedata.ConstructorArguments[0].Value;
						var getEventMethod = EventService.Value.GetType().GetRuntimeMethod("GetEvent", new Type[] { }).MakeGenericMethod(new Type[] { preferencetype });
						var dymoevent = getEventMethod.Invoke(EventService.Value, new object[] { });
						// Takes the first method named Publish and passes it the value followed by
						// two nulls, the same argument shape the setters use.
						dymoevent.GetType().GetRuntimeMethods().First(u => u.Name.Equals("Publish")).Invoke(dymoevent, new object[] { property.GetValue(this), null, null });
					}
				}
			}
			// Raised after all per-preference events, so listeners to the reset see the individual
			// changes already applied.
			ResetEvent.Publish("PreferencesReset", null, null);
		}


		public List<CultureInfo> GetLanguages()
		{
			return LanguageHelper.GetLanguages();
		}

		protected ILanguageHelper LanguageHelper
		{
			get
			{
				// Created lazily on first use and reused afterwards.
				if (_languagehelper == null)
				{
					_languagehelper = ServiceLocator.Instance.CreateTypeFromInterface<ILanguageHelper>();
				}
				return _languagehelper;
			}
		}

		private ILanguageHelper _languagehelper;

		public DYMOSize GetSizeForWindow(BaseViewModel windowContent)
		{
			SerializableStringDictionary dictionary;
			// If we called normally the CultureInfo.InvariantCulture would get cached in the .ctor from the TypeConverter, leading to a wrong cached value, therefore resetting to what could be the cached one on App exit
			using (new ScopeInvariantLocale())
			{
				// Null when no window sizes have been saved yet.
				dictionary = Helper.GetValueOrDefault<SerializableStringDictionary>("CachedWindowSizes", null);
			}
			var size = new DYMOSize();
			// The view model's full type name is the key, so all instances of one view model type
			// share a single saved size.
			var key = windowContent.GetType().ToString();

			if (dictionary != null && dictionary.ContainsKey(key))
			{
				// A saved "800,600" splits into 800 and 600. int.Parse throws if an entry is
				// malformed. A missing entry returns a default DYMOSize.
				var dims = dictionary[key].Split(new string[] { WINDOW_SIZE_DELIMETER }, StringSplitOptions.RemoveEmptyEntries);
				size = new DYMOSize(int.Parse(dims[0]), int.Parse(dims[1]));
			}
			return size;
		}

		public void SetSizeForWindow(BaseViewModel windowContent, DYMOSize size)
		{
			var dictionary = Helper.GetValueOrDefault<SerializableStringDictionary>("CachedWindowSizes", null);
			if (dictionary == null)
			{
				dictionary = new SerializableStringDictionary();
			}
			// The casts drop fractions, so a size of 800.7 by 600.2 is stored as "800,600".
			var newdim = String.Format("{0}{1}{2}", (int)size.Width, WINDOW_SIZE_DELIMETER, (int)size.Height);
			var key = windowContent.GetType().ToString();

			if (dictionary.ContainsKey(key))
			{
				dictionary[key] = newdim;
			}
			else
			{
				dictionary.Add(key, newdim);
			}
			// If we called normally the CultureInfo.InvariantCulture would get cached in the .ctor from the TypeConverter, leading to a wrong cached value, therefore resetting to what could be the cached one on App exit
			using (new ScopeInvariantLocale())
			{
				// The whole dictionary is written back, including entries for other windows.
				Helper.AddOrUpdateValue("CachedWindowSizes", dictionary);
			}
		}
		#endregion
	}
}
