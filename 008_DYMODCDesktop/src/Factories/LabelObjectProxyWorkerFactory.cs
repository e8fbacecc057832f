/*
 * Chooses how a change on a label object is copied to its shadow objects. Text objects get a
 * worker that understands formatted-text changes, and every other object gets the reflection-based
 * worker. The text worker hands any property other than FormattedText to that reflection worker.
 * Otherwise it replays font, alignment, orientation and text changes onto each shadow.
 */
using System;
using System.Linq;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.CrossPlatform.Common;
using System.Collections.Generic;

namespace DYMO.DCDesktop.Factories
{
    public class LabelObjectProxyWorkerFactory
    {
        public static IProxyWorker<T> Create<T>(T source) where T : ILabelObject
        {
            // The reflection worker is built first and replaced when the source is a text object.
            IProxyWorker<T> result = new ReflectionWorker<T>(source);
            if (source is ITextObject)
            {
                result = new TextObjectWorker<T>(source);
            }
            return result;
        }
    }
    public class TextObjectWorker<T> : IProxyWorker<T>
	{
        public TextObjectWorker(T source)
        {
            Source = source;
        }

        public T Source { get; set; }

        public void DoWork(LabelObjectContentChangedEventArgs e, List<T> shadowObjects)
		{
            // Only FormattedText needs special handling; any other property name goes through
            // reflection, which copies the source's current value.
            if (e.PropertyName != "FormattedText")
            {
                new ReflectionWorker<T>(Source).DoWork(e, shadowObjects);
                return;
            }
            // A font change takes priority: the font of the source's first span is pushed to every
            // text shadow and the method returns, so other span changes in the same event are not
            // replayed.
            var tsFontChange = e.ListOfInnerEventArgs.OfType<TextSpanChangedEventArgs>().FirstOrDefault(a => a.IsFontChanged);
            if (tsFontChange != null)
			{
				var source = Source as ITextObject;
				FontInfo fontInformation = source.FormattedText.AllTextSpans.First().FontInformation;
				for (var i = 0; i < shadowObjects.Count; i++)
				{
                    if (shadowObjects[i] is not ITextObject to) continue;
					// For the background change kind the fit mode is copied as well, before the
					// font update runs.
					if (tsFontChange.Change == ETextSpanChange.ETextSpanChangeChangeBG)
					{
						to.FormattedText.FitMode = source.FormattedText.FitMode;
					}
                    to.FormattedText.UpdateAllFontsProperty(fontInformation, tsFontChange.Change);
                }
				return;
			}
			// From here the values come from the event's LabelObject, not from Source; if the
			// inner args are not formatted-text args, nothing is copied.
			var txtObj = e.InnerEventArgs as DYMOFormattedTextChangedEventArgs;
			if (txtObj == null)
			{
				return;
			}
			foreach (TextSpanChangedEventArgs ce in txtObj.ListOfInnerEventArgs)
			{
				DYMOFormattedText formattedText = (e.LabelObject as ITextObject).FormattedText;
				for (int j = 0; j < shadowObjects.Count; j++)
				{

                    var to = shadowObjects[j] as ITextObject;
                    var formattedText2 = to.FormattedText;
                    // Line spacing changes are ignored, and any change kind not listed throws,
                    // which stops propagation to the remaining shadows and spans.
                    switch (ce.Change)
					{
						case ETextSpanChange.ETextSpanChangeChangeLineSpacing: // 1024:
							break;
						case ETextSpanChange.ETextSpanChangeChangeHAlignment: // 128:
							formattedText2.HorizontalAlignment = formattedText.HorizontalAlignment;
							break;
						case ETextSpanChange.ETextSpanChangeChangeVertical: // 512:
							formattedText2.IsVertical = formattedText.IsVertical;
							break;
						case ETextSpanChange.ETextSpanChangeChangeVAlignment: // 256:
							formattedText2.VerticalAlignment = formattedText.VerticalAlignment;
							break;
						case ETextSpanChange.ETextSpanChangeChangeText: // 1:
							to.FormattedText = formattedText;
							break;
						default:
                            throw new NotSupportedException($"Proxy property changing of Formatted Text {ce.Change} not supported");
                    }
				}
			}
		}
	}
}
