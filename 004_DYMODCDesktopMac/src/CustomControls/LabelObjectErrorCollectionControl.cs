/*
 * Shows a scrollable list of label-object errors inside a popover and reports which one the user
 * picks. GenerateErrorsCollectionView clears the old rows, rebuilds the scroll view, the flipped
 * clip view and the content view, then stacks one clickable row per error. Clicking a row stores
 * its error as the selection, closes the popover held in the popover property and raises
 * LabelObjectErrorSelectedChanged. That popover property must be set before a row can be clicked.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.DCDesktop.Resources.Localization;
using Foundation;
using AppKit;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("LabelObjectErrorCollectionControl")]
    public class LabelObjectErrorCollectionControl : NSView
    {
		private LabelObjectError _labelObjectErrorSelected;
		public EventHandler LabelObjectErrorSelectedChanged;

		private NSScrollView scrollView;
		private FlippedClipView clipView;
		private NSView contentView;
		private List<LabelObjectErrorCollectionItemView> labelObjectErrorCollection;

		public DYMOPopOver DYMOPopOver { get; set; }

		/// <summary>
		/// The setter stores the value only when Equals reports it differs from the current
		/// selection.
		/// </summary>
		public LabelObjectError LabelObjectErrorSelected
		{
			get => _labelObjectErrorSelected;
			set
			{
				if (!value.Equals(_labelObjectErrorSelected))
				{
					_labelObjectErrorSelected = value;
				}
			}
		}

		public LabelObjectErrorCollectionControl(CGRect frame) : base(frame)
		{
			LocalInitialize();
		}

		public LabelObjectErrorCollectionControl(NativeHandle handle) : base(handle)
		{
			LocalInitialize();
		}

		[Export("initWithCoder:")]
		public LabelObjectErrorCollectionControl(NSCoder coder) : base(coder)
		{
			LocalInitialize();
		}

		/// <summary>
		/// Builds a fixed 240×125 hierarchy. The scroll view's clip view is pinned to it on all
		/// sides. The document view is pinned to the clip view's left, right and top, leaving its
		/// height free to grow. Earlier scroll, clip and content views are disposed first, so
		/// GenerateErrorsCollectionView can call this again for a fresh hierarchy. The row list is
		/// reset as well.
		/// </summary>
		private void LocalInitialize()
		{
			WantsLayer = true;
			labelObjectErrorCollection = new List<LabelObjectErrorCollectionItemView>();

			var frame = new CGRect(0, 0, 240, 125);
			SetFrameSize(frame.Size);

			if (scrollView != null)
			{
				scrollView.RemoveFromSuperview();
				scrollView.Dispose();
			}
			scrollView = NewScrollView(frame);

			if (clipView != null)
			{
				clipView.Dispose();
			}
			clipView = new FlippedClipView();
			clipView.TranslatesAutoresizingMaskIntoConstraints = false;
			scrollView.ContentView = clipView;

			scrollView.AddConstraint(NSLayoutConstraint.Create(clipView, NSLayoutAttribute.Left,
											NSLayoutRelation.Equal, scrollView, NSLayoutAttribute.Left, 1, 0));
			scrollView.AddConstraint(NSLayoutConstraint.Create(clipView, NSLayoutAttribute.Right,
											NSLayoutRelation.Equal, scrollView, NSLayoutAttribute.Right, 1, 0));
			scrollView.AddConstraint(NSLayoutConstraint.Create(clipView, NSLayoutAttribute.Top,
											NSLayoutRelation.Equal, scrollView, NSLayoutAttribute.Top, 1, 0));
			scrollView.AddConstraint(NSLayoutConstraint.Create(clipView, NSLayoutAttribute.Bottom,
											NSLayoutRelation.Equal, scrollView, NSLayoutAttribute.Bottom, 1, 0));

			if (contentView != null)
			{
				contentView.RemoveFromSuperview();
				contentView.Dispose();
			}
			contentView = new NSView(frame);
			contentView.TranslatesAutoresizingMaskIntoConstraints = false;

			clipView.AddConstraint(NSLayoutConstraint.Create(clipView, NSLayoutAttribute.Left,
											 NSLayoutRelation.Equal, contentView, NSLayoutAttribute.Left, 1, 0));
			clipView.AddConstraint(NSLayoutConstraint.Create(clipView, NSLayoutAttribute.Right,
											 NSLayoutRelation.Equal, contentView, NSLayoutAttribute.Right, 1, 0));
			clipView.AddConstraint(NSLayoutConstraint.Create(clipView, NSLayoutAttribute.Top,
											 NSLayoutRelation.Equal, contentView, NSLayoutAttribute.Top, 1, 0));


			scrollView.DocumentView = contentView;
			AddSubview(scrollView);

		}

		/// <summary>
		/// Scrollers appear only when the content overflows. Predominant-axis scrolling keeps each
		/// gesture to one direction.
		/// </summary>
		private NSScrollView NewScrollView(CGRect cGRect)
		{
			NSScrollView scroll = new NSScrollView(cGRect);
			scroll.SetFrameSize(cGRect.Size);
			scroll.AutoresizesSubviews = true;
			scroll.HasVerticalScroller = true;
			scroll.HasHorizontalScroller = true;
			scroll.AutomaticallyAdjustsContentInsets = true;
			scroll.UsesPredominantAxisScrolling = true;
			scroll.AutohidesScrollers = true;
			scroll.BorderType = NSBorderType.NoBorder;
			return scroll;
		}

		/// <summary>
		/// Generates the errors collection view.
		/// </summary>
		public void GenerateErrorsCollectionView(IList<LabelObjectError> labelObjectErrors)
		{
			float itemViewWidth = 220f;
			float itemViewHeight = 20f;
			float itemViewVerticalSpacing = 5f;
			// This uses the content height that is set after the rows are added. For a height of 125
			// the first row sits at y 100, then 75, 50 and so on.
			float currentVerticalPostion = (float)((labelObjectErrors.Count + 2) * 25) - itemViewHeight - itemViewVerticalSpacing;
			int totalItemViews = 0;

			// ClearContentView walks the current content view, so it has to run before
			// LocalInitialize replaces that view.
			ClearContentView();
			LocalInitialize();

			foreach (LabelObjectError errorItem in labelObjectErrors)
			{
				var errorItemView = new LabelObjectErrorCollectionItemView(new CGRect(0, currentVerticalPostion, itemViewWidth, itemViewHeight), errorItem);

				// Names longer than 15 characters are cut to their first 15, followed by two dots.
				var labelErrorOccurences = errorItem.LabelObjectName.Length > 15 ? errorItem.LabelObjectName.Substring(0, 15) + ".." : errorItem.LabelObjectName;

				var errorOccuranceString = new NSTextField(new CGRect(0, 0, itemViewWidth, itemViewHeight))
				{
					Editable = false,
					Bordered = false,
					DrawsBackground = false,
					Alignment = NSTextAlignment.Center,
					Font = NSFont.SystemFontOfSize(14),
					TextColor = NSColor.Black,
					StringValue = $"{labelErrorOccurences} : {errorItem.ErrorRowNumber} {ZoomBarLoc.Errors}"
				};

				errorItemView.AddSubview(errorOccuranceString);
				errorItemView.Clicked += ErrorItemView_Clicked; ;
				labelObjectErrorCollection.Add(errorItemView);
				contentView.AddSubview(errorItemView);

				totalItemViews++;
				// Each row steps down 25 points: 20 of height plus 5 of spacing.
				currentVerticalPostion = (currentVerticalPostion - itemViewHeight) - itemViewVerticalSpacing;
			}

			// adding two at a time to make the scrolling more user friendly 
			totalItemViews = totalItemViews + 2;
			// Content height is 25 points per row plus two spare rows. With 5 errors it is 175,
			// and the first row starts at 175 − 25 = 150.
			contentView.SetFrameSize(new CGSize(contentView.Frame.Width, (float)(totalItemViews * 25)));
		}

		void ErrorItemView_Clicked(object sender, EventArgs e)
		{
			// Only rows built in GenerateErrorsCollectionView subscribe this handler, so the
			// sender is always a row.
			var clickedItemView = sender as LabelObjectErrorCollectionItemView;
			this.LabelObjectErrorSelected = clickedItemView.LabelObjectError;
			DYMOPopOver.CloseWindow();

			if (this.LabelObjectErrorSelectedChanged != null)
			{
				LabelObjectErrorSelectedChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Disposes every row and the text fields inside it. Each row's click handler is removed
		/// first, so a disposed row no longer references this control. The casts rely on the
		/// content view holding only rows, and each row only text fields, which is what
		/// GenerateErrorsCollectionView adds.
		/// </summary>
		private void ClearContentView()
		{
			foreach (var subView in contentView.Subviews)
			{
				foreach (var subSubView in subView.Subviews)
				{
					var subItemView = (NSTextField)subSubView;
					subItemView.RemoveFromSuperview();
					subItemView.Dispose();
				}
				var labelErrorView = (LabelObjectErrorCollectionItemView)subView;
				labelErrorView.Clicked -= ErrorItemView_Clicked;
				labelErrorView.RemoveFromSuperview();
				labelErrorView.Dispose();
			}

		}
    }
}
