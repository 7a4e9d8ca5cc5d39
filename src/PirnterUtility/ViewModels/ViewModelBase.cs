/*
 * Base class for view models. OnPropertyChanged copies the handler to a local before invoking it,
 * and does nothing when the name is null or nobody is subscribed.
 */
using System.ComponentModel;

namespace PirnterUtility.ViewModels
{
    class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string PropertyName = null)
        {
            var handler = PropertyChanged;
            if (PropertyName != null && handler != null)
            {
                handler(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }
}
