using Xamarin.Forms;

namespace Ralnerex.Core
{
    /// <summary>
    /// 列表控件：页面只用到 ListView 自身的成员
    /// </summary>
    public class ExListView : ListView
    {
    }
}
