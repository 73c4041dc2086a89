/*
 * Holds a page's Title, Icon and CanLoadMore, and raises PropertyChanged with the property's name
 * whenever one of them gets a different value, so bound views refresh.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Ralnerex.Framework.Helpers
{
    /// <summary>
    /// 视图模型基类：页面绑定 Title、Icon，属性改变时通知
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        string title = string.Empty;
        string icon;
        bool canLoadMore;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        public string Icon
        {
            get { return icon; }
            set { SetProperty(ref icon, value); }
        }

        public bool CanLoadMore
        {
            get { return canLoadMore; }
            set { SetProperty(ref canLoadMore, value); }
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so the Title setter reports
        /// "Title".
        /// </summary>
        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // An equal value returns before any event, so setting Title to "" at the start raises
            // nothing.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
