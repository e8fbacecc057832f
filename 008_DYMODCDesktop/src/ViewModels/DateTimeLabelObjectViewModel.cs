/*
 * Maps a date/time object's single TimeFormat onto separate date and time switches, plus
 * static-value options. Time means time only, None means date only, and DateAndTime means both.
 * Each setter rewrites TimeFormat and then raises change notices for every dependent property, so
 * bindings stay consistent.
 */
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using System;

namespace DYMO.DCDesktop.ViewModels
{
    public class DateTimeLabelObjectViewModel : BaseTextLabelObjectViewModel<IDateTimeObject>
	{
		public event EventHandler DatePopupSelectionChanged;

		public event EventHandler TimePopupSelectionChanged;

		public bool ShowDate
		{
			get => LabelObject.TimeFormat != ETimeFormat.Time;

			set
			{
				LabelObject.TimeFormat = GetFormatAccordingToDate(value, LabelObject.TimeFormat);

				OnPropertyChanged(nameof(ShowDate));
				OnMultiPropertyChanged(nameof(ShowTime), nameof(ShowStaticDate), nameof(ShowStaticTime), nameof(StaticDateTimeText));
			}
		}

		/// <summary>
		/// Clearing the date while only the date shows (None) switches to Time, so one part always
		/// stays visible. Formats not matched below pass through unchanged.
		/// </summary>
		public ETimeFormat GetFormatAccordingToDate(bool value, ETimeFormat prevFormat)
		{
			if (value && prevFormat == ETimeFormat.Time)
			{
				return ETimeFormat.DateAndTime;
			}
			else if (!value && prevFormat == ETimeFormat.DateAndTime)
			{
				return ETimeFormat.Time;
			}
			else if (!value && prevFormat == ETimeFormat.None)
			{
				return ETimeFormat.Time;
			}
			return prevFormat;
		}

		public bool ShowTime
		{
			get => LabelObject.TimeFormat != ETimeFormat.None;

			set
			{
				LabelObject.TimeFormat = GetFormatAccordingToTime(value, LabelObject.TimeFormat);

				OnPropertyChanged(nameof(ShowTime));
				OnMultiPropertyChanged(nameof(ShowDate), nameof(ShowStaticDate), nameof(ShowStaticTime), nameof(StaticDateTimeText));
			}
		}

		/// <summary>
		/// Mirrors GetFormatAccordingToDate. Clearing the time from Time switches to None (date
		/// only) instead of hiding both parts.
		/// </summary>
		public ETimeFormat GetFormatAccordingToTime(bool value, ETimeFormat prevFormat)
		{
			if (value && prevFormat == ETimeFormat.None)
			{
				return ETimeFormat.DateAndTime;
			}
			else if (!value && prevFormat == ETimeFormat.DateAndTime)
			{
				return ETimeFormat.None;
			}
			else if (!value && prevFormat == ETimeFormat.Time)
			{
				return ETimeFormat.None;
			}
			return prevFormat;
		}

		/// <summary>
		/// Any format for which ShowDate is false falls through to the static-time text.
		/// </summary>
		public string StaticDateTimeText
		{
			get
			{
				if (ShowDate && ShowTime)
				{
					return EditPropertiesLoc.StaticDateAndTime;
				}
				else if (ShowDate)
				{
					return EditPropertiesLoc.StaticDate;
				}
				else
				{
					return EditPropertiesLoc.StaticTime;
				}
			}
		}

		public bool ShowStaticDate
		{
			get => LabelObject.IsStatic && ShowDate;
		}

		public bool ShowStaticTime
		{
			get => LabelObject.IsStatic && ShowTime;
		}

		public bool IsStatic
		{
			get => LabelObject.IsStatic;

			set
			{
				LabelObject.IsStatic = value;

				OnPropertyChanged(nameof(IsStatic));
				OnMultiPropertyChanged(nameof(ShowStaticDate), nameof(ShowStaticTime));
			}
		}

		public DateTime StaticDate
		{
			get => LabelObject.StaticDateTime;

			set
			{
				// Replaces only the day and keeps the stored hour and minute, dropping seconds.
				// For example, a stored value of 10:45:30 combined with a new date D gives D at
				// 10:45:00.
				LabelObject.StaticDateTime = value.Date + (new TimeSpan(LabelObject.StaticDateTime.Hour, LabelObject.StaticDateTime.Minute, 0));

				OnPropertyChanged(nameof(StaticDate));
			}
		}

		public DateTimeLabelObjectViewModel(IDateTimeObject labelObject)
		{
			LabelObject = labelObject;
		}

		protected override void OnLabelObjectChanged()
		{
			base.OnLabelObjectChanged();

			// A new object can change every derived flag at once, so each flag is re-announced.
			OnMultiPropertyChanged(nameof(ShowTime), nameof(ShowDate), nameof(ShowStaticDate), nameof(ShowStaticTime), nameof(IsStatic));
		}
	}
}
