/*
 * Inverts a boolean for binding and starts the spinner's animation whenever the incoming value is
 * true; nothing in this converter stops it.
 */
using System;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Mac.CustomControls;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class InverseBoolConverterWithSpinner : IValueConverter<bool>
    {
        private DYMOSpinner _spinner;

        public InverseBoolConverterWithSpinner(DYMOSpinner spinner)
        {
            _spinner = spinner;
        }

        public Func<object, bool> PropertyGetConverter 
        {
            get 
            { 
                return (object obj) => 
                {
                    // A null or non-bool source throws on the unboxing cast.
                    var value = (bool)obj;
                    // A null spinner is allowed, and the inversion still happens.
                    if (_spinner != null)
                    {
                        if (value == true)
                        {
                            _spinner.StartAnimation();
                        }
                    }
                                    
                    return !value;
                }; 
            }
        }

        public Func<bool, object> PropertySetConverter
        {
            get 
            { 
                return (bool b) => 
                {
                    // The reverse direction inverts back without touching the spinner.
                    return !b;
                }; 
            }
        }
    }
}
