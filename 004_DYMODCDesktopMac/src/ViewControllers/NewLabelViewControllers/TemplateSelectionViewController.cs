/*
 * Drives a two-level picker in which choosing an entry in the label-applications collection view
 * fills the templates collection view with that entry's labels, and choosing a template writes it
 * to the view model's CurrentTemplate. A one-way binding pushes the view model's LabelApplications
 * into the LabelApplications property, whose setter rebuilds the data source and replays both
 * selection handlers. lastSelectedLabelApplicationIndexSet is written by the application selection
 * handler and read back by UpdateSelectedLabelApplication. Preview events go to
 * PreviewLabelCommand and label double-clicks go to CommitCommand.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.AllPlatforms.Resources.Localization;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Layouts;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Models;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using ObjCRuntime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DYMO.DCDesktop.Mac.ViewControllers.NewLabelViewControllers
{
	[Register("TemplateSelectionViewController")]
	public partial class TemplateSelectionViewController : BaseVMNoNewViewController<TemplateSelectionViewModel>
	{
		public TemplateSelectionViewController(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public TemplateSelectionViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public TemplateSelectionViewController() : base("TemplateSelectionView", NSBundle.MainBundle)
		{
			Initialize();
		}

		/// <summary>
		/// Holds the application selection to restore for non-DowStorage SKUs. It starts at index 0
		/// in InitBindings and is not updated while the current SKU is a DowStorage label, so the
		/// forced index-11 selection never replaces it.
		/// </summary>
		NSIndexSet lastSelectedLabelApplicationIndexSet;

		/// <summary>
		/// Each constructor calls this, so the preview subscription exists however the controller
		/// is created.
		/// </summary>
		void Initialize()
		{
			EventService.GetEvent<PreviewLabelEvent>().Subscribe(OnPreviewLabel);
		}

		protected override void SetControlProperties()
		{
			SetStrings();
			SetStyles();
		}

		protected override void InitializeBindings()
		{
			InitBindings();
		}

		void SetStrings()
		{
			_templatesTitleTextField.StringValue = SelectTemplateLoc.TemplateTitle;
			UpdateSelectAppTextField();
		}

		void SetStyles()
		{
			_labelApplicationsBox.FillColor = UIColors.UIDetailColor;
			_templatesTitleTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.Transparent, UIColors.TextColor);
			_selectedApplicationTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.Transparent, UIColors.TextColor);
			_labelApplicationsCollectionView.WantsLayer = true;
			_labelApplicationsCollectionView.Layer.BackgroundColor = UIColors.UIDetailColor.CGColor;
		}

		private void OnPreviewLabel(ILabel<ILayoutManager> label)
		{
			this.ViewModel.PreviewLabelCommand.Execute(label);
		}

		public IEnumerableCollection<LabelApplicationItem> LabelApplications
		{
			get { return _labelApplications; }
			// The order matters: the data source is replaced and reloaded before the selection is
			// restored, and both handlers then run with null arguments so the templates list and
			// CurrentTemplate follow the restored selection.
			set
			{
				_labelApplications = value;
				_labelApplicationsCollectionView.DataSource = new LabelApplicationCollectionViewSource(_labelApplications);
				_labelApplicationsCollectionView.ReloadData();
				// This does nothing until InitBindings has set _collectionViewInitialized.
				UpdateSelectedLabelApplication();
				CollDelegate_SelectionChanged(null, null);
				TemplatesDelegate_SelectionChanged(null, null);
			}
		}

		private IEnumerableCollection<LabelApplicationItem> _labelApplications;
		private bool _collectionViewInitialized;

		void InitBindings()
		{
			Bindings.Add(Binding<IEnumerableCollection<LabelApplicationItem>>
				.Create()
				.FromSource(ViewModel, "LabelApplications")
				.ToDestination(this, "LabelApplications")
				.OneWay().Bind());

			var labelApplicationCollectionViewSource = new LabelApplicationCollectionViewSource(ViewModel.LabelApplications);

			_labelApplicationsCollectionView.DataSource = labelApplicationCollectionViewSource;
			var labelApplicationsDelegate = new CollectionViewChangedDelegate();
			labelApplicationsDelegate.SelectionChanged += CollDelegate_SelectionChanged;

			_labelApplicationsCollectionView.Delegate = labelApplicationsDelegate;
			_labelApplicationsCollectionView.RegisterNib(new NSNib("LabelApplicationCollectionViewItem", NSBundle.MainBundle), "labelApplicationItem");

			// The templates view's layout must be a CollectionViewLeftFlowLayout, because the next
			// lines set properties on the cast result.
			var layout = _templatesCollectionView.CollectionViewLayout as CollectionViewLeftFlowLayout;

			layout.SectionInset = new NSEdgeInsets(0, 0, 0, 0);
			// The templates are laid out as fixed 220 by 150 items with 20 points between them and
			// no section inset.
			layout.ItemSize = new CGSize(220, 150);
			layout.MinimumInteritemSpacing = 20;

			_templatesCollectionView.RegisterNib(new NSNib("LabelCollectionViewItem", NSBundle.MainBundle), "labelItem");

			var templatesDelegate = new CollectionViewChangedDelegate();
			templatesDelegate.SelectionChanged += TemplatesDelegate_SelectionChanged;

			_templatesCollectionView.Delegate = templatesDelegate;
			// The first application is selected by default. A DowStorage SKU on the current
			// template selects index 11 instead, while the remembered set stays at index 0.
			var selectedIndexSet = new NSIndexSet(0);
			lastSelectedLabelApplicationIndexSet = selectedIndexSet;

			if (DowStorageLabelHelper.IsDowStorageLabel(ViewModel?.CurrentTemplate?.LabelInfo?.SKU))
			{
				selectedIndexSet = new NSIndexSet(11);
			}

			_labelApplicationsCollectionView.SelectionIndexes = selectedIndexSet;
			// The handlers are called directly, so the templates list, CurrentTemplate and the
			// heading reflect the initial selection.
			CollDelegate_SelectionChanged(null, null);
			_templatesCollectionView.SelectionIndexes = new NSIndexSet(0);
			TemplatesDelegate_SelectionChanged(null, null);
			// From here on, the LabelApplications setter restores the selection.
			_collectionViewInitialized = true;
			ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<LabelDoubleClickedEvent>().Subscribe(OnLabelDoubleClicked);
		}

		/// <summary>
		/// The handler reads only the first selected index path and returns early when nothing is
		/// selected. Otherwise that item becomes SelectedLabelApplication, and its Items become the
		/// templates data source. Template 0 is then selected and handled, and the heading is
		/// refreshed. For example, picking the application at index 3 while the template is not
		/// DowStorage records NSIndexSet(3).
		/// </summary>
		void CollDelegate_SelectionChanged(object sender, EventArgs e)
		{
			var selectedIndexes = _labelApplicationsCollectionView.SelectionIndexPaths;

			if (selectedIndexes.Count == 0)
			{
				return;
			}
			var indexPath = selectedIndexes.First() as NSIndexPath;
			var item = _labelApplicationsCollectionView.GetItem(indexPath.Item) as LabelApplicationCollectionViewItem;
			ViewModel.SelectedLabelApplication = item.LabelApplicationItem;
			if (!DowStorageLabelHelper.IsDowStorageLabel(ViewModel?.CurrentTemplate?.LabelInfo?.SKU))
			{
				lastSelectedLabelApplicationIndexSet = new NSIndexSet(GetLabelApplicationIndex());
			}

			var itemSelected = ViewModel.SelectedLabelApplication.Items as IEnumerable<ILabel<ILayoutManager>>;
			var labelSource = new LabelCollectionViewDataSource() { Items = itemSelected };

			_templatesCollectionView.DataSource = labelSource;
			//Force select a top template
			_templatesCollectionView.SelectionIndexes = new NSIndexSet(0);
			TemplatesDelegate_SelectionChanged(null, null);
			UpdateSelectAppTextField();
		}

		/// <summary>
		/// CurrentTemplate changes only when a selected template item yields a label, so an empty
		/// selection keeps the previous template. Command states are re-queried in every case.
		/// </summary>
		void TemplatesDelegate_SelectionChanged(object sender, EventArgs e)
		{
			var selectedIndexes = _templatesCollectionView.SelectionIndexPaths;
			ILabel<ILayoutManager> label = null;

			if (selectedIndexes.Count > 0)
			{
				var indexPath = selectedIndexes.First() as NSIndexPath;
				var item = _templatesCollectionView.GetItem(indexPath.Item) as LabelCollectionViewItem;

				label = item.Label;
			}

			if (label != null)
			{
				ViewModel.CurrentTemplate = label;
			}

			DYMOCommandManager.Instance.InvalidateRequerySuggested();
		}

		/// <summary>
		/// Change LabelApplication selected view (if tempalte opened with template selection dialog)
		/// </summary>
		private void UpdateSelectedLabelApplication()
		{
			// The SKU comes from Model.ChangedLabelInfo first and falls back to CurrentTemplate.
			// For a DowStorage SKU, index 11 is selected and SelectedLabelApplication becomes the
			// first entry whose metadata name is "DowStorage", or null if there is none. Any other
			// SKU restores the remembered selection.
			if (!_collectionViewInitialized)
			{
				return;
			}

			var sku = ViewModel?.Model?.ChangedLabelInfo?.SKU;

			if (sku == null)
			{
				sku = ViewModel?.CurrentTemplate?.LabelInfo?.SKU;
			}

			if (DowStorageLabelHelper.IsDowStorageLabel(sku))
			{
				_labelApplicationsCollectionView.SelectionIndexes = new NSIndexSet(11);
				ViewModel.SelectedLabelApplication = LabelApplications.FirstOrDefault(a => a.LabelApplication?.Metadata?.LabelApplicationName == "DowStorage");
			}
			else
			{
				_labelApplicationsCollectionView.SelectionIndexes = lastSelectedLabelApplicationIndexSet;
			}
		}

		private int GetLabelApplicationIndex()
		{
			// The index is found by Name: it is the position of the selected application's name
			// among the view model's application names.
			return EnumerableHelpers.IndexOf(ViewModel.LabelApplications.Select(la => la.Name), ViewModel.SelectedLabelApplication.Name);
		}

		private void UpdateSelectAppTextField()
		{
			// The heading text has the form "<template title> > <application name>" and needs
			// SelectedLabelApplication to be set.
			_selectedApplicationTextField.StringValue = $"{SelectTemplateLoc.TemplateTitle} > {ViewModel.SelectedLabelApplication.Name}";
		}

		/// <summary>
		/// A double-clicked label commits the current selection; the label argument itself is not
		/// used.
		/// </summary>
		private void OnLabelDoubleClicked(ILabel<ILayoutManager> obj)
		{
			this.ViewModel.CommitCommand.Execute(null);
		}
	}

	public class PreviewLabelEvent : DYMO.CrossPlatform.Services.ServiceImplementations.EventService.DYMOEvent<ILabel<ILayoutManager>>
	{ }
}
