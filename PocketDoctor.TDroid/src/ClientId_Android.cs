/*
 * Gives this install a stable identifier. The first call writes a new GUID in "N" form (32 hex
 * digits, no dashes) to clientid in the personal folder, and every later call reads that file
 * back.
 */
using System;
using System.IO;
using Ralnerex.Core;

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// 客户端标识：第一次取时生成，存在应用数据目录下，以后不变
    /// </summary>
    public class ClientId_Android : IClientId
    {
        public string GetId()
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "clientid");
            if (File.Exists(path))
            {
                return File.ReadAllText(path);
            }
            var id = Guid.NewGuid().ToString("N");
            File.WriteAllText(path, id);
            return id;
        }
    }
}
