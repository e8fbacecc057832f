/*
 * Nib-backed panel for one label roll entry. It shows a preview, the name and details, a grid of
 * colour designs, material and orientation radio buttons, and a roll status view. Assigning
 * SelectedWrapper or RollStatusRootVM refreshes the panel, but nothing appears until both a
 * wrapper and a roll status view model exist. User choices are written straight into the wrapper.
 * OK and Cancel run their optional commands and then raise the matching events.
 */
using System;
using System.Linq;
using System.Windows.Input;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.Layouts;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.LabelAPI;
using Localization = DYMO.DCDesktop.Resources.Localization;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls.MenuItems
{
	[Register("DetailsPaperView")]
	public partial class DetailsPaperView : BaseCustomView
	{
		IPrinterService _printService;
		MultipleLabelInfoWrapper _selectedWrapper;
		RollStatusRootViewModel _rollStatusRootVM;
		/// <summary>
		/// Starts true so the orientation row is shown. DetailsMode acts only when the value
		/// actually changes.
		/// </summary>
		bool _detailsMode = true;

		public DetailsPaperView(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public DetailsPaperView(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		[Export("initWithFrame:")]
		public DetailsPaperView(CGRect frameRect) : base(frameRect)
		{
			Initialize();
		}

		/// <summary>
		/// Every constructor calls this, so styles and strings are set once, before any wrapper is
		/// assigned.
		/// </summary>
		void Initialize()
		{
			RootView.WantsLayer = true;
			RootView.Layer.BackgroundColor = UIColors.UIMain.CGColor;

			SetStyles();
			SetStrings();
		}

		protected IPrinterService PrinterService
		{
			get
			{
				// The service is resolved on first use and cached in _printService.
				return _printService ?? (_printService = ServiceLocator.Instance.CreateServiceFromInterface<IPrinterService>().Value);
			}
		}

		protected override string NameOfNib { get { return "DetailsPaperView"; } }
		public ICommand OKCommand { get; set; }
		public ICommand CancelCommand { get; set; }
		public MultipleLabelInfoWrapper SelectedWrapper
		{
			get { return _selectedWrapper; }
			set
			{
				_selectedWrapper = value;
				UpdateDetailsView();
			}
		}

		public RollStatusRootViewModel RollStatusRootVM
		{
			get { return _rollStatusRootVM; }
			set
			{
				// The old root must release its view model before the field is replaced. Otherwise
				// the release would go to the new root. A null root leaves RollStatusVM null, and
				// UpdateDetailsView then does nothing.
				RollStatusRootVM?.ReleaseVM(RollStatusVM);
				_rollStatusRootVM = value;
				RollStatusVM = RollStatusRootVM?.NewVM();
				UpdateDetailsView();
			}
		}
		public RollStatusViewModel RollStatusVM { get; set; }
		public bool DetailsMode
		{
			get { return _detailsMode; }
			set
			{
				if (_detailsMode == value)
					return;

				_detailsMode = value;
				// A height of 51 shows the orientation row. A height of 0 collapses it, and the
				// row's controls are hidden as well.
				_orientationHeightConstraint.Constant = _detailsMode ? 51 : 0;

				_orientationTextField.Hidden = !_detailsMode;
				_horizontalRadioButton.Hidden = !_detailsMode;
				_verticalRadioButton.Hidden = !_detailsMode;
			}
		}

		#region Control events and overrides

		public event EventHandler DetailsCancelled;
		public event EventHandler DetailsConfirmed;

		partial void detailsCancelActivated(NSObject sender)
		{
			// The command runs before the event, and the event is raised with null arguments.
			CancelCommand?.Execute(null);
			DetailsCancelled?.Invoke(this, null);
		}

		partial void detailsOKActivated(NSObject sender)
		{
			OKCommand?.Execute(null);
			DetailsConfirmed?.Invoke(this, null);
		}
		#endregion

		#region UI methods

		void SetStyles()
		{
			WantsLayer = true;
			Layer.BackgroundColor = UIColors.UIMain.CGColor;

			_colorTitleTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine2, UIColors.UIMain, UIColors.TextColor);
			_materialTitleTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine2, UIColors.UIMain, UIColors.TextColor);

			_detailsLabelNameField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.UIMain, UIColors.TextColor);
			_detailsLabelDetailsField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.TextColor);

			_detailsCancelButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;

			_orientationTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.TextColor);
			// Both orientation buttons share one handler, which tells them apart by sender.
			_horizontalRadioButton.Activated += orientationRadioButton_Activated;
			_verticalRadioButton.Activated += orientationRadioButton_Activated;

			_colorSchemesCollectionView.RegisterNib(new NSNib("ColorSchemeCollectionViewItem", NSBundle.MainBundle), "colorSchemeItem");

			var layout = (_colorSchemesCollectionView.CollectionViewLayout as CollectionViewLeftFlowLayout);
			layout.MinimumInteritemSpacing = 0;
			layout.MinimumLineSpacing = 0;
			layout.ItemSize = new CGSize(60f, 60f);

			// Selection changes in the grid reach colorSchemesCollectionView_SelectionChanged
			// through this delegate.
			var collectionViewDelegate = new CollectionViewChangedDelegate();
			_colorSchemesCollectionView.Delegate = collectionViewDelegate;
			collectionViewDelegate.SelectionChanged += colorSchemesCollectionView_SelectionChanged;
		}

		void SetStrings()
		{
			_detailsOKButton.Text = Localization.PaperSelectionLoc.OK;
			_detailsCancelButton.Text = Localization.PaperSelectionLoc.Cancel;

			_colorTitleTextField.StringValue = Localization.PaperSelectionLoc.ColorDesign;
			_materialTitleTextField.StringValue = Localization.PaperSelectionLoc.Material;
			_orientationTextField.StringValue = Localization.PaperSelectionLoc.LabelOrientation;
			_horizontalRadioButton.Title = Localization.PaperSelectionLoc.Horizontal;
			_verticalRadioButton.Title = Localization.PaperSelectionLoc.Vertical;
		}

		void UpdateDetailsView()
		{
			// Both SelectedWrapper and RollStatusVM are required, so whichever of the two is set
			// last triggers the real update.
			if (SelectedWrapper == null || RollStatusVM == null)
				return;

			_detailsLabelViewerControl.Label = SelectedWrapper.Label;

			// Names longer than 45 characters are cut to 42 characters plus "...", which keeps
			// them at 45. For example, a 60-character name becomes its first 42 characters
			// followed by three dots.
			if (SelectedWrapper.DisplayedLabelInfo.LongName.Length > 45)
			{
				_detailsLabelNameField.StringValue = SelectedWrapper.DisplayedLabelInfo.LongName.Substring(0, 42) + "...";
			}
			else
			{
				_detailsLabelNameField.StringValue = SelectedWrapper.DisplayedLabelInfo.LongName;
			}

			_detailsLabelDetailsField.StringValue = SelectedWrapper.DisplayNameWrapper.Details;

			var dataSource = new ColorSchemeCollectionViewDataSource();
			dataSource.Wrapper = SelectedWrapper;
			_colorSchemesCollectionView.DataSource = dataSource;
			// Preselects the grid cell whose index matches the wrapper's current design.
			_colorSchemesCollectionView.SelectionIndexes = new NSIndexSet(SelectedWrapper.Designs.IndexOf(SelectedWrapper.Design));

			SelectedWrapper.SyncMaterials();

			// Buttons built for a previous wrapper are removed before the new ones are added.
			var itemsToRemove = _materialsStackView.Views.ToList();
			foreach (var itemToRemove in itemsToRemove)
				_materialsStackView.RemoveView(itemToRemove);

			foreach (var material in SelectedWrapper.Materials)
			{
				var rb = new DYMORadioButton();
				rb.Title = material.Name;
				rb.State = material.Selected ? NSCellStateValue.On : NSCellStateValue.Off;
				// Tag holds the material's index in Materials. Rb_Activated and SyncUIMaterials
				// use it to find the material again.
				rb.Tag = SelectedWrapper.Materials.IndexOf(material);

				_materialsStackView.AddView(rb, NSStackViewGravity.Center);
				rb.Activated += Rb_Activated;
			}

			// Copies each material's Valid flag to Enabled, which the loop above does not set.
			SyncUIMaterials();

			var orientation = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value.CurrentLabel.RollOrientation;
			_horizontalRadioButton.State = SelectedWrapper.IsLandscape ? NSCellStateValue.On : NSCellStateValue.Off;
			_verticalRadioButton.State = SelectedWrapper.IsPortrait ? NSCellStateValue.On : NSCellStateValue.Off;

			// The roll status view receives the wrapper, with its not-in-printer message turned
			// on.
			RollStatusVM.ShowNotInPrinterMessage = true;
			RollStatusVM.LabelInfoWrapper = SelectedWrapper;
			_rollStatusView.ViewModel = RollStatusVM;
		}

		private void Rb_Activated(object sender, EventArgs e)
		{
			var rb = sender as DYMORadioButton;
			// Sets the wrapper's material from the clicked button's Tag index, then refreshes the
			// preview and text.
			SelectedWrapper.Material = SelectedWrapper.Materials[(int)rb.Tag];

			UpdateDetailsLabelInfoTextFields();
		}

		void orientationRadioButton_Activated(object sender, EventArgs e)
		{
			// Only the chosen orientation is set to true. The other flag is not touched here.
			if (sender == _horizontalRadioButton)
				SelectedWrapper.IsLandscape = true;
			else
				SelectedWrapper.IsPortrait = true;
		}

		void colorSchemesCollectionView_SelectionChanged(object sender, EventArgs e)
		{
			// An empty selection is ignored, so deselecting a cell keeps the current design.
			if (_colorSchemesCollectionView.SelectionIndexPaths.Count == 0)
				return;

			// Only the first selected path is used. Its Item is the index into Designs.
			var indexPath = _colorSchemesCollectionView.SelectionIndexPaths.First() as NSIndexPath;
			var wrapper = SelectedWrapper.Designs[(int)indexPath.Item];
			SelectedWrapper.Design = wrapper;
			// SyncMaterials runs after the design is set. SyncUIMaterials then copies the result
			// to the existing buttons without rebuilding them.
			SelectedWrapper.SyncMaterials();

			SyncUIMaterials();

			UpdateDetailsLabelInfoTextFields();
		}

		/// <summary>
		/// Updates the existing buttons in place. Each Tag must still be a valid index, so
		/// Materials has to keep the entries the buttons were built from.
		/// </summary>
		private void SyncUIMaterials()
		{
			foreach (var view in _materialsStackView.Views)
			{
				var rb = view as DYMORadioButton;
				if (rb != null)
				{
					var material = SelectedWrapper.Materials[(int)rb.Tag];
					rb.State = material.Selected ? NSCellStateValue.On : NSCellStateValue.Off;
					rb.Enabled = material.Valid;
				}
			}
		}

		/// <summary>
		/// Unlike UpdateDetailsView, this sets the name without the 45-character cut.
		/// </summary>
		private void UpdateDetailsLabelInfoTextFields()
		{
			_detailsLabelViewerControl.Label = SelectedWrapper.Label;
			_detailsLabelDetailsField.StringValue = SelectedWrapper.DisplayNameWrapper.Details;
			_detailsLabelNameField.StringValue = SelectedWrapper.DisplayedLabelInfo.LongName;
		}
		#endregion
	}
}
