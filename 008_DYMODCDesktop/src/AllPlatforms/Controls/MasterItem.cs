using System.Collections;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.MVVM;

namespace DYMO.Application.AllPlatforms.Controls
{
    /// <summary>
    /// One entry of a master list (a category of a master-detail page): its name, the items shown
    /// for it, and the command run when it is chosen.
    /// </summary>
    public class MasterItem : BasePropertyNotify
    {
        private readonly IEnumerable _items;
        private bool _isEnabled;

        public MasterItem(string name, IEnumerable items)
        {
            Name = name;
            _items = items;
        }

        public string Name { get; }

        /// <summary>
        /// The detail items of the entry, null when it has none.
        /// </summary>
        public virtual IEnumerable Items => _items;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetField(ref _isEnabled, value); }
        }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }
    }
}
