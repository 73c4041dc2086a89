/*
 * Settings row model holding a name, side text and image file, plus two static factories that each
 * return a new list of fixed rows.
 */
using System.Collections.Generic;

namespace PocketDoctor
{
    public class SettingsTool
    {
        public string Name { get; set; }
        public string Content { get; set; }
        public string ImageFile { get; set; }
        public SettingsTool() { }
        public SettingsTool(string name, string content, string imagefile)
        {
            Name = name;
            Content = content;
            ImageFile = imagefile;
        }
        /// <summary>
        /// A single 推荐给朋友 row using the left_liebiao image.
        /// </summary>
        public static List<SettingsTool> GetList1()
        {
            List<SettingsTool> list = new List<SettingsTool>();
            SettingsTool Item1 = new SettingsTool("推荐给朋友", "", "left_liebiao");
            list.Add(Item1);
            return list;
        }
        /// <summary>
        /// Five rows in display order. Only 版本更新 carries side text, a fixed version label, and none
        /// of the rows sets an image.
        /// </summary>
        public static List<SettingsTool> GetList2()
        {
            List<SettingsTool> list = new List<SettingsTool>();
            SettingsTool Item1 = new SettingsTool("清除缓存", "", "");
            list.Add(Item1);
            SettingsTool Item2 = new SettingsTool("问题反馈", "", "");
            list.Add(Item2);
            SettingsTool Item3 = new SettingsTool("版本更新", "V1.7.3", "");
            list.Add(Item3);
            SettingsTool Item4 = new SettingsTool("帮助", "", "");
            list.Add(Item4);
            SettingsTool Item5 = new SettingsTool("关于我们", "", "");
            list.Add(Item5);
            return list;
        }
    }
}
