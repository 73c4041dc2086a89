/*
 * Row model for a navigation list: the constructor assigns its three strings, in order, to
 * Titicon, Contname and Navicon, and leaves the Tag object null so callers can attach the row's
 * data.
 */
namespace PocketDoctor
{
    public class NavEntity
    {
        public NavEntity(string tit, string con, string nav)
        {
            this.Titicon = tit;
            this.Contname = con;
            this.Navicon = nav;
        }

        public string Titicon
        {
            get;
            set;
        }

        public string Contname
        {
            get;
            set;
        }

        public string Navicon
        {
            get;
            set;
        }

        /// <summary>
        /// 数据本身
        /// </summary>
        public object Tag
        {
            get;
            set;
        }
    }
}
