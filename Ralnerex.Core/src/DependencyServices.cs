using System.Threading.Tasks;

namespace Ralnerex.Core
{
    /// <summary>
    /// 本地数据库连接（平台提供数据库文件路径）
    /// </summary>
    public interface ISQLite
    {
        SQLite.SQLiteConnection GetConnection();
    }

    /// <summary>
    /// 设备客户端标识
    /// </summary>
    public interface IClientId
    {
        string GetId();
    }

    /// <summary>
    /// 设备信息
    /// </summary>
    public interface IDevInfo
    {
        string GetDefaultUA();
    }

    /// <summary>
    /// 截屏
    /// </summary>
    public interface IScreenshotManager
    {
        Task CaptureAsync();
    }
}
