/*
 * Refers to the SQLite blob cache type inside a static class marked with a locally defined
 * Preserve attribute.
 */
using System;
using System.Net.Security;
using Android.Runtime;
namespace PocketDoctor.TDroid
{
    [Preserve]
    public static class LinkerPreserve
    {
        static LinkerPreserve()
        {
            throw new Exception(typeof(Akavache.Sqlite3.SQLitePersistentBlobCache).FullName);
        }
    }

    public class PreserveAttribute : System.Attribute
    {
    }
}
