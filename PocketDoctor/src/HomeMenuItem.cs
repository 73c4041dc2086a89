/*
 * Menu entries for the slide-out list; each HomeMenuItem carries an icon file name and a MenuType,
 * which is Home unless an initializer sets another.
 */
namespace PocketDoctor
{
    public class HomeMenuItem : BaseModel
    {
        public HomeMenuItem()
        {
            this.MenuType = MenuType.Home;
        }

        public string Icon { get; set; }
        public MenuType MenuType { get; set; }

    }
}
