/*
 * Lists the formulas of one medical category and opens a tapped formula in a web view page. The
 * category name sets the page title, keys the MedicalScienceViewModel, and picks which of the view
 * model's lists feeds the ListView. Tapping an item navigates first and then logs the use through
 * the view model's application service.
 */
using Ralnerex.Core;
using Ralnerex.Framework;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PocketDoctor
{
    public partial class MedicalScience : ContentPage
    {
        MedicalScienceViewModel viewmodel;

        public MedicalScience()
        {
            InitializeComponent();

        }
        /// <summary>
        /// The item template, items source and tap handler are set only inside the switch, so a
        /// category name that is not listed leaves the list empty and untappable.
        /// </summary>
        public MedicalScience(MedicalScienceClassifyEntity entity)
			: this()
        {
            Title = entity.ClassifyName;            

            viewmodel = new MedicalScienceViewModel(entity.ClassifyName);
            BindingContext = viewmodel;

            switch (entity.ClassifyName)
            {
                // The endocrine category is the only one bound to listMedicalEndocrine; the next
                // case and the large group of cases below bind listMedicalNeuropathy.
                case "内分泌学":
                    listviewMedical.ItemTemplate = new DataTemplate(typeof(MedicalScienceCellView));
                    listviewMedical.ItemsSource = viewmodel.listMedicalEndocrine;
					listviewMedical.ItemTapped += ListviewMedical_ItemTapped;
                    break;
                case "神经病学":
                    listviewMedical.ItemTemplate = new DataTemplate(typeof(MedicalScienceCellView));
                    listviewMedical.ItemsSource = viewmodel.listMedicalNeuropathy;
					listviewMedical.ItemTapped += ListviewMedical_ItemTapped;
                    break;
                case "医学通用公式":
                case "心脏病学":
                case "危重病人医疗":
                case "血液病学/肿瘤学":
                case "胃肠病学":
                case "肝脏病学":
                case "传染病学":
                case "肾脏病学":
                case "妇产科":
                case "矫形外科学":
                case "儿科学":
                case "肺病学":
                case "外科学":
                case "毒理学":
                case "创伤外科":
                case "麻醉学":
                case "心脏系统":
                case "内分泌/代谢系统":
                case "胃肠道系统":
                case "血液系统":
                case "免疫系统":
                case "肌肉骨骼系统":
                case "神经系统":
                case "肾脏系统":
                case "呼吸系统":
                    listviewMedical.ItemTemplate = new DataTemplate(typeof(MedicalScienceCellView));
                    listviewMedical.ItemsSource = viewmodel.listMedicalNeuropathy;
					listviewMedical.ItemTapped += ListviewMedical_ItemTapped;
                    break;
            }

        }

		/// <summary>
		/// Each tapped item is cast to MedicalScienceEntity, and the log call reads its
		/// MedicalName, so the list must hold only that type. Navigation starts before the log is
		/// posted, and the page title is logged as the category.
		/// </summary>
		async void ListviewMedical_ItemTapped(object sender, ItemTappedEventArgs e)
		{
            var entity = e.Item as MedicalScienceEntity;

            Navigation.PushAsync(new MedicalContenWebView(entity) );

            await viewmodel.applicationService.PostModuleUseLog("医学公式", this.Title, entity.MedicalName, "");
        }
    }
}
