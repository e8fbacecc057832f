// Stand-in for the label engine's layout managers (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>
    /// Base of the layout managers: the objects (back to front) in their bounds. In XML:
    /// &lt;XxxLayoutManager&gt;&lt;RotationBehavior/&gt;&lt;LabelObjects&gt;…&lt;/LabelObjects&gt;&lt;/XxxLayoutManager&gt;.
    /// </summary>
    public abstract class LayoutManager : ILayoutManager
    {
        private readonly ObservableCollection<ILabelObject> _labelObjects = new ObservableCollection<ILabelObject>();

        public event EventHandler LabelObjectsChanged;

        protected LayoutManager()
        {
            _labelObjects.CollectionChanged += (s, e) => LabelObjectsChanged?.Invoke(this, EventArgs.Empty);
        }

        public abstract string XmlName { get; }

        public IList<ILabelObject> LabelObjects => _labelObjects;

        public DYMORect LayoutBounds { get; set; } = new DYMORect(0, 0, 1, 1);

        /// <summary>What happens to objects when the label turns.</summary>
        public string RotationBehavior { get; set; } = "ClearObjects";

        #region Objects

        public T AddLabelObject<T>() where T : ILabelObject
        {
            var labelObject = LabelObjectFactory.Create<T>();
            labelObject.Name = NewName(typeof(T).Name);
            var b = LayoutBounds;
            labelObject.Layout.Rect = new DYMORect(b.X + b.Width / 4, b.Y + b.Height / 4, b.Width / 2, b.Height / 2);
            AddLabelObject(labelObject);
            return labelObject;
        }

        public virtual void AddLabelObject(ILabelObject labelObject) => _labelObjects.Add(labelObject);

        /// <summary>The kind's name followed by the first number no object uses (ITextObject1, ITextObject2 …).</summary>
        private string NewName(string kind)
        {
            int n = 1;
            while (_labelObjects.Any(o => o.Name == kind + n))
                n++;
            return kind + n;
        }

        public void Remove(ILabelObject labelObject) => _labelObjects.Remove(labelObject);

        public void RemoveAll() => _labelObjects.Clear();

        public void BringToFront(ILabelObject labelObject) => MoveTo(labelObject, _labelObjects.Count - 1);
        public void SendToBack(ILabelObject labelObject) => MoveTo(labelObject, 0);
        public void BringForwards(ILabelObject labelObject) => MoveTo(labelObject, _labelObjects.IndexOf(labelObject) + 1);
        public void SendBackwards(ILabelObject labelObject) => MoveTo(labelObject, _labelObjects.IndexOf(labelObject) - 1);

        private void MoveTo(ILabelObject labelObject, int index)
        {
            int old = _labelObjects.IndexOf(labelObject);
            if (old < 0)
                return;
            _labelObjects.Move(old, Math.Clamp(index, 0, _labelObjects.Count - 1));
        }

        public DYMORect GetUsedRect()
        {
            if (_labelObjects.Count == 0)
                return new DYMORect(LayoutBounds.Location, new DYMOSize());
            return _labelObjects.Select(o => o.Layout.Rect).Aggregate((a, b) => a.Union(b));
        }

        public void EnsureLayoutForTextContainer()
        {
            foreach (var text in _labelObjects.OfType<ITextObject>())
                text.FormattedText.UpdateAutoFitFontSize(text.Layout.Size);
        }

        #endregion

        #region XML

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            LabelXml.Element(writer, "RotationBehavior", RotationBehavior);
            writer.WriteStartElement("LabelObjects");
            foreach (var o in _labelObjects)
                o.Serialize(writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public void Deserialize(XmlReader reader)
        {
            LabelXml.Children(reader, r =>
            {
                switch (r.Name)
                {
                    case "RotationBehavior": RotationBehavior = LabelXml.Text(r); return true;
                    case "LabelObjects":
                        LabelXml.Children(r, o =>
                        {
                            if (!LabelObjectFactory.IsLabelObjectElement(o.Name))
                                return false;
                            _labelObjects.Add(LabelObjectFactory.Create(o));
                            return true;
                        });
                        return true;
                    default:
                        return false;
                }
            });
        }

        #endregion
    }

    /// <summary>Objects placed freely on a die-cut label.</summary>
    public class DynamicLayoutManager : LayoutManager, IDynamicLayoutManager, ISupportsLayoutCorrection
    {
        public override string XmlName => "DynamicLayoutManager";

        public void AlignLabelObjectsHorizontal(IEnumerable<ILabelObject> objects, EHorizAlignment alignment) => AlignHorizontal(objects.ToList(), alignment, null);
        public void AlignLabelObjectsVertical(IEnumerable<ILabelObject> objects, EVertAlignment alignment) => AlignVertical(objects.ToList(), alignment, null);
        public void AlignToLabelHorizontal(IEnumerable<ILabelObject> objects, EHorizAlignment alignment) => AlignHorizontal(objects.ToList(), alignment, LayoutBounds);
        public void AlignToLabelVertical(IEnumerable<ILabelObject> objects, EVertAlignment alignment) => AlignVertical(objects.ToList(), alignment, LayoutBounds);

        /// <summary>Aligns the objects to the given area, or to the area they take together.</summary>
        private static void AlignHorizontal(List<ILabelObject> objects, EHorizAlignment alignment, DYMORect area)
        {
            if (objects.Count == 0)
                return;
            area ??= objects.Select(o => o.Layout.Rect).Aggregate((a, b) => a.Union(b));
            foreach (var o in objects)
            {
                var r = o.Layout.Rect;
                float x = alignment switch
                {
                    EHorizAlignment.Left => area.Left,
                    EHorizAlignment.Right => area.Right - r.Width,
                    _ => area.Left + (area.Width - r.Width) / 2,
                };
                o.Layout.Location = new DYMOPoint(x, r.Y);
            }
        }

        private static void AlignVertical(List<ILabelObject> objects, EVertAlignment alignment, DYMORect area)
        {
            if (objects.Count == 0)
                return;
            area ??= objects.Select(o => o.Layout.Rect).Aggregate((a, b) => a.Union(b));
            foreach (var o in objects)
            {
                var r = o.Layout.Rect;
                float y = alignment switch
                {
                    EVertAlignment.Top => area.Top,
                    EVertAlignment.Bottom => area.Bottom - r.Height,
                    _ => area.Top + (area.Height - r.Height) / 2,
                };
                o.Layout.Location = new DYMOPoint(r.X, y);
            }
        }

        public void CorrectLabelObjects()
        {
            var b = LayoutBounds;
            foreach (var o in LabelObjects)
            {
                var r = o.Layout.Rect;
                float x = Math.Clamp(r.X, b.Left, Math.Max(b.Left, b.Right - r.Width));
                float y = Math.Clamp(r.Y, b.Top, Math.Max(b.Top, b.Bottom - r.Height));
                if (x != r.X || y != r.Y)
                    o.Layout.Location = new DYMOPoint(x, y);
            }
        }
    }

    /// <summary>A dynamic layout on continuous paper: the label grows to hold its objects.</summary>
    public class GrowingDynamicLayoutManager : DynamicLayoutManager, IGrowingDynamicLayoutManager
    {
        public override string XmlName => "GrowingDynamicLayoutManager";

        public void GrowLayoutToContain(DYMORect rect) => LayoutBounds = LayoutBounds.Union(rect);
    }

    /// <summary>Objects one after another along continuous tape; the label is as long as they need.</summary>
    public class ContinuousLayoutManager : LayoutManager, IContinuousLayoutManager
    {
        public override string XmlName => "ContinuousLayoutManager";

        /// <summary>New objects go after the last one, as high as the tape.</summary>
        public override void AddLabelObject(ILabelObject labelObject)
        {
            var b = LayoutBounds;
            float x = LabelObjects.Count == 0 ? b.Left : GetUsedRect().Right;
            labelObject.Layout.Rect = new DYMORect(x, b.Top, labelObject.Layout.Size.Width, b.Height);
            base.AddLabelObject(labelObject);
        }
    }

    /// <summary>Makes layout managers.</summary>
    public static class LayoutManagerFactory
    {
        /// <summary>An empty layout manager of the same kind and bounds.</summary>
        public static ILayoutManager Create(ILayoutManager like)
        {
            LayoutManager made = like switch
            {
                GrowingDynamicLayoutManager => new GrowingDynamicLayoutManager(),
                IContinuousLayoutManager => new ContinuousLayoutManager(),
                _ => new DynamicLayoutManager(),
            };
            made.LayoutBounds = like.LayoutBounds;
            return made;
        }

        /// <summary>The layout manager an XML element names, or null.</summary>
        public static LayoutManager Create(string xmlName) => xmlName switch
        {
            "DynamicLayoutManager" => new DynamicLayoutManager(),
            "GrowingDynamicLayoutManager" => new GrowingDynamicLayoutManager(),
            "ContinuousLayoutManager" => new ContinuousLayoutManager(),
            _ => null,
        };
    }
}
