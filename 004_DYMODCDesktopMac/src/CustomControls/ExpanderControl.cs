/*
 * Collapsible section header: a 28-point strip with a separator line, a chevron button and
 * uppercase header text. A click on the strip or the chevron toggles IsExpanded, which shows or
 * hides the caller-supplied ContentView. It then raises the command-initiated and value-changed
 * events and sends the target-action. OnValueChangeScroll fires only when the content view's
 * visibility actually changed. Enabled hides or shows the whole control and its content, and
 * expands or collapses it to match.
 */
using System;
using System.Runtime.InteropServices;
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Styles;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("ExpanderControl")]
    public class ExpanderControl : MouseViewTrackingArea, ICommandInitiated
    {
        private NSButton arrowBtn;

        private NSTextField headerTF;
        private NSView separatorVW;

        private string _headerText = "Header something";
        public string HeaderText
        {
            get
            {
                return _headerText;
            }
            set
            {
                // Stored uppercased, so "Details" is kept and shown as "DETAILS"; the getter
                // returns the uppercased form.
                _headerText = value.ToUpper();
                headerTF.StringValue = _headerText;
            }
        }

        private bool _enabled = false;
        public override bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // Disabling hides both this header and ContentView and collapses the section.
                // Enabling shows both and expands it.
                base.Enabled = value;
                _enabled = value;
                this.Hidden = !_enabled;
                ContentView.Hidden = !_enabled;
                IsExpanded = _enabled;
            }
        }

        /// <summary>
        /// Nullable so that the first assignment always counts as a change. Setting false initially
        /// still runs ShowHideView, because null is not equal to false.
        /// </summary>
        private bool? _isExpanded = null;
        public bool IsExpanded
        {
            get
            {
                return _isExpanded ?? false;
            }
            set
            {
                if (_isExpanded == value)
                {
                    return;
                }
                _isExpanded = value;
                // The scroll event is raised only when ShowHideView reports that the content
                // visibility changed.
                if (ShowHideView())
                {
                    OnValueChangeScroll?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private bool _hideSeparator = false;
        public bool HideSeparator
        {
            get
            {
                return _hideSeparator;
            }

            set
            {
                _hideSeparator = value;
                if (separatorVW != null)
                {
                    separatorVW.Hidden = HideSeparator;
                }
            }
        }

        /// <summary>
        /// Not added as a subview here; the control only toggles its Hidden flag.
        /// </summary>
        public NSView ContentView { get; set; }

        public event EventHandler OnValueChangeScroll;

        public ExpanderControl(string Header) : base()
        {
            // LocalInitialize must run first because the HeaderText setter writes to headerTF,
            // which it creates.
            LocalInitialize();
            this.HeaderText = Header;
        }

        #region Constructors

        // Called when created from unmanaged code
        public ExpanderControl(NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }
        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public ExpanderControl(NSCoder coder) : base(coder)
        {
            LocalInitialize();
        }

        #endregion

        private void LocalInitialize()
        {
            NFloat paddingLeft = 2;
            NFloat paddingTop = 15;
            // Height is fixed at 28 points and the current width is kept, so the child frames
            // below are computed from that height.
            this.SetFrameSize(new CoreGraphics.CGSize(this.Frame.Width, 28));

            // Separator sits at y = 28 - 3 = 25 and is 15 points wider than the control.
            separatorVW = new NSView(new CoreGraphics.CGRect(new CoreGraphics.CGPoint(paddingLeft, this.Frame.Height - 3), new CoreGraphics.CGSize(this.Frame.Width + 15, 1)));
            separatorVW.WantsLayer = true;
            separatorVW.Layer.BorderColor = NSColor.FromDeviceCymk(0, 0, 0, .15f).CGColor;
            separatorVW.Layer.BorderWidth = 2;
            this.AddSubview(separatorVW);

            // Vertical position is 10% of the height, i.e. 2.8 points, with a 15x15 button.
            arrowBtn = new NSButton(new CoreGraphics.CGRect(new CoreGraphics.CGPoint(paddingLeft, Frame.Height * .1f), new CoreGraphics.CGSize(15, paddingTop)));
            arrowBtn.WantsLayer = true;
            arrowBtn.Layer.BackgroundColor = NSColor.Clear.CGColor;
            arrowBtn.Bordered = false;
            arrowBtn.Activated += (s, e) =>
            {
                ExpanderChecked();
            };
            // Sets the initial chevron-right image; ContentView is not assigned yet, so no
            // visibility change happens here.
            ShowHideView();
            this.AddSubview(arrowBtn);


            // Header starts at x=20, to the right of the 15-point arrow, and is 25 points narrower
            // than the control.
            headerTF = new NSTextField(new CoreGraphics.CGRect(new CoreGraphics.CGPoint(20, Frame.Height * .1f), new CoreGraphics.CGSize(this.Frame.Width - 25, paddingTop)));
            headerTF.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine2, UIColors.Transparent, UIColors.TextColor);
            this.AddSubview(headerTF);

        }

        private bool ShowHideView()
        {
            this.arrowBtn.Image = NSImage.ImageNamed(IsExpanded ? "chevron-down" : "chevron-right");
            // Hidden equal to IsExpanded means the view is out of sync. For example, expanded with
            // the view hidden: it is unhidden and true is returned. When already in sync, false is
            // returned and no scroll event follows.
            if (ContentView != null && ContentView.Hidden == IsExpanded)
            {
                ContentView.Hidden = !IsExpanded;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A click anywhere on the strip toggles the section; base MouseDown is not called.
        /// </summary>
        public override void MouseDown(NSEvent theEvent)
        {
            ExpanderChecked();
        }

        private void ExpanderChecked()
        {
            // Goes through the property so the chevron and content visibility update before the
            // events are raised.
            IsExpanded = !IsExpanded;
            RaiseEvents();
        }

        private void RaiseEvents()
        {
            RaiseCommandInitiated();
            this.RaiseValueChanged();

            // The action selector is sent only when one is set, through the shared application to
            // Target, with this control as the sender.
            if (Action != null)
            {
                NSApplication.SharedApplication.SendAction(Action, Target, this);
            }
        }

        public event EventHandler OnCommandInitiated;
        private void RaiseCommandInitiated()
        {
            if (OnCommandInitiated != null)
            {
                OnCommandInitiated(this, EventArgs.Empty);
            }
        }


        public event EventHandler OnValueChanged;
        private void RaiseValueChanged()
        {
            if (OnValueChanged != null)
            {
                OnValueChanged(this, EventArgs.Empty);
            }
        }


        private void ReleaseDesignerOutlets()
        {
        }
    }
}
