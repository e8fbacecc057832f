/*
 * Builds the list of label applications offered for the paper in a paper model and the printer in
 * a printer model. The list is built lazily, sorted by each application's order, and cached. A
 * printer change or a label info change clears the cache and raises TemplatesChanged, so readers
 * get a rebuilt list. Applications without template support get two generated default labels with
 * opposite orientations. The others load their templates from the template service the first time
 * they are read. Which applications are enabled depends on the paper kind and on whether the last
 * changed label info is a DowStorage label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DYMO.Application.AllPlatforms.Controls;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Models
{
	public class TemplateSelectionModel
	{
		#region Fields

		private PrinterRegionBaseModel _printerModel;

		private PaperRegionBaseModel _paperModel;

		private ILabelApplicationService _labelAppService;

		private ILabelTemplateService _templateService;

		private IEnumerableCollection<LabelApplicationItem> _labelApplications;

		/// <summary>
		/// Last label info received from the paper model's change event. It stays null until the
		/// first change.
		/// </summary>
		private ILabelInfo<IPaperInfo> _changedLabelInfo;

		#endregion Fields

		#region Properties

		protected ILabelApplicationService LabelAppService => _labelAppService ?? (_labelAppService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelApplicationService>().Value);

		protected ILabelTemplateService TemplateService => _templateService ?? (_templateService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelTemplateService>().Value);

		#endregion Properties

		#region Events

		public event EventHandler<ILabel<ILayoutManager>> CurrentTemplateChanged;
		protected void OnCurrentTemplateChanged()
		{
			CurrentTemplateChanged?.Invoke(this, CurrentTemplate);
		}

		public event EventHandler TemplatesChanged;
		protected void OnTemplatesChanged()
		{
			// Clearing the cache before raising the event means handlers that read
			// LabelApplications get a list rebuilt for the new paper and printer.
			_labelApplications = null;
			TemplatesChanged?.Invoke(this, new EventArgs());
		}

		#endregion Events

		#region Public properties

		public PaperRegionBaseModel PaperModel => _paperModel;

		public ILabel<ILayoutManager> CurrentTemplate { get; set; }

		public IEnumerableCollection<LabelApplicationItem> LabelApplications
		{
			get
			{
				if (_labelApplications == null)
				{
					var apps = LabelAppService.AllLabelApplications.ToList();
					// Sorts ascending by Metadata.Order, so orders 3, 1, 2 become 1, 2, 3.
					// List.Sort is not stable, so equal orders may appear in any order.
					apps.Sort(CompareLabelApps);
					var lableApplicationsItems = new EnumerableCollection<LabelApplicationItem>();
					foreach (var app in apps)
					{
						LabelApplicationItem labelAppItem;
						if (app.Metadata.SupportsTemplates == false)
						{
							IEnumerable defaultTemplates = GetDefaultTemplates(app.Value);
							labelAppItem = new LabelApplicationItem(app, defaultTemplates);
						}
						else
						{
							labelAppItem = new LabelApplicationItem(app, _paperModel.CurrentLabelInfo);
						}
						//Check labelApplications supports continuous printing.
						if (_paperModel.CurrentLabelInfo is IContinuousLabelInfo && app.Metadata.SupportsContinuousPaper == false)
						{
							// The paper kind checks come first. An application that cannot use
							// continuous or die-cut paper is disabled whatever its name. Only
							// applications that pass them reach the DowStorage rule.
							labelAppItem.IsEnabled = false;
						}
						else if (_paperModel.CurrentLabelInfo is IDieCutLabelInfo && app.Metadata.SupportsDieCutPaper == false)
						{
							labelAppItem.IsEnabled = false;
						}
						else if (ChangedLabelInfo is null)
						{
							// With no label info change seen yet, the paper is treated as
							// non-DowStorage, so every application except DowStorage is enabled.
							labelAppItem.IsEnabled = GetLabelApplicationItemIsEnabled(labelAppItem, false);
						}
						else
						{
							labelAppItem.IsEnabled = GetLabelApplicationItemIsEnabled(labelAppItem, DowStorageLabelHelper.IsDowStorageLabel(ChangedLabelInfo.SKU));
						}
						lableApplicationsItems.Add(labelAppItem);
					}
					_labelApplications = lableApplicationsItems;
				}
				return _labelApplications;
			}
		}

		public ILabelInfo<IPaperInfo> ChangedLabelInfo
		{
			get => _changedLabelInfo;
			set => _changedLabelInfo = value;
		}

		#endregion Public properties

		#region Constructors

		public TemplateSelectionModel(PrinterRegionBaseModel printerModel, PaperRegionBaseModel paperModel)
		{
			_printerModel = printerModel;
			_printerModel.PrinterChanged += _printerModel_PrinterChanged;

			_paperModel = paperModel;
			_paperModel.CurrentLabelInfoChanged += PaperModel_CurrentLabelInfoChanged;
		}

		#endregion Constructors

		#region Public methods

		/// <summary>
		/// Resets IsEnabled from the DowStorage rule alone, without the paper kind checks applied
		/// when the list is built. Reading LabelApplications builds the list first if it is
		/// cleared.
		/// </summary>
		public void ReloadLabelApplicationsEnable(bool isDowStorage)
		{
			foreach (var app in LabelApplications)
			{
				app.IsEnabled = GetLabelApplicationItemIsEnabled(app, isDowStorage);
			}
		}

		#endregion Public methods

		#region Letiou lokalni metody

		private bool GetLabelApplicationItemIsEnabled(LabelApplicationItem item, bool isDowStorage)
		{
			// The two results are opposite. For a DowStorage label only the application named
			// DowStorage is enabled, and otherwise every other one is. The name match ignores
			// case, so "dowstorage" matches.
			if (isDowStorage)
			{
				return string.Equals(item.LabelApplication.Metadata.LabelApplicationName, "DowStorage", StringComparison.OrdinalIgnoreCase);
			}
			return string.Equals(item.LabelApplication.Metadata.LabelApplicationName, "DowStorage", StringComparison.OrdinalIgnoreCase) == false;
		}

		private int CompareLabelApps(Lazy<ILabelApplication, ILabelApplicationCapabilities> item0, Lazy<ILabelApplication, ILabelApplicationCapabilities> item1)
		{
			// Compares only Metadata.Order. Display names play no part in the order.
			return item0.Metadata.Order.CompareTo(item1.Metadata.Order);
		}

		private IEnumerable GetDefaultTemplates(ILabelApplication application)
		{
			// Null when the application does not implement IDefaultLabel. Both labels then stay
			// without default content.
			var ap = application as IDefaultLabel;
			var layout = application.CreateLayoutManager(_paperModel.CurrentLabelInfo);
			// Both labels use the current printer's minimum label length, or none without a
			// current printer.
			var portrait = LabelFactory.Create(_paperModel.CurrentLabelInfo, layout, _printerModel.CurrentPrinter?.MinimumLabelLength ?? 0);
			// The first label takes the paper's default orientation, which may be Landscape. The
			// second always gets the opposite one, so the pair covers both orientations.
			portrait.Orientation = portrait.PaperInfo.DefaultOrientation;
			// Each label gets its own layout manager, so the two labels do not share one.
			var layout2 = application.CreateLayoutManager(_paperModel.CurrentLabelInfo);
			var landscape = LabelFactory.Create(_paperModel.CurrentLabelInfo, layout2, _printerModel.CurrentPrinter?.MinimumLabelLength ?? 0);
			landscape.Orientation = portrait.Orientation == ELabelOrientation.Portrait ? ELabelOrientation.Landscape : ELabelOrientation.Portrait;
			if (ap != null)
			{
				ap.AddDefaultContent(portrait);
				ap.AddDefaultContent(landscape);
			}
			return new List<ILabel<ILayoutManager>>() { portrait, landscape };
		}

		private void _printerModel_PrinterChanged(object sender, IPrinter e)
		{
			OnTemplatesChanged();
		}

		private void PaperModel_CurrentLabelInfoChanged(object sender, ILabelInfo<IPaperInfo> e)
		{
			// Stored before the event is raised, so the rebuild triggered by handlers sees the new
			// label info.
			ChangedLabelInfo = e;

			OnTemplatesChanged();
		}

		#endregion Letiou lokalni metody
	}

	/// <summary>
	/// A master list entry for one label application. Its templates are resolved once, through a
	/// Lazy, the first time Items is read.
	/// </summary>
	public class LabelApplicationItem : MasterItem
	{
		private Lazy<IEnumerable> _lazyTemplates;

		/// <summary>
		/// Becomes true after Items is first read.
		/// </summary>
		public bool AreTemplatesLoaded => _lazyTemplates.IsValueCreated;

		public override IEnumerable Items => _lazyTemplates.Value;

		public Lazy<ILabelApplication, ILabelApplicationCapabilities> LabelApplication { get; private set; }

		public LabelApplicationItem(Lazy<ILabelApplication, ILabelApplicationCapabilities> labelApp, ILabelInfo<IPaperInfo> labelInfo)
			: base(labelApp.Metadata.DisplayName, null)
		{
			LabelApplication = labelApp;
			// The template service lookup runs on the first read of Items, with a wait cursor
			// shown. It uses the label info captured when the item was created.
			_lazyTemplates = new Lazy<IEnumerable>(() => {
				IWaitCursor waitCurosr = ServiceLocator.Instance.CreateTypeFromInterface<IWaitCursor>();
				waitCurosr.ShowWaitCursor();
				var returns = ServiceLocator.Instance.CreateServiceFromInterface<ILabelTemplateService>().Value.GetTemplatesForAppAndLabel(labelApp.Metadata.TemplateKeyword, labelInfo, false);
				waitCurosr.HiedeWaitCursor();
				return returns;
			});
		}

		public LabelApplicationItem(Lazy<ILabelApplication, ILabelApplicationCapabilities> labelApp, IEnumerable templates)
			: base(labelApp.Metadata.DisplayName, null)
		{
			LabelApplication = labelApp;
			// An already-built template list is returned as given, so reading Items costs nothing.
			_lazyTemplates = new Lazy<IEnumerable>(() => { return templates; });
		}
	}
}
