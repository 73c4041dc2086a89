using System;
using System.Linq;


namespace PocketDoctor
{
    [PreserveAttribute]
    public static class LinkerPreserve
    {
        static LinkerPreserve()
        {
            throw new Exception(typeof(Akavache.Sqlite3.SQLitePersistentBlobCache).FullName);
        }
    }

    /// <summary>  
    /// Attribute used to prevent code stripping from removing this method.  
    /// </summary>  
    public class PreserveAttribute : Attribute
    {
    }  

}
