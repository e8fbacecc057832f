/*
 * Hosts the interactive label editing surface on macOS: a layer-backed NSControl that owns a
 * Y-flipping host view, which holds the label frame, one frame view per label object, resize
 * adorners and a snap-line overlay, and centers that host inside a scroll view. Object view models
 * arrive through the view model's collection-changed notifications, which create or tear down
 * matching frame views. Mouse and keyboard events become move, resize, select and delete requests
 * on the view model, with deltas converted to inches through a cached screen resolution. Cursors
 * are pushed and popped through a packet-to-cursor dictionary, and ruler indicator positions are
 * published on the event service while hovering and dragging. Zoom flows from the ScaleFactor
 * setter into resizing, re-centering and rebuilding the snap frame, and centering reports the host
 * position through OffsetPointChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.InteropServices;
using Foundation;
using CoreGraphics;
using ObjCRuntime;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using DYMO.Controls.AllPlatforms.LabelEditing;
using DYMO.Controls.AllPlatforms.LabelEditing.Interfaces;
using DYMO.Controls.AllPlatforms.LabelEditing.ViewModels;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.PlatformSpecific;
using AppKit;

namespace DYMO.DCDesktop.Mac.CustomControls.LabelEditControl
{
	/// <summary>
	/// Registered with the Objective-C runtime under this name so a storyboard or nib can create it
	/// through the initWithCoder constructor.
	/// </summary>
	[Register("LabelEditControl")]
	public class LabelEditControl : NSControl, ILabelEditControl, ISnapLineOwner
	{
		/// <summary>
		/// Static accessor for the most recently initialized <see cref="LabelEditControl"/>.
		/// </summary>
		public static LabelEditControl CurrentLabelEditControl { get; private set; }

        /// <summary>
        /// Resolved lazily by the EventService property on first use.
        /// </summary>
        private IDYMOEventService _eventService;
		/// <summary>
		/// Created once by CursorMovingPacket so the same dictionary entry in _cursorDict is reused
		/// on every drag.
		/// </summary>
		private CursorPacket _cursorMovingPacket;

		/// <summary>
		/// Created on first read of Resolution; its Scale is overwritten with the current
		/// ScaleFactor on every read.
		/// </summary>
		private Resolution _resolution;

		/// <summary>
		/// Backing list for LabelObjectFrames; list order is insertion order, while stacking order
		/// is kept separately in each frame's ZIndex.
		/// </summary>
		private List<LabelObjectFrame> _labelObjectFrames;

		private ILabel<ILayoutManager> _label;

		/// <summary>
		/// Written only through OffsetPoint so that OffsetPointChanged fires on real changes.
		/// </summary>
		private DYMOPoint _offsetPoint;

        /// <summary>
        /// Both constructors run Initialize, so a control wrapped from a native handle and one
        /// loaded from a coder are set up the same way.
        /// </summary>
        public LabelEditControl(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public LabelEditControl(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		/// <summary>
		/// The order matters: the view must be layer-backed before Layer is touched, the view model
		/// must exist before its collection is observed, and the host must exist before any label
		/// frame or object frame is added to it.
		/// </summary>
		private void Initialize()
		{
            // Layer is read on the next line, so the view is made layer-backed first.
            WantsLayer = true;
            Layer.BackgroundColor = UIColors.LECBackground.CGColor;

			// Label is still null at this point, so the ViewModel setter does not assign the
			// renderer; the Label setter does that later.
			ViewModel = new LabelEditControlViewModel();
            ViewModel.LabelObjectFrameVMs.CollectionChanged += LabelObjectFrames_CollectionChanged;
            // These subscriptions let other components reset the drag baseline, forward
            // window-level mouse events, change selection state, push or pop cursors and toggle
            // snapping without holding a reference to this control.
            EventService.GetEvent<ResetLastMousePosition>().Subscribe(OnResetMouse);
            EventService.GetEvent<WindowMouseEvent>().Subscribe(OnMainWindowMouseEvent);
            EventService.GetEvent<FrameStateChangedEvent>().Subscribe(OnFrameStateChanged);
            EventService.GetEvent<PopLECCursor>().Subscribe(PopCursor);
            EventService.GetEvent<PushLECCursor>().Subscribe(PushCursor);
            EventService.GetEvent<ShowGuidesChangedEvent>().Subscribe(OnShowGuidesChanged);

            // Snapping starts from the stored ShowGuides preference; later toggles arrive through
            // ShowGuidesChangedEvent and OnShowGuidesChanged.
            ViewModel.EnableSnapping = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value.ShowGuides;
		    AddHost();

			// Set the static
			CurrentLabelEditControl = this;
		}

		/// <summary>
		/// One NSCursor per distinct packet, built on its first push and reused afterwards;
		/// PopCursor ignores packets that were never pushed.
		/// </summary>
		private Dictionary<CursorPacket, NSCursor> _cursorDict = new Dictionary<CursorPacket, NSCursor>();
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

		/// <summary>
		/// Parent view for the label frame, the object frames, resize adorners and the snap frame;
		/// CenterHost moves it and ResizeHost sizes it.
		/// </summary>
		protected YFlippingHost Host { get; set; }

		/// <summary>
		/// The host starts at the control's current size and is resized once a label frame exists.
		/// </summary>
		private void AddHost()
		{
			 var rect = new CGRect(new CGPoint(0f, 0f), Frame.Size);
			Host = new YFlippingHost(rect);
			// When subviews already exist the host is inserted beneath the first one so those
			// views stay drawn above it.
			if (Subviews.Count() > 0)
			{
				AddSubview(Host, NSWindowOrderingMode.Below, Subviews[0]);
			}
			else
			{
				AddSubview(Host);
			}
		}

		/// <summary>
		/// The host takes the zoomed label frame's rectangle and is re-centered before the object
		/// frames are zoomed; without a label frame only the object frames are zoomed.
		/// </summary>
		private void ResizeHost()
		{
			if (LabelFrame != null)
			{
				LabelFrame.Zoom(ScaleFactor);
				Host.Frame = LabelFrame.Frame;
				CenterHost();
			}

            foreach (var item in LabelObjectFrames)
            {
                // Line and text objects are held at a minimum zoom: a ScaleFactor of 0.05 or
                // exactly 0.1 zooms them at 0.15, while 0.2 zooms them at 0.2; other objects
                // follow ScaleFactor unchanged.
                if (item.LabelObject is ILineObject || item.LabelObject is ITextObject)
                {
                    if (ScaleFactor <= 0.1f)
                    {
                        item.Zoom(0.15);
                    }
                    else
                    {
                        item.Zoom(ScaleFactor);
                    }
                }
                else
                {
                    item.Zoom(ScaleFactor);
                }
            }
		}

		/// <summary>
		/// Each axis is handled alike: when the host is larger than the control or the scroll view,
		/// the scroll content grows to the host size and the host offset stays 0; otherwise the
		/// content is stretched to the scroll view size and the host is offset by half the spare
		/// space. For example, with control width 800, host width 500 and scroll width 700, the
		/// content becomes 700 wide and x becomes 150.
		/// </summary>
		private void CenterHost()
		{
            float x = 0f;
            float y = 0f;

            float width = (float)Frame.Width;
            var superViewSize = ScrollMainView.Frame.Size;

            // Reads ScrollMainView and ScrollContentView, so both must be assigned before anything
            // that calls CenterHost, including DrawRect and ResizeHost.
            if (Frame.Width < Host.Frame.Width || Host.Frame.Width > superViewSize.Width)
            {
                width = (float)Host.Frame.Width;
                ScrollContentView.SetFrameSize(new CGSize(Host.Frame.Width, Frame.Size.Height));
            }
            else
            {
                // Scrolling the contents views if the ScrollView's width is bigger than the host
                if (superViewSize.Width > Host.Frame.Width)
                {
                    width = (float)superViewSize.Width;
                    ScrollContentView.SetFrameSize(new CGSize(width, Frame.Size.Height));
                }

                // The spare space is measured against this control's width, not the scroll view's,
                // and Math.Max keeps the offset from going below zero.
                x = Math.Max(x, (float)(Frame.Width - Host.Frame.Width) / 2);
            }

            // The width worked out for the horizontal axis is reused here so the vertical resize
            // keeps the content width just chosen.
            if (Frame.Height < Host.Frame.Height || Host.Frame.Height > superViewSize.Height)
            {
                ScrollContentView.SetFrameSize(new CGSize(width, Host.Frame.Height));
            }
            else
            {
                // Scrolling the contents views if the ScrollView's height is bigger than the host
                if (superViewSize.Height > Host.Frame.Height)
                {
                    ScrollContentView.SetFrameSize(new CGSize(width, superViewSize.Height));
                }

                y = Math.Max(y, (float)(Frame.Height - Host.Frame.Height) / 2);
            }

            // Only the host's origin changes; its size was already set by ResizeHost or
            // SetLabelBounds.
            Host.Frame = new CGRect(new CGPoint(x, y), Host.Frame.Size);
            // Reports the host's left edge and the y of its far edge, origin plus height;
            // CenterHost runs on every redraw, but the setter raises OffsetPointChanged only when
            // the value differs.
            OffsetPoint = new DYMOPoint(x, (float)(y + Host.Frame.Size.Height));
		}

		/// <summary>
		/// Returns the first hovered frame in list order, which need not be the one with the
		/// highest ZIndex.
		/// </summary>
		private LabelObjectFrame LabelObjectFrameHasMouseOver()
		{
			return LabelObjectFrames.FirstOrDefault(a => a.MouseOver);
		}

		/// <summary>
		/// A known packet is popped only when it is the current one, or, for the pointer image,
		/// when no object frame is hovered. After a pop, cursor rects are turned back on and, if a
		/// non-pointer cursor was removed while an object is hovered, that object's own cursor is
		/// pushed again.
		/// </summary>
		private void PopCursor(CursorPacket packet)
		{
			if (_cursorDict.Keys.Contains(packet))
			{
				var pop = true;
				LabelObjectFrame lof = null;
				// Popping the pointer while the pointer is current is skipped if an object frame
				// is under the mouse, so the hovered object's cursor handling is left in place.
				if (packet.ImageName == CursorPacket.POINTERIMAGENAME && CurrentPacket.ImageName == CursorPacket.POINTERIMAGENAME)
				{
					lof = LabelObjectFrameHasMouseOver();
					if (lof != null)
					{
						pop = false;
					}
				}
				else if (packet.ImageName != CurrentPacket.ImageName)
				{
					pop = false;
				}
				if (pop)
				{
					_cursorDict[packet].Pop();
					// PushCursor disables cursor rects so AppKit does not replace the pushed
					// cursor; re-enabling and resetting them here lets the window's cursor rects
					// apply again.
					Window.EnableCursorRects();
					Window.ResetCursorRects();
					// Restores the hovered object's cursor after a drag or other non-pointer
					// cursor is removed.
					if (packet.ImageName != CursorPacket.POINTERIMAGENAME)
					{
						if (lof == null)
						{
							lof = LabelObjectFrameHasMouseOver();
						}
						if (lof != null)
						{
							PushCursor(lof.CursorPacket);
						}
					}
				}
			}
			else
			{
				DYMOLog.Info($"Unable to Pop Cursor {packet.ImageName}");
			}
		}

		/// <summary>
		/// Builds the NSCursor from the packet's image and hot spot on first use, pushes it on the
		/// AppKit cursor stack and records it as CurrentPacket, which PopCursor compares against.
		/// </summary>
		private void PushCursor(CursorPacket packet)
		{
			if (!_cursorDict.Keys.Contains(packet))
			{
				var cursor = new NSCursor(packet.Image, packet.HotSpot);
				_cursorDict.Add(packet, cursor);
			}
			_cursorDict[packet].Push();
			CurrentPacket = packet;
			// Window can be null before the control is placed in a window, hence the
			// null-conditional call.
			Window?.DisableCursorRects();
		}

		private CursorPacket CurrentPacket { get; set; }

		/// <summary>
		/// Drag cursor packet keyed with this control's name; MouseDragged pushes it and MouseUp
		/// falls back to it when the dictionary is empty.
		/// </summary>
		protected CursorPacket CursorMovingPacket
		{
			get
			{
				if (_cursorMovingPacket == null)
				{
					_cursorMovingPacket = new CursorPacket(CursorPacket.DRAGIMAGENAME, nameof(LabelEditControl));
				}

				return _cursorMovingPacket;
			}
		}

		// 117 delete
		// 51 Backspace
		public override void KeyUp(NSEvent theEvent)
		{
			// ForwardDelete is Delete and Delete is Backspace. They delete the selection only when no
			// selected object has its edit box open; otherwise the key goes on to the base class.
			if (theEvent.KeyCode == (int)NSKey.ForwardDelete || theEvent.KeyCode == (int)NSKey.Delete)
			{
				// The key deletes only when a selection exists; with nothing selected it goes on
				// to the base class.
				if (ViewModel.ActiveLOFs.Count() > 0)
				{
					// If any textbox is selected, Delete key should not work.
					if (ViewModel.ActiveLOFs.Any(o => o.IsMapEditBoxOpened))
					{
						base.KeyUp(theEvent);
						return;
					}
					// Returning here keeps the base class from also handling a key that removed
					// the selection.
					ViewModel.DeleteSelectedObjects();
					return;
				}
			}
			base.KeyUp(theEvent);
		}

		public override void KeyDown(NSEvent theEvent)
		{
			// The base class sees every key first; the arrow handling below runs afterwards
			// regardless.
			base.KeyDown(theEvent);

			// don't make these values too small, we want the user to see the movement of the object clearly

			// Fix reg.#3730
			var FIVE_PIXEL = 5f;
			// Stays null for keys other than the arrow keys, so no move is requested; up uses a
			// negative Y, so Y grows downward in these points.
			DYMOPoint arrowPoint = null;
			switch (theEvent.KeyCode)
			{
				case 123: // Apple go left
					arrowPoint = new DYMOPoint(-FIVE_PIXEL, 0f);
					break;
				case 126: // Apple go up
					arrowPoint = new DYMOPoint(0f, -FIVE_PIXEL);
					break;
				case 124: // Apple go right
					arrowPoint = new DYMOPoint(FIVE_PIXEL, 0f);
					break;
				case 125: // Apple go down
					arrowPoint = new DYMOPoint(0f, FIVE_PIXEL);
					break;
			}

			if (arrowPoint != null)
			{
				// The 5-pixel step is converted to inches at the current scale, so it looks the
				// same on screen at any zoom and covers fewer inches when zoomed in; each
				// keystroke is completed as its own change by DoneChanging.
				ViewModel.MoveRequest(arrowPoint.ToInchFromScaledPixel(Resolution), true);
				ViewModel.DoneChanging(true);
			}			
		}

		/// <summary>
		/// Accepting first responder status is what lets KeyUp and KeyDown reach this control;
		/// MouseDown and AddLabelObject request that status.
		/// </summary>
		public override bool AcceptsFirstResponder()
		{
			return true;
		}

		public override bool MouseDownCanMoveWindow
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Re-centering on each draw keeps the host in position after the control or scroll view
		/// changes size.
		/// </summary>
		public override void DrawRect(CGRect dirtyRect)
		{
			base.DrawRect(dirtyRect);
			CenterHost();
		}

		public override void MouseUp(NSEvent theEvent)
		{
			// Label objects were moved or sized
			if (ViewModel.MovingLOFs.Count() > 0 || ViewModel.ResizingLOFs.Count() > 0)
			{
				// Ends a drag or resize: the change is committed, the drag baseline is reset so
				// the next drag starts without a jump, and one cursor is popped.
				ViewModel.DoneChanging(false);
				ResetLastMousePoint();
				// On an empty dictionary LastOrDefault returns a default pair whose Value is null,
				// and the drag cursor packet is used instead.
				var cp = _cursorDict.LastOrDefault();
				CursorPacket packet;
				if (cp.Value == null)
				{
					packet = CursorMovingPacket;
				}
				else
				{
					packet = _cursorDict.Last().Key;
				}

				PopCursor(packet);
				return;
			}

			// Command and Shift both count as the multi-select modifier.
			var cmd = (theEvent.ModifierFlags & NSEventModifierMask.CommandKeyMask) == NSEventModifierMask.CommandKeyMask;
			cmd = cmd || (theEvent.ModifierFlags & NSEventModifierMask.ShiftKeyMask) == NSEventModifierMask.ShiftKeyMask;

			if (theEvent.ClickCount == 1)
			{
				// Find the label object on top of the other label objects
				LabelObjectFrame mouseClickedLOF = null;				
				// Picks the hovered frame with the highest ZIndex, keeping the earlier frame on
				// ties. Without a modifier, frames that are not hovered or not the current pick
				// are deselected and have their edit box closed, unless their resize adorner has
				// its data map open.
				foreach (var lof in LabelObjectFrames)
				{
					if (lof.MouseOver)
					{
						if (mouseClickedLOF == null)
						{
							mouseClickedLOF = lof;
						}
						if (lof.ZIndex > mouseClickedLOF.ZIndex)
						{
							mouseClickedLOF = lof;
						}
					}

					// Fix reg.#3748
					// Edit box should be closed ONLY when it's sure to click somewhere else
					if ((!cmd && !lof.MouseOver) || (lof != mouseClickedLOF && !cmd))
					{
						if (lof.ResizeAdorner == null || !lof.ResizeAdorner.IsDataMapOpened)
						{
							lof.SetSelected(false, cmd);
							lof.IsMapEditBoxOpened = false;
						}
					}
				}

				if (mouseClickedLOF != null)
				{
					// With a modifier the clicked frame toggles its selection; without one it is
					// selected.
					mouseClickedLOF.SetSelected(cmd ? !mouseClickedLOF.Selected : true, cmd);
				}
			}
			else if (theEvent.ClickCount == 2)
			{
                // Only if the mouse has hovered on LOF, open MapEditBox
			    if (LabelObjectFrames.Any(o => o.MouseOver))
			    {
			        // Find label object with the highest ZIndex
			        var lof = LabelObjectFrames.OrderByDescending(o => o.ZIndex).FirstOrDefault(o => o.MouseOver);
                    // A double click selects the topmost hovered frame, closes every open edit box
                    // and then opens this frame's box.
                    if (lof != null)
                    {
                        lof.SetSelected(true, cmd);
                        CloseMapEditBox();
						ShowMapEditBox(lof);
                    }
			    }
			}
		}

		public override void MouseDown(NSEvent theEvent)
		{
			// Window coordinates of the press become the baseline MouseDragged measures from.
			LastMousePoint = theEvent.LocationInWindow;
			Window.MakeFirstResponder(this);
		}

		public override void RightMouseDown(NSEvent theEvent)
		{
			// The click is converted into the label frame's coordinates and the popover menu
			// appears only inside the label bounds; the transient behavior closes it on an outside
			// click, and it is anchored on a 1x1 rectangle at the click point.
			var p = LabelFrame.ConvertPointFromView(theEvent.LocationInWindow, null);

			if (LabelFrame.IsMouseInRect(p, LabelFrame.Bounds))
			{
				// Use NSPopover
				var popover = new NSPopover {
					Behavior = NSPopoverBehavior.Transient
				};
				var labelMenu = (ViewControllers.LabelMenuController)NSStoryboard.FromName("LabelMenu", null)
					.InstantiateControllerWithIdentifier("LabelMenu");
				labelMenu.Popover = popover;

				popover.ContentViewController = labelMenu;
				popover.Show(new CGRect(ConvertPointFromView(theEvent.LocationInWindow, null), new CGSize(1, 1)), this, NSRectEdge.MaxYEdge);
			}
			
			// Runs for every right click, whether or not the menu was shown.
			ViewModel.DoneChanging(false);
		}


		public override void MouseDragged(NSEvent theEvent)
		{
			base.MouseDragged(theEvent);

			var moving = false;
			var resizing = false;

			// Resizing takes priority over moving; edit boxes on frames being resized are closed
			// so the drag goes to the resize.
			if (ViewModel.ResizingLOFs.Count() > 0)
			{
				resizing = true;
				if (ViewModel.ResizingLOFs.Any(vm => vm.IsMapEditBoxOpened))
				{
                    // Even if any MapEditBox is opened, drag object should resize even without changing size
                    foreach (var vm in ViewModel.ResizingLOFs.Where(vm => vm.IsMapEditBoxOpened))
					{
						((LabelObjectFrame) vm.Renderer).IsMapEditBoxOpened = false;
					}
				}
			}
			else
			{
				moving = true;
				// When nothing is moving yet, the drag moves the selection only if a selected
				// frame is under the mouse; all selected frames are then switched to MOVING and
				// their edit boxes closed. A drag that starts off the selection moves nothing.
				if (ViewModel.MovingLOFs.Count() == 0)
				{
					moving = false;
					foreach (var lofVM in ViewModel.ActiveLOFs)
					{
						((LabelObjectFrame) lofVM.Renderer).IsMapEditBoxOpened = false;
						if (((LabelObjectFrame) lofVM.Renderer).MouseOver)
						{
							moving = true;
							break;
						}
					}

					if (moving)
					{
						for (var i = 0; i < ViewModel.ActiveLOFs.Count(); ++i)
						{
							var lofVM = ViewModel.ActiveLOFs.ElementAt(i);
							((LabelObjectFrame) lofVM.Renderer).IsMapEditBoxOpened = false;
							lofVM.SetState(EFrameState.MOVING, true);
						}
					}
				}
			}

			// Deltas are in window coordinates, where Y grows upward, so Y is negated; a drag from
			// (100,200) to (110,190) gives (10,10), 10 to the right and 10 down.
			var dX = theEvent.LocationInWindow.X - LastMousePoint.X;
			var dY = theEvent.LocationInWindow.Y - LastMousePoint.Y;


			var delta = new DYMOPoint((float)dX, -(float)dY);

			// A zero X or Y in LastMousePoint is treated as the reset marker, so the first drag
			// event after a reset only records the point.
			if (LastMousePoint.X != 0)
			{
				if (LastMousePoint.Y != 0)
				{
					if (moving)
					{
						// The drag cursor is pushed once; later drag events find it already
						// current.
						if (CurrentPacket.ImageName != CursorPacket.DRAGIMAGENAME)
						{
							PushCursor(CursorMovingPacket);
                        }

                        var deltaInches = delta.ToInchFromScaledVirtualPoint(Resolution);
                        ViewModel.MoveRequest(deltaInches, true);
                    }
					if (resizing)
					{
						var deltaInches = delta.ToInchFromScaledVirtualPoint(Resolution);
						ViewModel.ResizeRequest(deltaInches);
					}
					// Publishes ruler indicators at the corners of the moved or resized objects.
					SendChips();
				}
			}
			// Updated on every event so each delta covers only the movement since the previous
			// event.
			LastMousePoint = theEvent.LocationInWindow;
		}

		public override void MouseMoved(NSEvent theEvent)
		{
			base.MouseMoved(theEvent);
			// While the pointer is over the label, one ruler indicator follows it in this
			// control's coordinates.
			if (LabelFrame.MouseOver)
			{
				var point = ConvertPointFromView(theEvent.LocationInWindow, null).DYMOPoint();

				var chips = new List<RulerChip>();
				chips.Add(new RulerChip { Location = point, Color = UIColors.DYMOColor } );
				EventService.GetEvent<RulerChipsChanged>().Publish(chips);
			}
		}

		protected CGPoint LastMousePoint { get; set; }

		/// <summary>
		/// A true argument leaves the drag baseline untouched.
		/// </summary>
		protected void OnResetMouse(bool bIgnore)
		{
			if (!bIgnore)
			{
				ResetLastMousePoint();
			}
		}

		protected void ResetLastMousePoint()
		{
			LastMousePoint = new CGPoint(0f, 0f);
		}

		/// <summary>
		/// For continuous labels, window-level mouse-up and drag events are fed into MouseUp and
		/// MouseDragged while objects are moving or resizing, so a drag that leaves this control
		/// can still move objects and end.
		/// </summary>
		private void OnMainWindowMouseEvent(NSEvent evt)
		{
			if (Label.LabelInfo is IContinuousLabelInfo)
			{
				if (ViewModel.MovingLOFs.Count() > 0 || ViewModel.ResizingLOFs.Count() > 0)
				{
					switch (evt.Type)
					{
						case NSEventType.LeftMouseUp:
							{
								MouseUp(evt);
								break;
							}
						case NSEventType.LeftMouseDragged:
							{
								MouseDragged(evt);
								break;
							}
					}
				}
			}
		}


		/// <summary>
		/// DPI is looked up once, but Scale is refreshed from ScaleFactor on every read so
		/// conversions follow the current zoom.
		/// </summary>
		protected Resolution Resolution
		{
			get
			{
				if (_resolution == null)
				{
					var dpi = ServiceLocator.Instance.CreateTypeFromInterface<IScreenResolutionFactory>().ScreenResolution.DPI;
					_resolution = new Resolution(dpi, ScaleFactor);
				}
				_resolution.Scale = ScaleFactor;
				return _resolution;
			}
		}

        protected LabelFrame LabelFrame { get; set; }

		/// <summary>
		/// The renderer is assigned here only when a label already exists; otherwise the Label
		/// setter assigns it.
		/// </summary>
		protected LabelEditControlViewModel ViewModel
		{
			get { return _viewModel; }
			set
			{
				_viewModel = value;
				if (Label != null)
				{
					ViewModel.Renderer = this;
				}
			}
		}

		LabelEditControlViewModel _viewModel;

		/// <summary>
		/// Built once from the label's layout bounds at the resolution in effect on first read and
		/// not rebuilt afterwards.
		/// </summary>
		protected NSBox LabelBoundsBox
		{
			get
			{
				if (_labelBoundsBox == null)
				{
					_labelBoundsBox = new NSBox(Label.LayoutBounds.ToScaledVirtualPointFromInch(Resolution).Rect());
					_labelBoundsBox.BoxType = NSBoxType.NSBoxCustom;
					_labelBoundsBox.BorderColor = UIColors.DYMOColor;
					_labelBoundsBox.TitlePosition = NSTitlePosition.NoTitle;
					_labelBoundsBox.BorderType = NSBorderType.LineBorder;
					_labelBoundsBox.BorderWidth = 1;
				}
				return _labelBoundsBox;
			}
		}

		NSBox _labelBoundsBox;

		private void SendChips()
		{
			// Checking for any selected label object, otherwise, indicator doesn't show after paste.
			var vms = ViewModel.MovingLOFs.ToArray();
			if (vms.Count() == 0)
			{
				vms = ViewModel.ResizingLOFs.ToArray();
			}

		    var chips = new List<RulerChip>();
			// Start values are extremes so the first frame sets the bounding box and later frames
			// can only widen it.
			var left = float.MaxValue;
            var top = float.MaxValue;
            var right = Single.MinValue;
            var bottom = Single.MinValue;

            foreach (var vm in vms)
			{
			    var lofView = (NSView) vm.Renderer;
                left = Math.Min(left, (float)lofView.Frame.Left);
                top = Math.Min(top, (float)lofView.Frame.Top);

                right = Math.Max(right, (float)lofView.Frame.Right);
                bottom = Math.Max(bottom, (float)lofView.Frame.Bottom);
			}

			var color = UIColors.DYMOColor;
		    // The four corners are in host coordinates, so the host origin is added to place them
		    // in this control's coordinates.
		    chips.Add(new RulerChip() {Color = color, Location = new DYMOPoint(left, top) + Host.Frame.Location.DYMOPoint()});
			chips.Add(new RulerChip() {Color = color, Location = new DYMOPoint(right, top) + Host.Frame.Location.DYMOPoint()});
			chips.Add(new RulerChip() {Color = color, Location = new DYMOPoint(left, bottom) + Host.Frame.Location.DYMOPoint()});
			chips.Add(new RulerChip() {Color = color, Location = new DYMOPoint(right, bottom) + Host.Frame.Location.DYMOPoint()});
			EventService.GetEvent<RulerChipsChanged>().Publish(chips);
		}

		public void RemoveLabelBounds()
		{
			// Removes the label frame and the snap frame; object frames stay until ClearLOFs.
			if (LabelFrame != null)
			{
                // LabelFrame -> Host -> LabelObject Frames
                LabelFrame.RemoveFromSuperview();
                LabelFrame.Dispose();
                LabelFrame = null;
			}
		    RemoveSnapFrame();
		}

		public void AddLabelBounds(LabelFrameViewModel vm)
		{
			// Host height before the new label frame is applied, so CheckLOFsInHostFrame can shift
			// objects by the change.
			var prevHeight = (NFloat)0;
            if (vm != null)
			{
                LabelFrame = new LabelFrame();
                LabelFrame.ViewModel = vm; // Set Nullable Size automatically
                LabelFrame.Zoom(ScaleFactor);
                prevHeight = Host.Frame.Height;
                // Inserted beneath the object frames so objects draw over the label outline.
                Host.AddBelowType<LabelObjectFrame>(LabelFrame);

                // The host is sized and centered before the snap frame is rebuilt, since
                // AddSnapFrame takes the host's bounds.
                ResizeHost();
				InitializeSnapFrame();
                SetLabelBounds(vm);

                // Reg.3730, .NET Fix--when printing previously rendered label with top or left-side origin objects, these objects needed to be offset
                //so they were drawn centered in the non-print label area
                CheckLOFsInHostFrame(prevHeight);
            }
		}

        // Offsets all label objects vertically by the change of the host height
		private void CheckLOFsInHostFrame(NFloat prevHeight)
		{ 
            // Only portrait continuous labels are adjusted: if the host grows from 300 to 360
            // points tall, every object frame's Y increases by 60.
            if (Label.Orientation == ELabelOrientation.ePortrait &&  Label.LabelInfo is IContinuousLabelInfo)
            {
                if (Host.Frame.Height != prevHeight)
                {
                    prevHeight = Host.Frame.Height - prevHeight;
                    foreach (var lof in LabelObjectFrames)
                    {
                        lof.SetFrameOrigin(new CGPoint(lof.Frame.X, lof.Frame.Y + prevHeight));
                    }
                }
            }
		}

		public void SetLabelBounds(LabelFrameViewModel vm)
		{
            if (vm != null)
            {
                // The size is copied only when it differs, then the frame is recomputed from it
                // and the host follows and is re-centered.
                if (!LabelFrame.ViewModel.Rect.Size.Equals(vm.Rect.Size))
                {
                    LabelFrame.ViewModel.Rect.Size = vm.Rect.Size;
                }

                LabelFrame.SetFrameFromLabelSize(); // Reset label size here

                if (LabelFrame != null)
                {
                    Host.Frame = LabelFrame.Frame;
                    CenterHost();
                }

                // The first frame with an open edit box has that box resized to match its object's
                // new size.
                if (LabelObjectFrames.Any(o => o.ViewModel.IsMapEditBoxOpened))
                {
                    var lof = LabelObjectFrames.Where(o => o.ViewModel.IsMapEditBoxOpened).FirstOrDefault();
                    if (lof.MapEditBoxMac != null)
                    {
                        lof.MapEditBoxMac.UpdateSizeByLabelObject(lof);
                    }
                }
            }
		}

		public void RemoveLabelObject(LabelObjectFrameViewModel vm)
		{
			RemoveLabelObjectFrame(vm);
			// Tells listeners to refresh the label's error state after an object is removed.
			EventService.GetEvent<LabelErrorsForMacChangedEvent>().Publish(true);
		}

		public void Clear()
		{
			// This is required to nil the projectedLabelFrame when the project is first opened with no label set
			if ((this.LabelFrame != null))
			{
				this.RemoveLabelBounds();
				ClearLOFs();
			}
		}

		public double GetZoomToFitDelta()
		{
			// Fits the label plus 20 points of padding into the grandparent view: a 400x200 label
			// in 840x660 bounds gives 840/420 = 2 and 660/220 = 3, so 2 is returned.
			var padding = 20f;
			var virtualSize = ViewModel.CurrentLabel.LabelSize.ToVirtualPointFromInch(Resolution);
			var frameSize = Superview.Superview.Bounds;


			var wZ = frameSize.Width / (virtualSize.Width + padding);
			var hZ = frameSize.Height / (virtualSize.Height + padding);

			return Math.Min((double)wZ, (double)hZ);
		}

		public void UpdateZIndex(LabelObjectFrameViewModel vm, int zIndex)
		{
			// First throws InvalidOperationException when no frame holds this view model, so the
			// view model must already have a frame.
			var lof = LabelObjectFrames.First(a => a.ViewModel == vm);
			if (lof.ZIndex != zIndex)
			{
				lof.ZIndex = zIndex;
				// The host is reordered only when the index changes, while the redraw is requested
				// either way.
				Host.MoveInZOrder(lof);
			}
            // NOTE:  this is need to get rid of 'punch-out' effects from lower objects
			NeedsDisplay = true;
		}

		public List<LabelObjectFrame> LabelObjectFrames
		{
			get
			{
				if (_labelObjectFrames == null)
				{
					_labelObjectFrames = new List<LabelObjectFrame>();
				}
				return _labelObjectFrames;
			}
		}

		/// <summary>
		/// Add and Remove handle only the first item in the event; Reset removes frames for the
		/// items listed in OldItems and does nothing when none are supplied. After each change the
		/// view model is told the frame list was updated.
		/// </summary>
		void LabelObjectFrames_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					{
						AddLabelObject((LabelObjectFrameViewModel)e.NewItems[0]);
						ViewModel.LabelObjectFramesListUpdatedCommand.Execute(null);
						break;
					}
				case NotifyCollectionChangedAction.Remove:
					{
						var vm = (LabelObjectFrameViewModel)e.OldItems[0];
						RemoveLabelObject(vm);
						ViewModel.LabelObjectFramesListUpdatedCommand.Execute(null);
						break;
					}
				case NotifyCollectionChangedAction.Reset:
					{
						if (e.OldItems != null)
						{
							foreach (LabelObjectFrameViewModel vm in e.OldItems)
							{
								RemoveLabelObject(vm);
							}
							ViewModel.LabelObjectFramesListUpdatedCommand.Execute(null);
						}
						break;
					}
				default:
					{
						break;
					}
			}
		}

		void RemoveLabelObjectFrame(LabelObjectFrameViewModel vm)
		{
			// Iterates a copy because the matching frame is removed from the list inside the loop;
			// it stops after the first frame whose view model equals the argument.
			foreach (var lof in LabelObjectFrames.ToArray())
			{
				if (lof.ViewModel.Equals(vm))
				{
					lof.RemoveFromSuperview();
					LabelObjectFrames.Remove(lof);
					lof.Dispose();

					lof.AdornerStateChanged -= AdornerStateChanged;
					break;
				}
			}
		}

		public void ClearLOFs()
		{
			// Iterates a copy since each removal changes LabelObjectFrames.
			foreach (var lof in LabelObjectFrames.ToArray())
			{
				RemoveLabelObjectFrame(lof.ViewModel);
			}
		}

		/// <summary>
		/// Creates and adds the renderer/facade to the edit control.
		/// </summary>
		public void AddLabelObject(LabelObjectFrameViewModel vm)
		{
			// New objects go on top: the first gets ZIndex 0 and later ones get the highest
			// existing value plus 100, so indices 0, 100 and 250 give 350.
			var zIndex = 0;
			if (LabelObjectFrames.Count > 0)
			{
				zIndex = (LabelObjectFrames.Max((LabelObjectFrame a) => a.ZIndex) + 100);
			}

			// Built with the host's flip frame and added through FlipAndAddSubview so its position
			// uses the host's flipped coordinate system.
			var lof = new LabelObjectFrame(Host.FlipFrame);
			lof.ViewModel = vm;
			lof.ZIndex = zIndex;
		    lof.Zoom(ScaleFactor);

			LabelObjectFrames.Add(lof);
			Host.FlipAndAddSubview(lof);

			// The handler adds or removes the frame's resize adorner when its visibility changes;
			// RemoveLabelObjectFrame detaches it.
			lof.AdornerStateChanged += AdornerStateChanged;

			// Takes keyboard focus so Delete and arrow keys act on the new object.
			AppDelegate.MainWindow?.MakeFirstResponder(this);
		}

		void OnFrameStateChanged(FrameStateChangedPayLoad payload)
		{
			// Finds the frame whose view model sent the change: IDLE deselects it, SELECTED
			// selects it, other states are ignored, and the search stops at the first match.
			foreach (var lof in LabelObjectFrames)
			{
				if (payload.Sender.Equals(lof.ViewModel))
				{
					if (payload.State == EFrameState.IDLE)
					{
						lof.SetSelected(false, payload.MultiSelect);
						break;
					}
					else if (payload.State == EFrameState.SELECTED)
					{
						lof.SetSelected(true, payload.MultiSelect);
						break;
					}
					else
					{
						break;
					}
				}
			}
		}

		void AdornerStateChanged(object sender, AdornerPayload e)
		{
			// A frame's adorner is created on its first show and added to the host; hiding
			// removes, disposes and clears it, so the next show builds a new one.
			if (e.IsVisible)
			{
				if (e.LOF.ResizeAdorner == null)
				{
					e.LOF.ResizeAdorner = new ResizeAdorner(e.LOF);
				}
				Host.FlipAndAddSubview(e.LOF.ResizeAdorner);
			}
			else
			{
				if (e.LOF != null)
				{
					if (e.LOF.ResizeAdorner != null)
					{
						e.LOF.ResizeAdorner.RemoveFromSuperview();
                        e.LOF.ResizeAdorner.Dispose();
                        e.LOF.ResizeAdorner = null;
					}
				}
			}
		}

	    /// <summary>
	    /// Setting the label hands it to the view model and assigns this control as renderer when
	    /// none has been set.
	    /// </summary>
	    public ILabel<ILayoutManager> Label
	    {
			get { return _label; }
			set
			{
				_label = value;
				ViewModel.CurrentLabel = value;

				if (ViewModel.Renderer == null)
				{
					ViewModel.Renderer = this;
				}
			}
	    }

	    float _scaleFactor;
		/// <summary>
		/// Every assignment rescales the display, even when the value is unchanged.
		/// </summary>
		public float ScaleFactor
		{
			get
			{
				return _scaleFactor;
			}
			set
			{
				_scaleFactor = value;
				ScaleDisplay();
			}
		}

		/// <summary>
		/// The drag baseline is reset so a drag in progress does not jump, then the host is resized
		/// and the snap frame rebuilt at the new size.
		/// </summary>
		private void ScaleDisplay()
		{
			ResetLastMousePoint();
			ResizeHost();
		    InitializeSnapFrame();
		}

		public DYMOPoint OffsetPoint
		{
			get
			{
				return _offsetPoint;
			}
			set
			{
				// OffsetPointChanged fires on the first assignment and afterwards only when the
				// new point differs by Equals.
				if ((_offsetPoint == null) || (!_offsetPoint.Equals(value)))
				{
					_offsetPoint = value;
					this.OffsetPointChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

        public event EventHandler OffsetPointChanged;

        /// <summary>
        /// Supplied from outside; CenterHost reads ScrollMainView and resizes ScrollContentView.
        /// </summary>
        public NSScrollView ScrollMainView { get; set; }
        public ScrollContentView ScrollContentView { get; set; }
        public NSLayoutConstraint ScrollViewWidthConstraint { get; set; }

        // Show/Close DataMapEdit 
        private void ShowMapEditBox(LabelObjectFrame lof)
        {
            // An already open edit box is left as it is.
            if (lof.IsMapEditBoxOpened)
            {
                return;
            }

            // Need to lose the first responder here because it will act on keyboard.
            if (lof.ResizeAdorner != null)
            {
                lof.ResizeAdorner.ResignFirstResponder();
            }

            // Fix reg.3748
            // Opens the mapEditBox in response to double-click, MouseUp catches the click up and closes mapEditBox, 
            // Let form mapEditBox open here actually displays it
            lof.IsMapEditBoxOpened = true;
        }

        /// <summary>
        /// Closes every open edit box so at most the one opened next stays open.
        /// </summary>
        private void CloseMapEditBox()
        {
            if (LabelObjectFrames.Any(o => o.IsMapEditBoxOpened))
            {
                foreach (var lof in LabelObjectFrames.Where(o => o.IsMapEditBoxOpened))
                {
                    lof.IsMapEditBoxOpened = false;
                }
            }
        }

        /// <summary>
        /// Each change to the snap lines is followed by a refresh so the overlay redraws.
        /// </summary>
        public void AddSnapLine(SnapLineViewModel vm)
        {
            // Snapline may be called before SnapHost created
            if (SnapHost == null)
            {
                return;
            }

            SnapHost.AddSnap(vm);
            SnapHost.Refresh();
        }

        /// <summary>
        /// Exists between AddSnapFrame and RemoveSnapFrame and is null otherwise; the snap-line
        /// methods check for null.
        /// </summary>
        public SnapFrame SnapHost;

        public void RemoveSnapLine(SnapLineViewModel vm)
        {
            // Snapline may be called before SnapHost created
            if (SnapHost == null)
            {
                return;
            }

            SnapHost.RemoveSnap(vm);
            SnapHost.Refresh();
        }

        public void ClearAllSnapLines()
        {
            // Snapline may be called before SnapHost created
            if (SnapHost == null)
            {
                return;
            }
            SnapHost.ClearSnap();
            SnapHost.Refresh();
        }

        private void OnShowGuidesChanged(bool obj)
        {
            ViewModel.EnableSnapping = obj;
        }

        /// <summary>
        /// Removing first makes AddSnapFrame create a new frame, since AddSnapFrame does nothing
        /// while one exists; the new frame takes the host's current bounds and scale.
        /// </summary>
        public void InitializeSnapFrame()
        {
            RemoveSnapFrame();
            AddSnapFrame();
        }

        public void AddSnapFrame()
        { 
            if (SnapHost != null)
            {
                return;
            }
            // Sized to the host's bounds and added inside the host, so it lines up with the label
            // and objects.
            SnapHost = new SnapFrame(Host.Bounds, ScaleFactor);
            Host.AddSubview(SnapHost);
        }

        public void RemoveSnapFrame()
        {
            if (SnapHost == null)
            {
                return;
            }
            SnapHost.RemoveFromSuperview();
            SnapHost.Dispose();
            SnapHost = null;
        }
  
        void OnCut(object sender, EventArgs e)
        {
            ApplicationCommands.Instance.CutCommand.Execute(null);
        }

        void OnCopy(object sender, EventArgs e)
        {
            ApplicationCommands.Instance.CopyCommand.Execute(null);
        }

        void OnPaste(object sender, EventArgs e)
        {
            ApplicationCommands.Instance.PasteCommand.Execute(null);
        }

        void OnDelete(object sender, EventArgs e)
        {
            ApplicationCommands.Instance.DeleteCommand.Execute(null);
        }
    #region IDisposable

		// Dispose(bool disposing) executes in two distinct scenarios.
		// If disposing equals true, the method has been called directly
		// or indirectly by a user's code. Managed and unmanaged resources
		// can be disposed.
		// If disposing equals false, the method has been called by the
		// runtime from inside the finalizer and you should not reference
		// other objects. Only unmanaged resources can be disposed.

		protected override void Dispose(bool disposing)
		{
			// The base view is disposed first; the collection handler is then detached so the view
			// model no longer calls back into this control before it is disposed.
			base.Dispose(disposing);
			// If disposing equals true, dispose all managed
			// and unmanaged resources.
			if (disposing)
			{
                if (ViewModel != null)
                {
                    ViewModel.LabelObjectFrameVMs.CollectionChanged -= LabelObjectFrames_CollectionChanged;
                    ViewModel.Dispose();
                }                
			}
		}
	#endregion
	}
}
