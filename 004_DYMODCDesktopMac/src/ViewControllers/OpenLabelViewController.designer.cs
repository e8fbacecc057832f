using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers;

[Register("OpenLabelViewController")]
partial class OpenLabelViewController
{
    [Outlet]
    AppKit.NSBox _anyLabelTypeBox { get; set; }

    [Outlet]
    AppKit.NSTextField _anyLabelTypeTextField { get; set; }

    [Outlet]
    DYMO.DCDesktop.Mac.CustomControls.DYMOListButton _browseButton { get; set; }

    [Outlet]
    DYMO.DCDesktop.Mac.CustomControls.DYMOButton _cancelButton { get; set; }

    [Outlet]
    AppKit.NSTextField _emptyListTextField { get; set; }

    [Outlet]
    DYMO.DCDesktop.Mac.CustomControls.DYMOListButton _favoritesButton { get; set; }

    [Outlet]
    AppKit.NSBox _footerBox { get; set; }

    [Outlet]
    AppKit.NSBox _headerBox { get; set; }

    [Outlet]
    AppKit.NSCollectionView _labelCollectionView { get; set; }

    [Outlet]
    AppKit.NSScrollView _labelScrollView { get; set; }

    [Outlet]
    AppKit.NSTextField _labelTypeTextField { get; set; }

    [Outlet]
    DYMO.DCDesktop.Mac.CustomControls.DYMOButton _openButton { get; set; }

    [Outlet]
    AppKit.NSBox _printerSelectionBox { get; set; }

    [Outlet]
    DYMO.DCDesktop.Mac.Views.PrinterSelectionButton _printerSelectionButton { get; set; }

    [Outlet]
    AppKit.NSButton _printerStatusButton { get; set; }

    [Outlet]
    AppKit.NSTextField _printerTextField { get; set; }

    [Outlet]
    DYMO.DCDesktop.Mac.CustomControls.DYMOListButton _recentsButton { get; set; }

    partial void DoneButtonClicked(AppKit.NSButton sender);

    partial void ListButtonClicked(NSObject sender);

    void ReleaseDesignerOutlets()
    {
        if (_anyLabelTypeBox != null)
        {
            _anyLabelTypeBox.Dispose();
            _anyLabelTypeBox = null;
        }

        if (_anyLabelTypeTextField != null)
        {
            _anyLabelTypeTextField.Dispose();
            _anyLabelTypeTextField = null;
        }

        if (_browseButton != null)
        {
            _browseButton.Dispose();
            _browseButton = null;
        }

        if (_cancelButton != null)
        {
            _cancelButton.Dispose();
            _cancelButton = null;
        }

        if (_emptyListTextField != null)
        {
            _emptyListTextField.Dispose();
            _emptyListTextField = null;
        }

        if (_favoritesButton != null)
        {
            _favoritesButton.Dispose();
            _favoritesButton = null;
        }

        if (_footerBox != null)
        {
            _footerBox.Dispose();
            _footerBox = null;
        }

        if (_headerBox != null)
        {
            _headerBox.Dispose();
            _headerBox = null;
        }

        if (_labelCollectionView != null)
        {
            _labelCollectionView.Dispose();
            _labelCollectionView = null;
        }

        if (_labelScrollView != null)
        {
            _labelScrollView.Dispose();
            _labelScrollView = null;
        }

        if (_labelTypeTextField != null)
        {
            _labelTypeTextField.Dispose();
            _labelTypeTextField = null;
        }

        if (_openButton != null)
        {
            _openButton.Dispose();
            _openButton = null;
        }

        if (_printerSelectionBox != null)
        {
            _printerSelectionBox.Dispose();
            _printerSelectionBox = null;
        }

        if (_printerSelectionButton != null)
        {
            _printerSelectionButton.Dispose();
            _printerSelectionButton = null;
        }

        if (_printerStatusButton != null)
        {
            _printerStatusButton.Dispose();
            _printerStatusButton = null;
        }

        if (_printerTextField != null)
        {
            _printerTextField.Dispose();
            _printerTextField = null;
        }

        if (_recentsButton != null)
        {
            _recentsButton.Dispose();
            _recentsButton = null;
        }
    }
}
