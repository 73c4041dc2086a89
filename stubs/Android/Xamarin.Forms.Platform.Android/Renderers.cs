// Stand-in for the renderer base classes and the resource lookup of Xamarin.Forms' Android platform, written from the
// members that 006's renderers and list adapters call. A renderer is an Android view group that holds the native
// control of its Forms element; SetElement attaches it and forwards the element's property changes.
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.Graphics;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement NewElement { get; }
        public TElement OldElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup where TElement : VisualElement
    {
        // The obsolete parameterless constructors of Xamarin.Forms use Forms.Context.
        protected VisualElementRenderer() : base(Forms.Context)
        {
        }

        public TElement Element { get; private set; }

        public void SetElement(TElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null)
                element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View where TNativeView : global::Android.Views.View
    {
        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    public static class ResourceManager
    {
        /// <summary>Decodes the app's drawable of that name (Resources/drawable/NAME.png beside the app); null when it has none.</summary>
        public static Task<Bitmap> GetBitmapAsync(this Resources resource, string name)
        {
            var path = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "drawable", System.IO.Path.GetFileNameWithoutExtension(name) + ".png");
            return Task.Run(() => File.Exists(path) ? BitmapFactory.DecodeFile(path, new BitmapFactory.Options()) : null);
        }
    }
}
