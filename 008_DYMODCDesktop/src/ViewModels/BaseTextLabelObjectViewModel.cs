/*
 * Keeps a font-size picker and a cloned font description in step with a text label object. The
 * font info of the first text span is cloned into FontInfo, and edits to that clone are pushed to
 * all fonts of the formatted text. SelectedFontSize maps the picker's strings to the object's fit
 * mode and font size. UpdateFontSize maps the other way, snapping the current size to the nearest
 * preset. Digits may be native or ASCII, so parsing tries the native set first.
 */
using DYMO.CrossPlatform.Services;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DYMO.CrossPlatform.Common.Misc;
using DYMO.CrossPlatform.Common;

namespace DYMO.DCDesktop.ViewModels
{
	///this is the base class for all Label objects that contain text: text, DateTime, Time etc.
	public class BaseTextLabelObjectViewModel<T> : BaseLabelObjectViewModel<T>
	where T : ITextObject
	{

		/// <summary>
		/// Holds a clone, not the span's own font info, so edits reach the text only through
		/// ClonedFontInfoChanged.
		/// </summary>
		private FontInfo _fontInfo = null;
		public FontInfo FontInfo
		{
			get => _fontInfo;

			protected set
			{
				// The handler moves from the old instance to the new one, so only the current
				// clone drives ChangeAllFonts.
				if (_fontInfo == null || !_fontInfo.Equals(value))
				{
					if (_fontInfo != null)
					{
						_fontInfo.FontInfoChanged -= ClonedFontInfoChanged;
					}

					_fontInfo = value;

					if (value != null)
					{
						_fontInfo.FontInfoChanged += ClonedFontInfoChanged;
					}

					OnPropertyChanged(nameof(FontInfo));
				}
				// Runs even when the value is equal, so the picker re-syncs on every assignment.
				UpdateFontSize();
			}
		}

		private string FontSizeFormat => EditPropertiesLoc.ResourceManager.GetString("Points");

		/// <summary>
		/// Preset point sizes, kept in ascending order; ClosestSize depends on that order to break
		/// ties toward the smaller size.
		/// </summary>
		private EnumerableCollection<int> _fontSizesInt = new EnumerableCollection<int>
		{
			4,
			5,
			6,
			8,
			10,
			12,
			16,
			20,
			24,
			28,
			36,
			48,
			72,
			108,
			144,
			288
		};
		private EnumerableCollection<string> _fontSizes = null;
		public EnumerableCollection<string> FontSizes
		{
			get
			{
				// Built lazily on first read: the localized Auto entry comes first, then one
				// formatted entry per preset, in the same order.
				if (_fontSizes == null)
				{
					_fontSizes = new EnumerableCollection<string>();

					_fontSizes.Add(EditPropertiesLoc.Auto);

					foreach (var size in _fontSizesInt)
					{
						_fontSizes.Add(string.Format(FontSizeFormat, size));
					}
				}
				return _fontSizes;
			}
		}

		/// <summary>
		/// Picks the preset with the smallest absolute distance from the value. Because the
		/// comparison is strict, ties go to the earlier, smaller entry. For example, 7 gives 6
		/// rather than 8, and 14 gives 12 rather than 16.
		/// </summary>
		private int ClosestSize(float value)
		{
			int closest = -999;
			float smallestDiff = int.MaxValue;

			foreach (int number in _fontSizesInt)
			{
				var diff = System.Math.Abs(number - value);

				if (diff < smallestDiff)
				{
					closest = number;
					smallestDiff = diff;
				}
			}
			return closest;
		}

		private bool _ignoreFontSize = false;
		private string _selectedFontSize;
		public string SelectedFontSize
		{
			get => _selectedFontSize;
			set
			{
				// Nested assignments made while this setter runs are dropped, so notifications
				// raised by the writes below cannot re-enter it.
				if (_ignoreFontSize)
					return;

				_ignoreFontSize = true;

				_selectedFontSize = value;

				// Selecting Auto only switches the fit mode and leaves the font size untouched.
				// Any other entry turns fitting off and applies the parsed size.
				if (_selectedFontSize == EditPropertiesLoc.Auto)
				{
					LabelObject.FitMode = ETextFitMode.Auto;
				}
				else
				{
					LabelObject.FitMode = ETextFitMode.None;
					if (FontInfo != null)
						FontInfo.FontSize = ExtractFontSize(_selectedFontSize);
				}

				OnPropertyChanged(nameof(SelectedFontSize));
				PropertyChangedCaller(FontInfo, nameof(FontInfo.FontSize));
				PropertyChangedCaller(LabelObject, nameof(LabelObject.FitMode));
				_ignoreFontSize = false;
			}
		}

		private char[] _listOfInts = null;
		private char[] _listOfIntsNative = null;

		private char[] ListOfInts
		{
			get
			{
				InitIntLists();
				return _listOfInts;
			}
		}

		private char[] ListOfIntsNative
		{
			get
			{
				InitIntLists();
				return _listOfIntsNative;
			}
		}

		/// <summary>
		/// Fills both digit tables once, on first use. Each table has ten entries, indexed by digit
		/// value; the native table uses the first character of each native numeral.
		/// </summary>
		private void InitIntLists()
		{
			if (_listOfInts == null)
			{
				List<char> normalInts = new List<char>();
				List<char> nativeInts = new List<char>();

				for (var i = 0; i < 10; i++)
				{
					var normalInt = i.ToString();
					var nativeInt = PersianConversion.ToNativeNumber(i);
					normalInts.Add(normalInt.ToCharArray().First());
					nativeInts.Add(nativeInt.ToCharArray().First());
				}
				_listOfInts = normalInts.ToArray();
				_listOfIntsNative = nativeInts.ToArray();
			}
		}

		/// <summary>
		/// Takes the span from the first to the last digit of one digit set and parses it after
		/// normalizing native digits. For example, a string whose only digits are "1" and "6"
		/// yields 16. A string with no digits yields 12.
		/// </summary>
		private int ExtractFontSize(string fontSize)
		{
			var startIndex = fontSize.IndexOfAny(ListOfIntsNative);
			var endIndex = fontSize.LastIndexOfAny(ListOfIntsNative);

			var defaultValue = 12;

			// Falls back to ASCII digits only when no native digit was found.
			if (endIndex < startIndex || startIndex == -1)
			{
				startIndex = fontSize.IndexOfAny(ListOfInts);
				endIndex = fontSize.LastIndexOfAny(ListOfInts);
			}

			if (endIndex >= startIndex && startIndex != -1)
			{
				defaultValue = int.Parse(fontSize.Substring(startIndex, endIndex - startIndex + 1).ToNormalNumber());
			}

			return defaultValue;
		}

		protected override void OnLabelObjectChanged()
		{
			base.OnLabelObjectChanged();

			if (LabelObject != null)
			{
				// When the object has no text spans, FontInfo becomes null and the size picker is
				// left as it is.
				if (LabelObject.FormattedText.AllTextSpans.Count > 0)
				{
					FontInfo = LabelObject.FormattedText.AllTextSpans[0].FontInformation.Clone() as FontInfo;
				}
				else
				{
					FontInfo = null;
				}
			}
			else
			{
				FontInfo = null;
			}
		}

		/// <summary>
		/// Only a fit-mode change re-syncs the picker; other property changes are ignored here.
		/// </summary>
		void LabelObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(LabelObject.FitMode))
			{
				UpdateFontSize();
			}
		}

		private void UpdateFontSize()
		{
			if (LabelObject == null)
				return;

			if (LabelObject.FitMode == ETextFitMode.Auto)
			{
				SelectedFontSize = EditPropertiesLoc.Auto;
			}
			else if (FontInfo != null)
			{
				// Shows the nearest preset rather than the exact size. For example, a font size of
				// 11 shows the entry for 10, since the tie between 10 and 12 goes to the smaller
				// size.
				SelectedFontSize = string.Format(FontSizeFormat, ClosestSize(FontInfo.FontSize));
			}
		}

		private void FormattedTextChanged(object sender, DYMO.LabelAPI.DYMOFormattedTextChangedEventArgs e)
		{
			// Re-clones from the first span of the changed text, so FontInfo follows the text's
			// own edits.
			var doc = sender as DYMO.LabelAPI.DYMOFormattedText;
			if (doc.AllTextSpans != null && doc.AllTextSpans.Count > 0)
			{
				FontInfo = doc.AllTextSpans[0].FontInformation.Clone() as FontInfo;
			}
		}

		public void SetFontInfoFromFirstTextSpan()
		{
			if (LabelObject != null)
			{
				if (LabelObject.FormattedText.AllTextSpans != null)
				{
					if (LabelObject.FormattedText.AllTextSpans.Count > 0)
					{
						FontInfo = LabelObject.FormattedText.AllTextSpans[0].FontInformation.Clone() as FontInfo;
					}
				}
			}
		}

		void TextSpanFontInfoChanged(object sender, TextSpanChangedEventArgs e)
		{
			FontInfo = sender as FontInfo;
			UpdateFontSize();
		}

		void ClonedFontInfoChanged(object sender, TextSpanChangedEventArgs e)
		{
			if (LabelObject.FormattedText != null)
			{
				// Applies the edited clone, together with the change details, to every font in the
				// formatted text. FontInfo is then re-announced so bindings reread it.
				LabelObject.FormattedText.ChangeAllFonts(FontInfo, e);
			}
			OnPropertyChanged(nameof(FontInfo));
		}

		protected override void OnConsumableChanged(ILabelInfo<IPaperInfo> consumable)
		{
			base.OnConsumableChanged(consumable);
		}
	}
}
