// Stand-in for XLabs.Data and XLabs.Forms (ObservableObject, ViewModel with its navigation, ImageButton): written
// from the members PocketDoctor calls.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace XLabs.Data
{
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Stores the value and raises PropertyChanged when it differs; true when it did.</summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace XLabs.Forms.Mvvm
{
    public abstract class ViewModel : XLabs.Data.ObservableObject
    {
        ViewModelNavigation navigation;

        /// <summary>Unless set, the app's current navigation.</summary>
        public ViewModelNavigation Navigation
        {
            get { return navigation ?? (navigation = new ViewModelNavigation()); }
            set { navigation = value; }
        }
    }

    public class ViewModelNavigation
    {
        /// <summary>Pushes on the navigation shown now: the top modal page, or the main page, through a flyout's detail.</summary>
        public Task PushAsync(Page page, bool animated = true)
        {
            var main = Application.Current.MainPage;
            var current = main.Navigation.ModalStack.LastOrDefault() ?? main;
            while (current is FlyoutPage)
                current = ((FlyoutPage)current).Detail;
            return current.Navigation.PushAsync(page, animated);
        }
    }
}

namespace XLabs.Forms.Controls
{
    /// <summary>A button; PocketDoctor uses only its text and click.</summary>
    public class ImageButton : Button
    {
    }
}

// Namespace PocketDoctor only imports.
namespace XLabs.Forms.Services { internal class Anchor { } }
