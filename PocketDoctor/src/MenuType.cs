namespace PocketDoctor
{
    /// <summary>
    /// 菜单按钮
    /// </summary>
    public enum MenuType
    {
        /// <summary>
        /// 主页
        /// </summary>
        Home = 0,

        /// <summary>
        /// 小工具
        /// </summary>
        Tool = 1,

        /// <summary>
        /// 通讯录
        /// </summary>
        Contact = 2,

        /// <summary>
        /// 个人
        /// </summary>
        Person = 3
    }
}
