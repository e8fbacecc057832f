/*
 * Shows a help bubble loaded from a nib in one of two modes: one step in a sequence of help tips,
 * or a one-off notice that closes itself. Callers set it up with SetInfo or
 * SetUSPSServiceNoticeInfo. These fill the texts, record the arrow placement that DrawRect reads,
 * and keep the tip token and position that the button actions use later. Next and Previous only
 * move the help service's current tip token. Closing publishes a closed event, records the
 * don't-show choice with the help service and disposes the notice timer. A click-away event and
 * the notice timer both lead into that same close path.
 */
using System;
using System.Timers;

using CoreGraphics;

using DYMO.Application.AllPlatforms.Enums;
using DYMO.Application.AllPlatforms.Resources.Localization;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.Application.Mac.Styles;
using Foundation;
using AppKit;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("HelpBubbleView")]
    public class HelpBubbleView : NSView
    {
        /// <summary>
        /// Name shared by the notice's hint token and its placeholder tip token. onClose compares
        /// the current tip token against it to choose which help-service call records the
        /// don't-show choice.
        /// </summary>
        private const string USPSNoticeHintName = "USPSNoticeHint";

        private IDYMOEventService _eventService;
        private EBubblePlacement _bubblePlacement;
        private HelpTipToken _helpTipToken;
        private int _totalTipCount;
        private int _currentTipIndex;
        private IHelpService _helpService;
        /// <summary>
        /// Created once in Initialize and handed to DontShowHint when the notice is closed with the
        /// checkbox ticked.
        /// </summary>
        private HintToken _uspsNoticeHintToken;

        private Timer _uspsNoticeTimer;
        /// <summary>
        /// Set by SetUSPSServiceNoticeInfo and cleared by SetInfo. onDontShowAgain checks it so the
        /// navigation buttons hidden in notice mode stay hidden.
        /// </summary>
        private bool _thisIsUSPSNoticeView;

        public HelpBubbleView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public HelpBubbleView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        [Export("initWithFrame:")]
        public HelpBubbleView(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        /// <summary>
        /// Every constructor runs this. Loading the nib with this view as owner fills the outlet
        /// properties, so _mainView and the styled _borderView are only usable after the load. The
        /// click-away subscription ties every bubble to onClose.
        /// </summary>
        private void Initialize()
        {
            NSArray outArray;
            NSBundle.MainBundle.LoadNibNamed("HelpBubbleView", this, out outArray);
            AddSubview(_mainView);
            SetStyles();

            _helpService = ServiceLocator.Instance.CreateServiceFromInterface<IHelpService>().Value;

            _uspsNoticeHintToken = new HintToken()
            {
                Name = USPSNoticeHintName
            };

            _eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
            _eventService.GetEvent<MacHelpBubbleClickAwayEvent>().Subscribe(OnHelpBubbleClickAway);
        }

        private void SetStyles()
        {
            _borderView.WantsLayer = true;
            _borderView.Layer.CornerRadius = 5;
            _borderView.Layer.BackgroundColor = UIColors.UIMain.CGColor;
        }

        public void SetInfo(MacHelpBubbleInfo info)
        {
            _thisIsUSPSNoticeView = false;
            // The localized title and body are looked up by the tip token's name plus a Header or
            // Content suffix.
            _titleTextField.StringValue = HelpBubblesLoc.ResourceManager.GetString(info.Bundle.HelpTipToken.Name + "Header");
            _messageTextField.StringValue = HelpBubblesLoc.ResourceManager.GetString(info.Bundle.HelpTipToken.Name + "Content");
            _dontShowCheckBox.Title = HelpBubblesLoc.DontShow;

            // The first tip has no previous button. On the last tip the next button shows a check
            // image, and onNext closes the bubble instead of advancing.
            _previousButton.Hidden = info.Bundle.TipIndex == 0;
            if (info.Bundle.TipIndex == info.Bundle.TipCount - 1)
            {
                _nextButton.Image = NSImage.ImageNamed("check-20");
            }

            _bubblePlacement = info.BubblePlacement;
            _helpTipToken = info.Bundle.HelpTipToken;
            _totalTipCount = info.Bundle.TipCount;
            _currentTipIndex = info.Bundle.TipIndex;
            // Runs after the count and index fields are stored, because ConfigureDots reads them.
            ConfigureDots();
        }

        public void SetUSPSServiceNoticeInfo(MacHelpBubbleInfo info)
        {
            _thisIsUSPSNoticeView = true;

            _titleTextField.StringValue = string.Empty;
            _messageTextField.StringValue = HelpBubblesLoc.USPSServiceNotice;
            _dontShowCheckBox.Title = HelpBubblesLoc.DontShow;

            _previousButton.Hidden = true;
            _nextButton.Hidden = true;

            _bubblePlacement = info.BubblePlacement;
            // A placeholder token carrying the notice name, so onClose recognises notice mode by
            // the name alone.
            _helpTipToken = new HelpTipToken()
                {
                    Name = USPSNoticeHintName
                };
            _totalTipCount = 0;
            _currentTipIndex = 0;

            // The notice closes itself after ten seconds unless the user closes it first.
            StartUSPSNoticeTimer();
        }

        /// <summary>
        /// Draws the bubble's pointer as a triangle filled with the main colour, 20 points wide and
        /// 11 deep, at the edge named by _bubblePlacement. The view's origin is bottom-left, so Top
        /// points at Frame.Height and Bottom points at 0. For example, a 300-wide frame with Bottom
        /// placement fills (140,11), (160,11), (150,0). Left uses fixed x positions 30 to 50 along
        /// the top edge.
        /// </summary>
        public override void DrawRect(CGRect dirtyRect)
        {
            base.DrawRect(dirtyRect);

            using (var context = NSGraphicsContext.CurrentContext.CGContext)
            {
                context.SetFillColor(UIColors.UIMain.CGColor);

                switch (_bubblePlacement)
                {
                    case EBubblePlacement.Top:
                        context.MoveTo(Frame.Width / 2 - 10, Frame.Height - 11);
                        context.AddLineToPoint(Frame.Width / 2, Frame.Height);
                        context.AddLineToPoint(Frame.Width / 2 + 10, Frame.Height - 11);
                        break;

                    case EBubblePlacement.Bottom:
                        context.MoveTo(Frame.Width / 2 - 10, 11);
                        context.AddLineToPoint(Frame.Width / 2 + 10, 11);
                        context.AddLineToPoint(Frame.Width / 2, 0);
                        break;

                    case EBubblePlacement.Left:
                        context.MoveTo(30, Frame.Height - 11);
                        context.AddLineToPoint(50, Frame.Height - 11);
                        context.AddLineToPoint(40, Frame.Height);
                        break;

                    case EBubblePlacement.Right:
                        context.MoveTo(11, Frame.Height / 2 - 10);
                        context.AddLineToPoint(11, Frame.Height / 2 + 10);
                        context.AddLineToPoint(0, Frame.Height / 2);
                        break;
                }

                context.ClosePath();
                context.FillPath();         
            }
        }

        /// <summary>
        /// Rebuilds the page indicator. It removes the old dots, then adds one 8×8 round box per
        /// tip, coloured with the highlight colour at _currentTipIndex and with the border colour
        /// elsewhere. With 4 tips and index 1, the second of four dots is highlighted.
        /// </summary>
        private void ConfigureDots()
        {
            // Remove all subviews
            foreach (var sub in _dotStackView.Subviews)
            {
                sub.RemoveFromSuperview();
            }

            for (var index = 0; index < _totalTipCount; index++)
            {
                var box = new NSBox(new CGRect(0, 0, 8, 8))
                {
                    TitlePosition = NSTitlePosition.NoTitle,
                    CornerRadius = 4
                };
                box.BoxType = NSBoxType.NSBoxCustom;
                box.BorderType = NSBorderType.LineBorder;
                box.BorderColor = index == _currentTipIndex ? UIColors.DYMOColor : UIColors.BorderBrush;
                box.FillColor = index == _currentTipIndex ? UIColors.DYMOColor : UIColors.BorderBrush;

                _dotStackView.AddArrangedSubview(box);
            }
        }

        /// <summary>
        /// A click outside the bubble closes it the same way as the close button, including saving
        /// the checkbox choice.
        /// </summary>
        private void OnHelpBubbleClickAway(object obj)
        {
            onClose(null);
        }

        private void StartUSPSNoticeTimer()
        {
            // System.Timers raises Elapsed on a thread-pool thread and repeats by default. onClose
            // disposes the timer, which stops later ticks.
            _uspsNoticeTimer = new Timer(TimeSpan.FromSeconds(10));
            _uspsNoticeTimer.Enabled = true;
            _uspsNoticeTimer.Elapsed += EventTimer_Elapsed;
        }

        void EventTimer_Elapsed(object source, ElapsedEventArgs e)
        {
            // AppKit views and the close logic have to run on the main thread.
            BeginInvokeOnMainThread(()=>
            {
                onClose(null);
            });
        }

        /// <summary>
        /// Works when no timer was started, as in tip mode. Clearing the field lets a later close
        /// run this again with no effect.
        /// </summary>
        private void DisposeTimer()
        {
            _uspsNoticeTimer?.Stop();
            _uspsNoticeTimer?.Dispose();
            _uspsNoticeTimer = null;
        }

        [Outlet]
        private NSView _borderView { get; set; }

        [Outlet]
        private NSButton _dontShowCheckBox { get; set; }

        [Outlet]
        private NSStackView _dotStackView { get; set; }

        [Outlet]
        private NSView _mainView { get; set; }

        [Outlet]
        private NSTextField _messageTextField { get; set; }

        [Outlet]
        private NSButton _nextButton { get; set; }

        [Outlet]
        private NSButton _previousButton { get; set; }

        [Outlet]
        private NSTextField _titleTextField { get; set; }

        /// <summary>
        /// Publishes the closed event first. If the checkbox is ticked, it then stores the
        /// don't-show choice: the notice hint token in notice mode, otherwise the current tip
        /// token. The notice timer is disposed last.
        /// </summary>
        [Action("onClose:")]
        private void onClose(NSObject sender)
        {
            _eventService.GetEvent<MacHelpBubbleClosedEvent>().Publish(this);

            if (_dontShowCheckBox.State == NSCellStateValue.On)
            {
                if (_helpTipToken.Name == USPSNoticeHintName)
                {
                    _helpService.DontShowHint(_uspsNoticeHintToken);
                }
                else 
                {
                    _helpService.DoNotShowAgain(_helpTipToken);
                }
            }

            DisposeTimer();
        }

        /// <summary>
        /// Ticking the checkbox hides both navigation buttons, so the bubble can only be closed;
        /// unticking shows them again. In notice mode nothing changes.
        /// </summary>
        [Action("onDontShowAgain:")]
        private void onDontShowAgain(NSObject sender)
        {
            if (_thisIsUSPSNoticeView)
            {
                return;
            }
            
            _previousButton.Hidden = _dontShowCheckBox.State == NSCellStateValue.On;
            _nextButton.Hidden = _dontShowCheckBox.State == NSCellStateValue.On;
        }

        [Action("onNext:")]
        private void onNext(NSObject sender)
        {
            if (_currentTipIndex == _totalTipCount - 1)
            {
                onClose(null);
                return;
            }

            // Only the help service's current token moves. This view's texts, dots and index
            // change only through a later SetInfo call.
            _helpService.CurrentHelpTipToken = _helpService.NextHelpTipToken;
        }

        [Action("onPrevious:")]
        private void onPrevious(NSObject sender)
        {
            _helpService.CurrentHelpTipToken = _helpService.PreviousHelpTipToken;
        }
        /// <summary>
        /// Disposes each nib outlet and clears its property, skipping any that are already null.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_borderView != null) {
            _borderView.Dispose ();
            _borderView = null;
            }

            if (_dontShowCheckBox != null) {
            _dontShowCheckBox.Dispose ();
            _dontShowCheckBox = null;
            }

            if (_dotStackView != null) {
            _dotStackView.Dispose ();
            _dotStackView = null;
            }

            if (_mainView != null) {
            _mainView.Dispose ();
            _mainView = null;
            }

            if (_messageTextField != null) {
            _messageTextField.Dispose ();
            _messageTextField = null;
            }

            if (_nextButton != null) {
            _nextButton.Dispose ();
            _nextButton = null;
            }

            if (_previousButton != null) {
            _previousButton.Dispose ();
            _previousButton = null;
            }

            if (_titleTextField != null) {
            _titleTextField.Dispose ();
            _titleTextField = null;
            }
        }
    }
}
