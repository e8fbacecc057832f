/*
 * A custom box that hosts a Skia-drawn label view and sizes itself to the label's physical size at
 * the current zoom. Assigning ViewModel registers the box as the view model's renderer and gives
 * the label to the Skia view. It then sizes the frame from the label's inch size, converted
 * through a Resolution built from the screen DPI and ScaleFactor. Zoom updates the scale on both
 * the box and the Skia view before resizing. Mouse tracking keeps MouseOver current, and leaving
 * the area publishes a RulerChipsChanged event with null arguments.
 */
using System;
using System.Drawing;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using DYMO.Controls.AllPlatforms.LabelEditing;
using DYMO.Controls.AllPlatforms.LabelEditing.Interfaces;
using DYMO.Controls.AllPlatforms.LabelEditing.MVVM.Implementation.Attributes;
using DYMO.Controls.AllPlatforms.LabelEditing.ViewModels;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.DCDesktop.Mac.DYMOEvents;
using Plugin.Settings;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.Application.Mac.Helpers;

namespace DYMO.DCDesktop.Mac.CustomControls.LabelEditControl
{
	#region LabelFrame class
	// ----------------------------------------------------------------------
	[Register( "LabelFrame" )]
	public class LabelFrame : NSBox, ILabelFrame, ISupportsZIndex
	{
		#region properties
		private Resolution _resolution;
		protected Resolution Resolution
		{
			get
			{
				// Created once from the screen DPI on first access. The scale is then re-applied
				// on every read, so inch-to-point conversions use the latest ScaleFactor.
				if (_resolution == null)
				{
					float screenResolution = CrossPlatform.Common.ServiceLocator.ServiceLocator.Instance.CreateTypeFromInterface<IScreenResolutionFactory>().ScreenResolution.DPI;
					_resolution = new Resolution(screenResolution, ScaleFactor);
				}
				_resolution.Scale = ScaleFactor; //if this is just set as a secondary property, and not recreated with the constructor
				//it becomes a timing issue where ScaleFactor may not have been set yet, so we must update it every time the accessor is called
				return _resolution;
			}
		}

		protected SkiaLabelFrame SkiaControl { get; set; }
		private IDYMOEventService _eventService;
		/// <summary>
		/// Resolved from the service locator on first use and cached for the life of the control.
		/// </summary>
		protected IDYMOEventService EventService
		{
			get
			{
				if (_eventService == null)
				{
					_eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
				}
				return _eventService;
			}
		}
		#endregion

		#region constructors
		// Called when created from unmanaged code
		public LabelFrame( NativeHandle handle ): base( handle )
		{
			Initialize();
		}

		public LabelFrame( CGRect frameRect ): base( frameRect )
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export( "initWithCoder:" )]
		public LabelFrame( NSCoder coder ): base( coder )
		{
			Initialize();
		}

		public LabelFrame()
		{
			Initialize();
		}

		// Shared initialization code
		void Initialize()
		{
			// An untitled, borderless custom box shows only its content view. SkiaControl must
			// exist before the ScaleFactor or ViewModel setters run, because both dereference it.
			this.TitlePosition = NSTitlePosition.NoTitle;
			this.BoxType = NSBoxType.NSBoxCustom;
			this.BorderType = NSBorderType.NoBorder;
			this.SkiaControl = new SkiaLabelFrame(this.Frame);
			ContentView = SkiaControl;
			// Zero margins make the Skia view fill the box exactly, so the frame size computed
			// from the label equals the drawn area.
			ContentViewMargins = new CGSize(0, 0);
		}
		#endregion

		/// <summary>
		/// A constant -100, below the -1 default z-index that LabelObjectFrame starts with.
		/// </summary>
		public int ZIndex => -100;

		public void Zoom( double zoomLevel )
		{
			// The scale is set first because SetFrameFromLabelSize reads it through Resolution.
			// For example, Zoom(2.0) makes the next conversion use scale 2, so the frame is
			// recomputed at that scale.
			ScaleFactor = (float)zoomLevel;
			SetFrameFromLabelSize();
		}

		private float _scaleFactor = 1f;
		protected float ScaleFactor
		{
			get => _scaleFactor;
			set
			{
				_scaleFactor = value;
				// Keeps the Skia view's drawing scale in step with the scale used for sizing the
				// frame.
				SkiaControl.ScaleFactor = value;
			}
		}


		public bool MouseOver { get; protected set; }

		public void Refresh()
		{
			// Both views are invalidated because the Skia content view does the actual drawing.
			SkiaControl.NeedsDisplay = true;
			NeedsDisplay = true;
		}

		public void Dispose()
		{
			//nothing to dispose
		}

		private LabelFrameViewModel _viewModel;
		public LabelFrameViewModel ViewModel
		{
			get => _viewModel;
			set
			{
				_viewModel = value;
				// The renderer is attached before sizing, and the Skia view receives the label
				// after the frame size is set.
				_viewModel.Renderer = this;
				SetFrameFromLabelSize();

				SkiaControl.Label = ViewModel.Label;
			}
		}

		internal void SetFrameFromLabelSize()
		{
			// Does nothing until a view model with a label is present, so calling Zoom before
			// ViewModel is assigned only stores the scale.
			if (_viewModel != null && _viewModel.Label != null)
			{
				DYMOSize size = ViewModel.Label.LabelSize.ToScaledVirtualPointFromInch(Resolution);
				SetFrameSize(size.Size());
				// The tracking area is built from Bounds, which just changed, so it must be
				// rebuilt to match the new size.
				UpdateTrackingAreas();
				NeedsDisplay = true;
			}
		}

		public override void MouseEntered(NSEvent theEvent)
		{
			base.MouseEntered(theEvent);
			MouseOver = true;
		}

		public override void MouseExited(NSEvent theEvent)
		{
			base.MouseExited(theEvent);
			MouseOver = false;
			//hide the rulers if the Label Object is not selected if the mouse moved out of the label area with no selection
			EventService.GetEvent<RulerChipsChanged>().Publish(null, null, null);
		}

		public override void UpdateTrackingAreas()
		{
			// The previous area is removed first so repeated calls do not stack overlapping
			// tracking areas.
			if (this._trackingArea != null)
			{
				this.RemoveTrackingArea(this._trackingArea);
			}

			this._trackingArea = new NSTrackingArea(this.Bounds,
				NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.MouseMoved | NSTrackingAreaOptions.ActiveInKeyWindow
				| NSTrackingAreaOptions.ActiveAlways, this, null);
			this.AddTrackingArea(this._trackingArea);
		}

		NSTrackingArea _trackingArea { get; set; }
	}
	#endregion LabelFrame class
}
