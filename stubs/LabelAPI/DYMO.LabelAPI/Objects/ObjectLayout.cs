// Stand-in for the label engine's object layout (see stubs/README.md).
using System;

namespace DYMO.LabelAPI
{
    public class ObjectLayoutChangedEventArgs : EventArgs
    {
        public DYMORect OldRect { get; }
        public DYMORect NewRect { get; }

        public ObjectLayoutChangedEventArgs(DYMORect oldRect, DYMORect newRect)
        {
            OldRect = oldRect;
            NewRect = newRect;
        }
    }

    /// <summary>Where an object sits on its label, in inches.</summary>
    public class ObjectLayout
    {
        private DYMOPoint _location = new DYMOPoint();
        private DYMOSize _size = new DYMOSize(1, 0.5f);

        public event EventHandler<ObjectLayoutChangedEventArgs> OnLocationChanged;
        public event EventHandler<ObjectLayoutChangedEventArgs> OnSizeChanged;

        public DYMOPoint Location
        {
            get => _location;
            set
            {
                if (Equals(_location, value))
                    return;
                var old = Rect;
                _location = value;
                OnLocationChanged?.Invoke(this, new ObjectLayoutChangedEventArgs(old, Rect));
            }
        }

        public DYMOSize Size
        {
            get => _size;
            set
            {
                if (Equals(_size, value))
                    return;
                var old = Rect;
                _size = value;
                OnSizeChanged?.Invoke(this, new ObjectLayoutChangedEventArgs(old, Rect));
            }
        }

        public DYMORect Rect
        {
            get => new DYMORect(new DYMOPoint(_location.X, _location.Y), new DYMOSize(_size.Width, _size.Height));
            set
            {
                Location = value.Location;
                Size = value.Size;
            }
        }
    }
}
