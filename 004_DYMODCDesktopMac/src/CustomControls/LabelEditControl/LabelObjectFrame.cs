/*
 * An NSBox represents one label object on the editing canvas and hosts a Skia view that draws it;
 * for text-like objects, a map edit box can temporarily replace that view as its content.
 * Assigning ViewModel registers the box as renderer and attaches the label object, subscribing to
 * its layout and content events. The frame is then placed from the object's inch rectangle via
 * Resolution and the FlipLocation delegate. Bindings carry HandlesVisibility and LabelObject from
 * the view model; they are switched on and off as the view gains or loses a superview or window.
 * Mouse entry and exit push and pop a cursor packet through the event service. Move, Resize and
 * Zoom convert inches to scaled points and reposition the frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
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
using DYMO.Application.Mac.ViewControllers;

namespace DYMO.DCDesktop.Mac.CustomControls.LabelEditControl
{
	#region LabelObjectFrame class
	// ----------------------------------------------------------------------
	[Register("LabelObjectFrame")]
	public class LabelObjectFrame : NSBox, ILabelObjectFrame, ISupportsZIndex, IBindingsExtension
	{
		#region IBindingsExtension

		/// <summary>
		/// Intentionally empty: this control has no extra properties to set for the bindings
		/// extension.
		/// </summary>
		public void SetControlProperties()
		{
		}

		public void InitializeBindings(ICollection<IDisposable> bindings)
		{
			// One-way, so the view model controls adorner visibility; a change reaches
			// ResizeFrameVisisble, which raises AdornerStateChanged.
			bindings.Add(BindingExtensions.ToDestination(FluentExtensions.FromSource(Binding<bool>.Create(), ViewModel, "HandlesVisibility"), this, "ResizeFrameVisisble").OneWay().Bind());
			// When the view model swaps in a new label object copy, this binding runs the
			// LabelObject setter, which moves the event subscriptions to the new instance.
			bindings.Add(BindingExtensions.ToDestination(FluentExtensions.FromSource(Binding<ILabelObject>.Create(), ViewModel, "LabelObject"), this, "LabelObject").OneWay().Bind());
		}
		#endregion IBindingsExtension

		#region Constructors

		/// <summary>
		/// Created in Initialize by every constructor, so the superview and window callbacks below
		/// can rely on it.
		/// </summary>
		BindingsExtension _bindingsExtension;

		public LabelObjectFrame( Func<CGRect, CGRect> viewFlipper )
		{
			// Only this constructor assigns FlipLocation. SetFrameBasedOnLabelObject, Resize and
			// FrameLocationInches all call it to map between the rectangle from the label layout
			// and this view's Frame.
			this.FlipLocation = viewFlipper;

			Initialize();
		}
		// ----------------------------------------------------------------------
		public LabelObjectFrame(CGRect frameRect) : base(frameRect)
		{
			Initialize();
		}

		// Called when created from unmanaged code
		public LabelObjectFrame(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public LabelObjectFrame(NSCoder coder) : base(coder)
		{
			Initialize();
		}
		// ----------------------------------------------------------------------
		// Shared initialization code
		void Initialize()
		{
			// Created before anything else so it exists before any view-hierarchy callback can
			// arrive.
			_bindingsExtension = new BindingsExtension(this);

			// Box Type = Custom, Title Position = No Title to define as empty transparent container
			this.TitlePosition = NSTitlePosition.NoTitle;
			this.BoxType = NSBoxType.NSBoxCustom;

			// Starts deselected; SetSelected acts only when the requested value differs from this
			// flag.
			this.Selected = false;


			this.BorderType = NSBorderType.NoBorder;
			this.WantsLayer = true;
			// The box is layer-backed and posts frame-change notifications whenever Frame is
			// reassigned, as in Move, Resize and layout changes.
			this.PostsFrameChangedNotifications = true;
			this.SkiaControl = new SkiaLabelObject(this.Frame);
			// Zero margins let the Skia view fill the frame exactly, so the frame rectangle equals
			// the drawn object area.
			ContentViewMargins = new CGSize( 0, 0 );
			ContentView = SkiaControl;
		}

		#region Unload

		override protected void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// The bindings are released only on explicit disposal, not when called from
			// finalization.
			if (disposing)
			{
				_bindingsExtension?.Dispose();
			}
		}
		#endregion
		#endregion Constructors


		#region events
		public override void ViewDidMoveToSuperview()
		{
			base.ViewDidMoveToSuperview();
			// Bindings are active only while the view is attached; removal from the superview or
			// window deactivates them, and reattaching reactivates them.
			if (this.Superview == null)
			{
				_bindingsExtension.OnViewDisappear();
			}
			else
			{
				_bindingsExtension.OnViewAppear();
			}
		}

		public override void ViewDidMoveToWindow()
		{
			base.ViewDidMoveToWindow();
			if (Window == null)
			{
				_bindingsExtension.OnViewDisappear();
			}
			else
			{
				_bindingsExtension.OnViewAppear();
			}
		}

		private IDYMOEventService _eventService;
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
		public override void MouseEntered(NSEvent theEvent)
		{
			// For objects whose name contains "DowHideDayBarImage", the arrow cursor is set and
			// the method returns without calling base or pushing a cursor packet.
			if (this.CursorPacket.Identifier != null && (this.CursorPacket.Identifier.Contains("DowHideDayBarImage")))
			{
				NSCursor.ArrowCursor.Set();
				return;
			}
			else
			{
				base.MouseEntered(theEvent);
			}

			// No cursor is pushed during a drag or resize, so the cursor in use for that gesture
			// is not replaced.
			if (ViewModel.State != EFrameState.Dragging && ViewModel.State != EFrameState.Resizing)
			{
				EventService.GetEvent<PushLECCursor>().Publish(CursorPacket);
			}
		}

		public override void MouseExited(NSEvent theEvent)
		{
			// Same name test as MouseEntered; such objects also skip the pop, matching the skipped
			// push.
			if ((this.CursorPacket.Identifier != null) && (this.CursorPacket.Identifier.Contains("DowHideDayBarImage")))
			{
				return;
			}
			else
			{
				base.MouseExited(theEvent);
			}
		
			// Pops the same cached packet that MouseEntered and SetSelected push.
			EventService.GetEvent<PopLECCursor>().Publish(CursorPacket);
		}

		CursorPacket _cursorPacket;
		public CursorPacket CursorPacket
		{
			get
			{
				if (_cursorPacket == null)
				{
					// Built once, using the label object's name at first access. A later
					// LabelObject replacement does not change the packet.
					_cursorPacket = new CursorPacket(CursorPacket.POINTERIMAGENAME, this.LabelObject.Name, 0.25f, 0.1f);
				}
				return _cursorPacket;
			}
		}

		public bool MouseOver
		{
			// Computed on each read from the live mouse position. A null view converts from window
			// coordinates into this view's coordinates, and the result is tested against Bounds.
			// Requires the view to be in a window.
			get => this.IsMouseInRect(
				this.ConvertPointFromView(Window.MouseLocationOutsideOfEventStream, null),
				this.Bounds);
		}

		public override void UpdateTrackingAreas()
		{
			// The old area is removed so each call leaves exactly one tracking area matching the
			// current Bounds.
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

		protected Func<CGRect, CGRect> FlipLocation { get; set; }

		#endregion

		#region methods

		#region IZoom, ILabelObjectFrame

		private Resolution _resolution;
		protected Resolution Resolution
		{
			get
			{
				// Created lazily from the screen DPI. The scale is reapplied on every read so
				// conversions follow the current zoom.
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
		
		private SkiaLabelObject SkiaControl { get; set; }

		private float _scaleFactor = 1f;
		protected float ScaleFactor
		{
			get => _scaleFactor;
			set
			{
				_scaleFactor = value;
				SkiaControl.ScaleFactor = value;
			}
		}
		/// <summary>
		/// The zoom reported outward is the same scale used for frame conversion.
		/// </summary>
		public float ZoomLevel => ScaleFactor;

		/// <summary>
		/// Defaults to -1 until a caller assigns another value.
		/// </summary>
		private int _zIndex = -1;
		public int ZIndex
		{
			get => _zIndex;
			set => _zIndex = value;
		}

		public void Zoom(double zoomLevel)
		{
			// Acts only on a real change: calling Zoom(1.5) twice repositions once. A change also
			// closes any open map edit box.
			if (ScaleFactor != zoomLevel)
			{
				ScaleFactor = (float)zoomLevel;
				SetFrameBasedOnLabelObject();
				CloseMapEditBox();
			}
		}

		private LabelObjectFrameViewModel _viewModel;
		public LabelObjectFrameViewModel ViewModel
		{
			get => _viewModel;
			set
			{
				_viewModel = value; //set the field directly, because using the property will cause all kinds of problems
				// Assigning null only clears the field; the label object and frame are left as
				// they were.
				if (value != null)
				{
					ViewModel.Renderer = this;

					this.LabelObject = ViewModel.LabelObject;

					SetFrameBasedOnLabelObject();
				}
			}
		}

		private void SetFrameBasedOnLabelObject()
		{
			// The layout rectangle in inches becomes scaled virtual points at the current DPI and
			// zoom, then FlipLocation maps it into the frame rectangle.
			DYMORect scaledRect = LabelObject.Layout.Rect.ToScaledVirtualPointFromInch(Resolution);

			Frame = this.FlipLocation(scaledRect.Rect());

			// Frame just changed, so tracking is rebuilt to the new Bounds.
			UpdateTrackingAreas();
		}

        private ILabelObject _labelObject;
        /// <summary>
        /// This is hoistingly important, because we are getting a new LabelObject copy in the ViewModel when a batch command succeeds
        /// so we need to re-subscribe to the events when getting a new version of the same LabelObject from a different LabelObject
        /// otherwise, the LabeObject will be subscribed to the layout and content events in multiple views simultaneously as a duplicate
        /// </summary>
        public ILabelObject LabelObject
		{
			get => _labelObject;
			set
			{
				// Reassigning the same instance returns early, so handlers are never attached
				// twice to one object.
				if (ReferenceEquals(_labelObject, value))
				{
					return;
				}
				
                if (_labelObject != null)
                {
                    // Handlers are detached from the outgoing object before switching, so it no
                    // longer drives this view.
                    _labelObject.Layout.OnLocationChanged -= LayoutChanged;
                    _labelObject.Layout.OnSizeChanged -= LayoutChanged;
                    _labelObject.ContentChanged -= ContentChanged;
				}

				_labelObject = value;

				// The Skia view always receives the new value, including null.
				SkiaControl.LabelObject = value;
				
				if (value != null)
				{
                    // Location and size changes share one handler; content changes get their own.
                    _labelObject.Layout.OnLocationChanged += LayoutChanged;
                    _labelObject.Layout.OnSizeChanged += LayoutChanged;
                    _labelObject.ContentChanged += ContentChanged;
				}
			}
		}

		private void LayoutChanged(object sender, ObjectLayoutChangedEventArgs e)
		{
			// Any move or resize of the layout re-places the frame from the model's inch
			// rectangle.
			SetFrameBasedOnLabelObject();
		}

		private void ContentChanged(object sender, LabelObjectContentChangedEventArgs e)
		{
			// A content change only redraws and revalidates adorner error messages; it does not
			// move the frame.
			NeedsDisplay = true;
			if (ResizeAdorner != null)
			{
				ResizeAdorner.ValidateErrorMessages();
			}
		}
		#endregion
		#region Resizing Adorner

		internal bool Selected { get; set; }

		public void SetSelected(bool value, bool multiSelect)
		{
			// Objects with this name can never be selected or deselected through this method.
			if (LabelObject.Name.Contains("DowHideDayBarImage"))
			{
				return;
			}

			//select if not selected,  if it is selected and multi is down it does nothing, if it is selected and multi is up it reselects the item.
			if (value != Selected)
			{
				// Deselection closes any open map edit box; selection pushes the cursor packet.
				// Both report the new state to the view model with the multi-select flag.
				Selected = value;
				if (!Selected)
				{
					ViewModel.SetState(EFrameState.Deselected, multiSelect);
					CloseMEBRequested(true);
				}
				else
				{
					ViewModel.SetState(EFrameState.Selected, multiSelect);
					EventService.GetEvent<PushLECCursor>().Publish(CursorPacket);
				}
			}
			// Date-time objects refresh their time on every call, even when the selection did not
			// change.
			if (LabelObject is DateTimeObject dto)
			{
				dto.UpdateTime();
			}
		}

		private void ShowResizeFrame()
		{
			// Raised only if there are subscribers; the payload carries this frame and the visible
			// flag.
			if (AdornerStateChanged != null)
			{
				var args = new AdornerPayload
				{
					LOF = this,
					IsVisible = true
				};
				AdornerStateChanged(this, args);
			}
		}

		private void HideResizeFrame()
		{
			if (AdornerStateChanged != null)
			{
				var args = new AdornerPayload
				{
					LOF = this,
					IsVisible = false
				};
				AdornerStateChanged(this, args);
			}
		}

		/// <summary>
		/// Assigned from outside; ContentChanged, SetDataMappingVisibility and Dispose read it.
		/// </summary>
		public ResizeAdorner ResizeAdorner { get; set; }

		public event EventHandler<AdornerPayload> AdornerStateChanged;
		#endregion Resizeing Adorner

		#region ILabelObjectFrame
		/// <summary>
		/// Reverses SetFrameBasedOnLabelObject: the current Frame goes back through FlipLocation
		/// and converts to inches at the current Resolution.
		/// </summary>
		public DYMORect FrameLocationInches => FlipLocation(this.Frame).Rect().ToInchFromScaledVirtualPoint(Resolution);

		public bool SupportsResize { get; set; }
		public bool SupportsMove { get; set; }

		public void Move(DYMOPoint deltaInches)
		{
			if (SupportsMove)
			{
				// The inch delta is converted to scaled pixels at the current DPI and zoom.
				var moveDelta = deltaInches.ToScaledPixelFromInches(Resolution).CGPoint();

				// We can't set non-float frame on control
				if (NFloat.IsInfinity(moveDelta.X) || NFloat.IsInfinity(moveDelta.Y)) return;

				// Y is subtracted. If the delta converts to (10, 10) points, a frame at (100, 200)
				// moves to (110, 190).
				CGPoint newLocation = new CGPoint(Frame.Location.X + moveDelta.X, Frame.Location.Y - moveDelta.Y);
				Frame = new CGRect(newLocation, Frame.Size);
				UpdateTrackingAreas();
			}
		}

		public void Resize(DYMORect rectInches)
		{
			DYMORect rectFrom = FrameLocationInches;
            if (SupportsResize)
			{
				// Resizing sets the whole frame from the given inch rectangle, the same path as
				// SetFrameBasedOnLabelObject. Nothing happens when SupportsResize is false.
				var scaledVirtualPoints = rectInches.ToScaledVirtualPointFromInch(Resolution);
				Frame = FlipLocation(scaledVirtualPoints.Rect());
                UpdateTrackingAreas();
            }
		}

		public void Refresh()
		{
			NeedsDisplay = true;
		}

		private bool _resizeFrameVisisble = false;
		/// <summary>Gets or sets the ResizeFrame visible.</summary>
		public bool ResizeFrameVisisble
		{
			get => _resizeFrameVisisble;
			set
			{
				// Equal values return early, so repeated binding updates raise no duplicate
				// adorner events.
				if (_resizeFrameVisisble == value)
				{
					return;
				}
				_resizeFrameVisisble = value;
				if (value)
				{
					ShowResizeFrame();
				}
				else
				{
					HideResizeFrame();
				}
			}
		}

		public void SetDataMappingVisibility(bool showDataMapping)
		{
			// Passing false does nothing here; passing true requires ResizeAdorner to be set.
			if (showDataMapping)
			{
				ResizeAdorner.ShowDataMappingControl();
			}
		}

		public ThumbData FindThumb(EThumbLocation thumbLoc)
		{
			// Returns null for every location.
			return null;
		}

		public void PutInResizeMode(ThumbData thumbData)
		{
			// Resize mode is always requested with the multi-select flag true.
			ViewModel.SetState(EFrameState.Resizing, true, thumbData);
		}

		public void Dispose()
		{
			// Asks listeners to hide the adorner only when one is attached; the bindings are
			// released in Dispose(bool).
			if (ResizeAdorner != null)
			{
				HideResizeFrame();
			}
		}

		#endregion ILabelObjectFrame

		#region Map Edit Box

		public bool IsMapEditBoxOpened
		{
			get => ViewModel.IsMapEditBoxOpened;

			set
			{
				// Only text, pre/post-text and address objects respond; for any other object,
				// setting this property does nothing.
				if (LabelObject is ITextObject ||  LabelObject is IPrePostTextObject || LabelObject is IAddressObject)
				{
					if (ViewModel.IsMapEditBoxOpened == value)
					{
						return;
					}
					// The view model flag is still the old value here, and it is updated only
					// afterwards. CloseMapEditBox acts only while the flag is true, so this order
					// lets it run.
					if (ViewModel.IsMapEditBoxOpened)
					{
						CloseMapEditBox();
					}
					else
					{
						OpenMapEditBox();
					}
					ViewModel.IsMapEditBoxOpened = value;
				}
			}
		}

		public MapEditBox MapEditBoxMac { get; set; }
		/// <summary>
		/// Holds the subscription token from OpenMapEditBox, used to unsubscribe when the box
		/// closes.
		/// </summary>
		object CloseMapEditBoxTicket { get; set; }

		private void CloseMapEditBox()
		{
			if (MapEditBoxMac == null) return;
			if (IsMapEditBoxOpened)
			{
				if (CloseMapEditBoxTicket != null)
				{
					// The subscription is removed first so a later close event cannot reach this
					// frame after the box is gone.
					var evt = EventService.GetEvent<CloseMapEditBox>() as DYMOEvent<bool>;
					evt.Unsubscribe(CloseMapEditBoxTicket);
					CloseMapEditBoxTicket = null;
				}
				// Restores the Skia view as content, replacing the map edit box.
				ContentView = SkiaControl;

				MapEditBoxMac.CloseMapEditBox();
				// Clearing the box makes the next OpenMapEditBox create a fresh box and
				// subscription.
				MapEditBoxMac = null;
				ViewModel.IsMapEditBoxOpened = false;
			}
		}

		private void CloseMEBRequested(bool closeRequested)
		{
			if (closeRequested)
			{
				CloseMapEditBox();
			}
		}

		private void OpenMapEditBox()
		{
			if (MapEditBoxMac == null)
			{
				// The box and its close subscription are created only if no box exists, so
				// reopening while a box remains does not subscribe twice.
				MapEditBoxMac = new MapEditBox(this);

				
				CloseMapEditBoxTicket = EventService.GetEvent<CloseMapEditBox>().Subscribe(CloseMEBRequested);
			}

			ContentView = MapEditBoxMac;
			// Called after the box becomes content, so it is in this view's window when it
			// receives keyboard focus.
			MapEditBoxMac.MakeFirstResponder(this.Window);
		}

		public void SetMapEditBoxOpen(bool open)
		{
			IsMapEditBoxOpened = open;
			// SetOpen is called only if a box exists afterwards. It is skipped when the object
			// type ignored the request or when closing cleared the box.
			MapEditBoxMac?.SetOpen();
		}

		#endregion Map Edit Box
		#endregion methods
	}


	#endregion LabelObjectFrame class

	/// <summary>
	/// Payload for AdornerStateChanged: the frame whose adorner should change and whether it should
	/// be shown.
	/// </summary>
	public class AdornerPayload
	{
		public bool IsVisible { get; set; }
		public LabelObjectFrame LOF { get; set; }
	}
}
