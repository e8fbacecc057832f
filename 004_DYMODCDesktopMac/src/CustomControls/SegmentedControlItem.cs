/*
 * Holds one segment's value, icon names, label and flags, and links to the SegmentItemView that
 * draws it, so that selection changes repaint at once.
 */
using DYMO.DCDesktop.Mac.DYMOEvents;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public class SegmentedControlItem<T> where T: struct
    {
        public string Name { get; set; }

        private bool _isSelected;

        public string ImageName { get; set; }
       
        public string ImageReversed { get; set; }
       
        public bool ShowLabel { get; set; }
       
        public bool Disabled { get; set; }
       
        public string LabelText { get; set; }

        public T Value { get; set; }

        internal SegmentItemView<T> ContentView { get; set; }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    // Only a real change reaches the view; during construction ContentView is
                    // unset, so no view is touched.
                    if (ContentView != null)
                        ContentView.UpdateSelectedView();
                }
            }
        }

        public SegmentedControlItem(string name, bool selected, string imageName, string imageNameReversed, T value)
        {
            Name = name;
            IsSelected = selected;
            ImageName = imageName;
            // A null or empty selected icon falls back to the normal icon.
            ImageReversed = string.IsNullOrEmpty(imageNameReversed) ? imageName : imageNameReversed;
            Value = value;
        }

        public SegmentedControlItem(string name, bool selected, string imageName, string imageNameReversed, T value, bool showLabel, string labelText)
        {
            Name = name;
            IsSelected = selected;
            ImageName = imageName;
            // Stored as given, without the fallback that the shorter constructor applies.
            ImageReversed = imageNameReversed;
            Value = value;
            // The label text appears next to the icon only when showLabel is true.
            ShowLabel = showLabel;
            LabelText = labelText;
        }
    }
}
