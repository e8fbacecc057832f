/*
 * Shows imported data in a read-only table dialog. A binding converts ViewModel.DataTable into the
 * table's data source on the main thread. The controller is also the table's delegate: for each
 * cell it builds a new non-editable text field whose text comes from DataTable, by row index and
 * column identifier. The table is reloaded after binding and on each appearance, and the close
 * button runs CloseCommand.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.ViewControllers.ImportDataViewControllers
{
	[Register("ViewDataViewController")]
	public class ViewDataViewController : BaseVMNoNewViewController<ViewDataViewModel>, INSTableViewDelegate
	{
		#region Constructors

		// Called when created from unmanaged code
		public ViewDataViewController(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public ViewDataViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		// Call to load from the XIB/NIB file
		public ViewDataViewController() : base("ViewDataView", NSBundle.MainBundle)
		{
			Initialize();
		}

		#endregion


		#region Override Methods

		void Initialize()
		{
		}

		protected override void SetControlProperties()
		{
			_mainView.WantsLayer = true;
			_mainView.Layer.BackgroundColor = UIColors.UIMain.CGColor;
			_viewDataTitle.StringValue = ViewImportedDataLoc.ViewData;
			_viewDataTitle.SetStyle(NSTextFieldExtension.EStyles.HeadLine);
			_viewImportedDataDescription.StringValue = ViewImportedDataLoc.ImportedData;
			_viewImportedDataDescription.SetStyle(NSTextFieldExtension.EStyles.Body);
			// The close button is wired through a direct event handler rather than a command
			// binding, and it executes CloseCommand with a null parameter.
			_closeButton.Activated += (o, a) => ViewModel.CloseCommand.Execute(null);
			_tableView.Delegate = this;

			// Keeps the current header width and replaces the header with a custom header view 34
			// points tall.
			CoreGraphics.CGRect f = _tableView.HeaderView.Frame;
			_tableView.HeaderView = new CustomControls.DYMOTableHeaderView(new CoreGraphics.CGRect(0, 0, f.Size.Width, 34));
			_tableView.RowSizeStyle = NSTableViewRowSizeStyle.Medium;
		}

		protected override void InitializeBindings()
		{
			// OnMainThread applies the converted data source on the main thread, which AppKit
			// requires for view changes.
			Bindings.Add(Binding<NSTableViewDataSource>.Create().FromSource(ViewModel, a => a.DataTable)
														  .ToDestination(_tableView, a => a.DataSource)
														  .WithConverter(new ImportDataTableToTableViewDataSourceConverter(_tableView, false))
														  .OneWay()
														  .OnMainThread()
														  .Bind());
			// Reloads so the rows reflect the data source that was just bound.
			_tableView.ReloadData();
		}

		public override void ViewWillAppear()
		{
			base.ViewWillAppear();
			View.Window.RemoveTitlebar();
			_tableView.ReloadData();
		}

		/// <summary>
		/// The Export maps this method to the NSTableViewDelegate selector, so AppKit calls it for
		/// each cell it needs to display.
		/// </summary>
		[Export("tableView:viewForTableColumn:row:")]
		public NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			return GetTextView(tableView, tableColumn, row);
		}

		/// <summary>
		/// A new text field is created on every call, with no view reuse. Its Identifier is copied
		/// from the column. Rows at or past DataTable.Rows.Count keep empty text. For example, with
		/// 3 data rows, a request for row 3 returns a blank field.
		/// </summary>
		NSView GetTextView(NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			var textField = new NSTextField() { Cell = new CustomControls.VerticallyCenteredTextFieldCell() };

			textField.Identifier = tableColumn.Identifier;
			textField.BackgroundColor = NSColor.Clear;
			textField.Bordered = false;
			textField.Selectable = false;
			textField.Editable = false;
			textField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);

			if (row < ViewModel.DataTable.Rows.Count)
			{
				// The column identifier is used as the DataTable column key, so column identifiers
				// must match the DataTable column names. A null value is shown as an empty string.
				textField.StringValue = ViewModel.DataTable.Rows[(int)row][tableColumn.Identifier] ?? string.Empty;
			}

			return textField;
		}

		#endregion


		#region Outlets

		[Outlet]
		NSButton _closeButton { get; set; }

		[Outlet]
		NSView _mainView { get; set; }

		[Outlet]
		NSTableView _tableView { get; set; }

		[Outlet]
		NSTextField _viewDataTitle { get; set; }

		[Outlet]
		NSTextField _viewImportedDataDescription { get; set; }

		/// <summary>
		/// Disposes each outlet and sets it to null, so a repeat call skips outlets already
		/// released.
		/// </summary>
		void ReleaseDesignerOutlets()
		{
			if (_closeButton != null)
			{
				_closeButton.Dispose();
				_closeButton = null;
			}

			if (_tableView != null)
			{
				_tableView.Dispose();
				_tableView = null;
			}

			if (_viewDataTitle != null)
			{
				_viewDataTitle.Dispose();
				_viewDataTitle = null;
			}

			if (_viewImportedDataDescription != null)
			{
				_viewImportedDataDescription.Dispose();
				_viewImportedDataDescription = null;
			}

			if (_mainView != null)
			{
				_mainView.Dispose();
				_mainView = null;
			}
		}

		#endregion
	}
}
