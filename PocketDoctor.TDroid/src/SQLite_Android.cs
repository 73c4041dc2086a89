/*
 * Each call opens a new SQLite connection to PocketDoctor.db3 in the personal folder. Every
 * returned connection is separate, and the caller owns it and disposes of it.
 */
using System;
using System.IO;
using Ralnerex.Core;

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// 本地数据库：应用数据目录下的数据库文件
    /// </summary>
    public class SQLite_Android : ISQLite
    {
        public SQLite.SQLiteConnection GetConnection()
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PocketDoctor.db3");
            return new SQLite.SQLiteConnection(path);
        }
    }
}
