/*
 * Builds the list data for the personal page. SettItems holds one message row whose first value is
 * the push count read from local settings, and ContntItems starts empty. The count is read once in
 * the constructor and again whenever initSettItems is called.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Ralnerex.Core;
using Ralnerex.Framework;
using Ralnerex.Framework.Helpers;

using Refit;
using ModernHttpClient;
using Ralnerex.Framework.Response;
using Acr.Settings;

namespace PocketDoctor
{
    public class PersonViewModel
    {

        /// <summary>
        /// 下面的列表项
        /// </summary>
        public ObservableCollection<NavEntity> ContntItems
        {
            get;
            set;
        }
        /// <summary>
        /// 上面的列表项
        /// </summary>
        public ObservableCollection<PersonMessageEntity> SettItems
        {
            get;
            set;
        }

        string person_MessageCount="";

        public ApplicationService applicationService = new ApplicationService();
        public PersonViewModel()
        {
            ContntItems = new ObservableCollection<NavEntity>();
            SettItems = new ObservableCollection<PersonMessageEntity>();

            // Reads the stored int under "pushcount", or 0 when it is absent, and keeps it as
            // text; a stored 3 becomes "3".
            person_MessageCount = Settings.Local.Get<int>("pushcount", 0).ToString();
            SettItems.Add(new PersonMessageEntity(person_MessageCount, "wd_xiaoxi_icon", "个人消息", "left_liebiao"));

        }

        public void initSettItems()
        {
            // Replaces the collection instead of clearing it, and the class raises no change
            // notification, so a view must read SettItems again to see the new count.
            SettItems = new ObservableCollection<PersonMessageEntity>();
            person_MessageCount = Settings.Local.Get<int>("pushcount", 0).ToString();
            SettItems.Add(new PersonMessageEntity(person_MessageCount, "wd_xiaoxi_icon", "个人消息", "left_liebiao"));
        }


    }
}
