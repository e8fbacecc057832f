/*
 * Pairs an address list with a nullable check state that notifies bindings when it changes; null
 * stands for "no contact chosen".
 */
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.AddressBook;

namespace DYMO.DCDesktop.ViewModels.AddressBookVMs
{
    public class CheckableAddressList : BasePropertyNotify
    {
        public CheckableAddressList(AddressList addressList)
        {
            AddressList = addressList;
        }

        public AddressList AddressList { get; }

        private bool? _checked;

        public bool? Checked { 
            get => _checked;
            set 
            { 
                _checked = value;
                OnPropertyChanged("Checked");
            } 
        }
    }
}
