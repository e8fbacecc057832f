/*
 * Fixed-height, 28-point collapsible header: a 15% black line, a chevron button and a text label.
 * Clicking anywhere on the header or on the chevron flips IsExpanded. That swaps the chevron image
 * and hides or shows ContentView, then raises OnCommandInitiated, OnValueChanged and the
 * target/action. HeaderText writes straight through to the label.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Styles;
using Foundation;
using System;
using System.Runtime.InteropServices;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("ClipartCategoryHeader")]
    public class ClipartCategoryHeader : MouseViewTrackingArea, ICommandInitiated
    {
        private NSButton arrowBtn;
        private NSTextField headerTF;
        private string _headerText = "Header something";
        private bool _isExpanded;


        public string HeaderText
        {
            get
            {
                return _headerText;
            }
            set
            {
                _headerText = value;
                // headerTF must already exist, which is why the string constructor runs
                // LocalInitialize before setting HeaderText.
                headerTF.StringValue = value;
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            // Every assignment refreshes the chevron and ContentView, even when the value does not
            // change. A ContentView assigned later keeps its visibility until IsExpanded is next
            // set.
            set
            {
                _isExpanded = value;
                ShowHideView();
            }
        }

        public NSView ContentView { get; set; }
        public NSCollectionView CollectionView { get; set; }

        public ClipartCategoryHeader(string Header)
        {
            LocalInitialize();
            HeaderText = Header;
        }


        public ClipartCategoryHeader(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

        [Export("initWithCoder:")]
        public ClipartCategoryHeader(NSCoder coder) : base(coder)
        {
            LocalInitialize();
        }

        /// <summary>
        /// Builds all subviews from the frame after forcing its height to 28. arrowBtn has to be
        /// created before ShowHideView and HeaderText use it.
        /// </summary>
        private void LocalInitialize()
        {
            NFloat leftSide = 2;
            NFloat arrowSize = 15;
            SetFrameSize(new CGSize(Frame.Width, 28));

            //The underline is actually its own separate NSView displayed at the top of this whole customControl
            NSView UnderLine = new NSView(new CGRect(new CGPoint(leftSide, Frame.Height - 3), new CGSize(Frame.Width + arrowSize, 1)));
            UnderLine.WantsLayer = true;
            UnderLine.Layer.BorderColor = NSColor.FromDeviceCymk(0, 0, 0, 0.15f).CGColor;
            UnderLine.Layer.BorderWidth = 2f;

            this.AddSubview(UnderLine);

            // The chevron is pinned to the right edge. With a 200-wide frame it sits at x = 200 -
            // 15 - 2 = 183 and y = 2.8.
            arrowBtn = new NSButton(new CGRect(new CGPoint(Frame.Width - arrowSize - leftSide, Frame.Height * .1f), new CGSize(arrowSize, arrowSize)));
            arrowBtn.WantsLayer = true;
            arrowBtn.Layer.BackgroundColor = NSColor.Clear.CGColor;
            arrowBtn.Bordered = false;
            arrowBtn.Activated += (object s, EventArgs e) =>
            {
                ExpanderChecked();
            };
            // Sets the starting collapsed chevron, because _isExpanded defaults to false.
            ShowHideView();
            AddSubview(arrowBtn);

            headerTF = new NSTextField(new CGRect(new CGPoint(leftSide, Frame.Height * 0.1f), new CGSize(Frame.Width - 25, arrowSize)));
            headerTF.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.Transparent, UIColors.TextColor);
            AddSubview(headerTF);
        }


        private void ShowHideView()
        {
            arrowBtn.Image = NSImage.ImageNamed(IsExpanded ? "chevron-down" : "chevron-right");

            if (ContentView != null)
                ContentView.Hidden = !IsExpanded;
        }

        public override void MouseDown(NSEvent theEvent)
        {
            ExpanderChecked();
        }

        /// <summary>
        /// Shared by the chevron button and the header's own MouseDown, so both toggle the same way
        /// and raise the same events.
        /// </summary>
        private void ExpanderChecked()
        {
            IsExpanded = !IsExpanded;
            RaiseEvents();
        }

        private void RaiseEvents()
        {
            RaiseCommandInitiated();
            RaiseValueChanged();

            // Also forwards the toggle through the standard target/action mechanism when an Action
            // selector is set.
            if (Action != null)
            {
                NSApplication.SharedApplication.SendAction(Action, Target, this);
            }
        }

        #region ICommandInitiated

        public event EventHandler OnCommandInitiated;

        private void RaiseCommandInitiated()
        {
            if (OnCommandInitiated != null)
                OnCommandInitiated(this, EventArgs.Empty);
        }

        #endregion

        #region IValueChanged

        public event EventHandler OnValueChanged;

        private void RaiseValueChanged()
        {
            if (OnValueChanged != null)
                OnValueChanged(this, EventArgs.Empty);
        }

        #endregion
    }
}
