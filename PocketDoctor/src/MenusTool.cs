/*
 * Menu entry model holding an icon name, a title and a jump target, plus static factories that
 * each build a fresh list of fixed entries for one menu screen.
 */
using System.Collections.Generic;


namespace PocketDoctor
{
    public class MenusTool
    {
        public string MenuIcon { get; set; }
        public string MenuTitle { get; set; }
        public string MenuJump { get; set; }
        public MenusTool() { }
        public MenusTool(string icon, string title, string jump)
        {
            MenuIcon = icon;
            MenuTitle = title;
            MenuJump = jump;
        }
        /// <summary>
        /// Each factory returns a new list, so a caller may change it without affecting later
        /// calls. Every entry shown uses the jump value left_liebiao.
        /// </summary>
        public static List<MenusTool> GetListLogin()
        {
            List<MenusTool> list = new List<MenusTool>();
            MenusTool Item1 = new MenusTool("wd_shezhi_icon", "设置", "left_liebiao");
            list.Add(Item1);
            return list;
        }
        /// <summary>
        /// Three patient entries in display order: 我的预约, 我的门诊, 我的住院.
        /// </summary>
        public static List<MenusTool> GetListPatientManager()
        {
            List<MenusTool> list = new List<MenusTool>();
            MenusTool Item1 = new MenusTool("yy_icon_2", "我的预约", "left_liebiao");
            list.Add(Item1);
            MenusTool Item2 = new MenusTool("menz_icon_2", "我的门诊", "left_liebiao");
            list.Add(Item2);
            MenusTool Item3 = new MenusTool("zhuy_icon_2", "我的住院", "left_liebiao");
            list.Add(Item3);
            return list;
        }
        /// <summary>
        /// The three consultation entries share one icon name and differ only in title.
        /// </summary>
        public static List<MenusTool> GetListConsultationManager()
        {
            List<MenusTool> list = new List<MenusTool>();
            MenusTool Item1 = new MenusTool("wd_wodeshenqing_icon", "科室会诊", "left_liebiao");
            list.Add(Item1);
            MenusTool Item2 = new MenusTool("wd_wodeshenqing_icon", "我的申请", "left_liebiao");
            list.Add(Item2);
            MenusTool Item3 = new MenusTool("wd_wodeshenqing_icon", "接收科室", "left_liebiao");
            list.Add(Item3);
            return list;
        }
    }
}
