/*
 * Maps a boolean toggle to the locale a time picker uses, and back: true selects British English,
 * whose clock is 24-hour, and false US English, whose clock is 12-hour. Writing back gives true
 * only when the picker's locale equals the stored 24-hour locale.
 */
using System;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Resources.Localization;
using Foundation;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class TimePickerLocaleConverter : IValueConverter<NSLocale>
    {

        /// <summary>
        /// Static, so every instance compares against the same locale objects it hands out.
        /// </summary>
        private static readonly NSLocale _24HourLocale = NSLocale.FromLocaleIdentifier("en-GB");
        private static readonly NSLocale _12HourLocale = NSLocale.FromLocaleIdentifier("en-US");

        #region IValueConverter implementation

        public Func<object, NSLocale> PropertyGetConverter
        {
            get
            {
                return new Func<object, NSLocale>(obj =>
                {
                    bool toggleState = (bool)obj;

                    return toggleState ? _24HourLocale : _12HourLocale;
                });
            }
        }

        public Func<NSLocale, object> PropertySetConverter
        {
            get
            {
                return new Func<NSLocale, object>(l =>
                {
                    return l.Equals(_24HourLocale) ? (object)true : (object)false;
                });
            }
        }
        #endregion
    }
}
