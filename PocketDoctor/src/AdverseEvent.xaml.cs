/*
 * Page that adds one toolbar item; tapping it pushes a new AdverseEventAdd page onto the
 * navigation stack, leaving this page underneath.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Ralnerex.Core;

namespace PocketDoctor
{
    public partial class AdverseEvent : ContentPage
    {
        ToolbarItem tool_Add;
        public AdverseEvent()
        {
            InitializeComponent();

            tool_Add = new ToolbarItem { Text = "添加" };
            ToolbarItems.Add(tool_Add);
            tool_Add.Command = new Command(
                ()=>{ Navigation.PushAsync(new AdverseEventAdd());}
                );
        }
    }
}
