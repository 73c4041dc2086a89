/*
 * Lists medical formula categories from a view model built with "classify". Tapping a category
 * pushes a MedicalScience page for that category and then posts a usage log naming it. Both the
 * list source and the tap handler are wired up in the constructor.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ralnerex.Core;


namespace PocketDoctor
{
    public partial class MedicalClassify : ContentPage
    {
        MedicalScienceViewModel viewmodel;

        public MedicalClassify()
        {
            InitializeComponent();
            this.Title = "医学公式";
            viewmodel = new MedicalScienceViewModel("classify");
            this.BindingContext = viewmodel;

            //设置使用模版
            listviewClassify.ItemTemplate = new DataTemplate(typeof(MedicalClassifyCellView));
            listviewClassify.ItemsSource = viewmodel.listMedicalClassify;

            //首先实现列表被点击 事件  
            listviewClassify.ItemTapped += ListviewClassify_ItemTapped;

        }
        async void ListviewClassify_ItemTapped(object sender, ItemTappedEventArgs e) 
        {
            var entity = e.Item as MedicalScienceClassifyEntity;

            await Navigation.PushAsync(new MedicalScience(entity));

            // Runs only after the push has completed; the category name is passed as the log's
            // second argument.
            await this.viewmodel.applicationService.PostModuleUseLog("医学公式", entity.ClassifyName, "", "");
        }

    }
}
