/*
 * Consultation menu page that lists two fixed entries. Tapping an entry opens the matching
 * consultation page, named by its title, and then posts a usage log under "会诊管理".
 */
using DataCache;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ralnerex.Core;
using Ralnerex.Framework;
using Toasts.Forms.Plugin.Abstractions;
using System.Collections.ObjectModel;

namespace PocketDoctor
{
    public class PatientConsultation : ContentPage
    {
        public ObservableCollection<NavEntity> SettItems { get; set; }
        ApplicationService applicationService = new ApplicationService();
        public PatientConsultation()
        {
            // `InitData` uses `listview1`, so the XAML must be loaded first.
            InitializeComponent();
            InitData();
        }
        private void InitData()
        {
            SettItems = new ObservableCollection<NavEntity>();

            SettItems.Add(new NavEntity("hzgl_keshihuizhen_icon", "科室会诊", "left_liebiao"));
            SettItems.Add(new NavEntity("hzgl_wodeshenqing_icon", "我的会诊", "left_liebiao"));
            listview1.ItemTemplate = new DataTemplate(typeof(NavCellView));
            // Each row gets 45 units of height, so the two entries request 90.
            listview1.HeightRequest = SettItems.Count * 45;
            listview1.ItemsSource = SettItems;
            listview1.ItemTapped += async (sender, e) =>
            {
                NavEntity temp_entity = (NavEntity)e.Item;
                switch (temp_entity.Contname)
                {
                    case "科室会诊":
                        await this.Navigation.PushAsync(new PatientMyConsultation(temp_entity.Contname));
                        // Clearing the selection after returning lets the same row be tapped again
                        // without staying highlighted.
                        listview1.SelectedItem = null;
                        break;
                    case "我的会诊":
                        await this.Navigation.PushAsync(new PatientMyConsulationApply(temp_entity.Contname));
                        listview1.SelectedItem = null;
                        break;
                }
                // The log is posted for any tapped item, even one that matches neither case.
                await applicationService.PostModuleUseLog("会诊管理", temp_entity.Contname, "", "");
            };
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private ExListView listview1;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(PatientConsultation));
            listview1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<ExListView>(this, "listview1");
        }

    }
}
