/*
 * Bindable contact row holding name, phone, details, image and pinyin, plus three command slots
 * for phone, message and info actions. Only Status sends change notifications; NameSort derives a
 * single letter from the pinyin for grouping or sorting.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace PocketDoctor
{
    /// <summary>
    /// 联系人实体类
    /// </summary>
    public class ContactEntity : INotifyPropertyChanged
    {
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public string Details { get; set; }
        public string Image { get; set; }
        public string PY { get; set; }
        private string status;
        public string Status
        {
            get
            {
                return status;
            }
            set
            {
                if (status != value)
                {
                    status = value;
                    // Raised only when the value really changes, so setting the same text again
                    // does not refresh bound views.
                    if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Status"));
                }
            }
        }
        public string NameSort
        {
            get
            {
                // Null, empty or whitespace pinyin gives "?"; otherwise its first character
                // upper-cased, e.g. "zhang" → "Z".
                if (string.IsNullOrWhiteSpace(PY) || PY.Length == 0)
                {
                    return "?";
                }
                return PY[0].ToString().ToUpper();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public ContactEntity(string name, string phone, string details, string image,string py)
        {
            Name = name;
            PhoneNumber = phone;
            Details = details;
            Image = image;
            PY = py;
            // Set through the property, but nothing can be subscribed yet, so no event is raised
            // here.
            Status = "+";
        }
        public ICommand clickphoneCommand { get; set; }
        public ICommand clickmessageCommand { get; set; }
        public ICommand clickinfoCommand { get; set; }
    }
}
