/*
 * Holds one multimedia note for a patient: title, text, creation time and two lists of image
 * paths, filled either by setting properties or through the full constructor.
 */
using System.Collections.Generic;

namespace PocketDoctor
{
    public  class MultiMediaEntity
    {
        public string Title { get; set; }

        public string Content { get; set; }

        public string CreateTime { get; set; }

        public string PatId { get; set; }

        public List<string> ImagePath { get; set; }

        public List<string> ImagePathShink { get; set; }

        public MultiMediaEntity()
        {
 	
        }

        public MultiMediaEntity(string title, string content, string createtime, List<string> imagepath, List<string> imagepathShink,string patid)
        {
            this.Title = title ;
            this.Content = content ;
            this.CreateTime = createtime;
            this.ImagePath = imagepath;
            this.ImagePathShink = imagepathShink;
            this.PatId = patid ;
        }

        /// <summary>
        /// Drops the last two characters, then adds separators, each index counting earlier
        /// inserts: "12345678901234" becomes "1234/56/78 90:12". Null input or input shorter than
        /// twelve characters throws.
        /// </summary>
        private string formatTime(string timestr)
        {
            timestr = timestr.Substring(0, timestr.Length - 2);
            timestr = timestr.Insert(4, "/");
            timestr = timestr.Insert(7, "/");
            timestr = timestr.Insert(10, " ");
            timestr = timestr.Insert(13, ":");

            return timestr;
        }

    }

}
