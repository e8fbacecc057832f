/*
 * Draws a crop overlay around a target view. It holds one AdornerThumb per EThumbLocation value
 * and four thin NSBox lines, on a transparent background, and reports the largest possible ZIndex.
 * Callers first pass the target and the crop rectangle in model units through
 * SetTargetAndCroppedRect, then the zoom through SetScaleFactor. Both calls push the scaled
 * rectangle to every thumb and recompute the line frames from the thumbs' positions. When a thumb
 * requests a new rectangle, it is scaled back to model units, stored, and sent to all thumbs.
 * UpdateFrame re-reads the target's frame, and nothing here observes the target, so callers invoke
 * it after the target moves or resizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;
using DYMO.Controls.AllPlatforms.LabelEditing;
using DYMO.Application.Mac.Styles;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	[Foundation.Register("CropImageAdorner")]
	public class CropImageAdorner : NSView, LabelEditControl.ISupportsZIndex
	{
		private const float LINE_WIDTH = 1.0f;


		#region Private fields

		/// <summary>
		/// Set only by SetTargetAndCroppedRect; UpdateFrame and UpdateThumbsTargetFrame dereference
		/// it, so they must not run before that call.
		/// </summary>
		private NSView _target;
		private IDictionary<EThumbLocation, AdornerThumb> _thumbs;
		/// <summary>
		/// Maps each line view to the thumb location whose case in GetLineFrame sizes it; holds
		/// exactly four entries.
		/// </summary>
		private readonly IDictionary<NSView, EThumbLocation> _lines = new Dictionary<NSView, EThumbLocation>();

		/// <summary>
		/// Crop rectangle in unscaled model units; the view-space rectangle is this one multiplied
		/// by _scaleFactor.
		/// </summary>
		private DYMORect _croppedRect;
		/// <summary>
		/// Stays 0 until SetScaleFactor runs, so an earlier UpdateCroppedRectFromViewModel scales
		/// the crop rectangle to an empty rect at the origin.
		/// </summary>
		private nfloat _scaleFactor;

		#endregion

		#region Constructors

		public CropImageAdorner(ObjCRuntime.NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		//Called when created from unmanaged code
		[Export("initWithCoder:")]
		public CropImageAdorner(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		private void Initialize()
		{
			this.LayerContentsRedrawPolicy = NSViewLayerContentsRedrawPolicy.OnSetNeedsDisplay;
			InitializeThumbs();
			InitializeLines();
			// Lines are added before thumbs so the thumbs, as later subviews, draw on top of the
			// lines.
			AddLinesToView();
			AddThumbsToView();
		}
		#endregion

		#region Public Properties

		public int ZIndex
		{
			get { return int.MaxValue; }
		}
		#endregion

		#region Overrided Methods

		public override void DrawRect(CGRect dirtyRect)
		{
			UIColors.Transparent.Set();

			// Copy compositing replaces the dirty area with the transparent colour instead of
			// blending, so the adorner's own area stays see-through and only its subviews show.
			NSGraphics.RectFill(dirtyRect, NSCompositingOperation.Copy);
		}

		#endregion

		#region Public Methods

		public void SetTargetAndCroppedRect(NSView target, DYMORect croppedRect)
		{
			_target = target;
			_croppedRect = croppedRect;

			UpdateFrame();
			UpdateCroppedRectFromViewModel();
		}

		public void SetScaleFactor(nfloat scaleFactor)
		{
			_scaleFactor = scaleFactor;

			UpdateCroppedRectFromViewModel();
		}

		public void UpdateFrame()
		{
			// A negative inset grows the rectangle by 4 points on each side, e.g. a target frame
			// at (10,10) sized 100x50 gives a frame at (6,6) sized 108x58.
			Frame = _target.Frame.Inset(-4, -4);

			UpdateThumbsTargetFrame();
			UpdateLines();
		}

		public void UpdateCroppedRectFromViewModel()
		{
			// Converts model units to view units by scaling origin and size alike; with scale 2, a
			// crop rect at (10,20) sized 100x50 becomes (20,40) sized 200x100.
			CGRect transformedCropRect = CGAffineTransform.MakeScale(_scaleFactor, _scaleFactor).TransformRect(
				new CGRect(
					_croppedRect.Left,
					_croppedRect.Top,
					_croppedRect.Size.Width,
					_croppedRect.Size.Height)
				);

			UpdateThumbsCroppedRect(transformedCropRect);
			UpdateLines();
		}
		#endregion

		#region Private Methods

		private void InitializeThumbs()
		{
			// Distinct drops repeated values that Enum.GetValues returns for aliased enum members,
			// which would otherwise make ToDictionary throw on a duplicate key.
			_thumbs = Enum.GetValues(typeof(EThumbLocation))
						  .OfType<EThumbLocation>()
						  .Distinct()
						  .ToDictionary(location => location, CreateAdornerThumb);
		}

		private void AddThumbsToView()
		{
			foreach (var thumb in _thumbs.Values)
			{
				AddSubview(thumb);
			}
		}
		private AdornerThumb CreateAdornerThumb(EThumbLocation location)
		{
			// During Initialize _target is still null, so thumbs start with an empty target frame
			// that UpdateThumbsTargetFrame replaces later.
			var thumb = new AdornerThumb(_target?.Frame ?? new CGRect(), location);
			thumb.RequestCroppedRectChange += OnCroppedRectChanged;

			return thumb;
		}

		private void OnCroppedRectChanged(object sender, CGRect e)
		{
			// Inverse of the scaling in UpdateCroppedRectFromViewModel: with scale 2, a requested
			// (20,40,200,100) is stored as (10,20,100,50); it needs a non-zero _scaleFactor set
			// beforehand.
			var factoredCropRect = CGAffineTransform.MakeScale(1 / _scaleFactor, 1 / _scaleFactor).TransformRect(e);

			_croppedRect.Location = new DYMOPoint((float)factoredCropRect.Left, (float)factoredCropRect.Top);
			_croppedRect.Size = new DYMOSize((float)factoredCropRect.Width, (float)factoredCropRect.Height);

			// Thumbs receive the requested view-space rect as given, not a rescaled copy of the
			// stored one.
			UpdateThumbsCroppedRect(e);
			UpdateLines();
		}

		private void UpdateThumbsCroppedRect(CGRect frame)
		{
			foreach (AdornerThumb thumb in _thumbs.Values)
			{
				thumb.SetCroppedRect(frame);
			}
		}

		private void UpdateThumbsTargetFrame()
		{
			if (_thumbs == null)
				return;

			foreach (AdornerThumb thumb in _thumbs.Values)
			{
				thumb.SetTargetFrame(_target.Frame);
			}
		}
		private void InitializeLines()
		{
			_lines.Add(CreateLine(), EThumbLocation.TopCenter);
			_lines.Add(CreateLine(), EThumbLocation.LeftCenter);
			_lines.Add(CreateLine(), EThumbLocation.RightCenter);
			_lines.Add(CreateLine(), EThumbLocation.BottomCenter);
		}
		private void AddLinesToView()
		{
			foreach (NSView line in _lines.Keys)
			{
				AddSubview(line);
			}
		}

		private NSBox CreateLine()
		{
			return new NSBox() { BoxType = NSBoxType.NSBoxCustom,
								 TitlePosition = NSTitlePosition.NoTitle,
								 BorderType = NSBorderType.LineBorder,
								 BorderColor = UIColors.Disabled,
								 ContentViewMargins = new CGSize(),
								 BorderWidth = LINE_WIDTH };
		}

		private void UpdateLines()
		{
			if (_lines == null)
				return;

			foreach (KeyValuePair<NSView, EThumbLocation> pair in _lines)
			{
				pair.Key.Frame = GetLineFrame(pair.Value);
			}
		}
		private CGRect GetLineFrame(EThumbLocation location)
		{
			// Each line frame is built from the midpoints of two thumbs and padded by LINE_WIDTH
			// at the ends, so the thumb frames must already be current; every location is a key
			// here because InitializeThumbs covers all enum values.
			AdornerThumb currentThumb = _thumbs[location];

			switch (location)
			{
				case EThumbLocation.TopCenter:
					// Vertical strip one LINE_WIDTH wide from the TopCenter thumb's centre to the
					// BottomCenter thumb's centre; with centres at y 10 and 60 it starts at y 9
					// with height 52.
					return new CGRect(currentThumb.Frame.GetMidX() - LINE_WIDTH,
									  currentThumb.Frame.GetMidY() - LINE_WIDTH,
									  LINE_WIDTH, 
									  (_thumbs[EThumbLocation.BottomCenter].Frame.GetMidY() + LINE_WIDTH) - (currentThumb.Frame.GetMidY() - LINE_WIDTH));
					
				case EThumbLocation.BottomCenter:
					// Horizontal strip at the BottomCenter thumb's centre y, running from its
					// centre x to the RightCenter thumb's centre x, padded by LINE_WIDTH at both
					// ends.
					return new CGRect(currentThumb.Frame.GetMidX() - LINE_WIDTH,
									  currentThumb.Frame.GetMidY(),
									  (_thumbs[EThumbLocation.RightCenter].Frame.GetMidX() + LINE_WIDTH) - (currentThumb.Frame.GetMidX() - LINE_WIDTH),
									  LINE_WIDTH);

				case EThumbLocation.RightCenter:
					// Vertical strip at the LeftCenter thumb's centre x, spanning from its centre
					// y to the RightCenter thumb's centre y.
					AdornerThumb leftThumb = _thumbs[EThumbLocation.LeftCenter];
					return new CGRect(leftThumb.Frame.GetMidX(),
									  leftThumb.Frame.GetMidY() - LINE_WIDTH,
									  LINE_WIDTH,
									  (currentThumb.Frame.GetMidY() + LINE_WIDTH) - (leftThumb.Frame.GetMidY() - LINE_WIDTH));

				case EThumbLocation.LeftCenter:
					AdornerThumb topCenter = _thumbs[EThumbLocation.TopCenter];
					// Horizontal strip at the TopCenter thumb's centre y, spanning from its centre
					// x to the LeftCenter thumb's centre x.
					return new CGRect(topCenter.Frame.GetMidX() - LINE_WIDTH,
									  topCenter.Frame.GetMidY() - LINE_WIDTH,
									  (currentThumb.Frame.GetMidX() + LINE_WIDTH) - (topCenter.Frame.GetMidX() - LINE_WIDTH),
									  LINE_WIDTH);
				default:
					// Not reached for the four keys of _lines; any other location gets an empty
					// frame.
					return new CGRect();
			}
		}
		#endregion
	}
}
