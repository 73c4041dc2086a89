/*
 * Plain data holders for an advice item with optional reply fields and a reminder entry; they hold
 * only settable string properties and have no behaviour.
 */
namespace PocketDoctor
{
    public class AdviceEntity
    {
        public string Titles { get; set; }
        public string Detail { get; set; }
        public string Species { get; set; }
        public string Author { get; set; }
        public string Time { get; set; }

        public string Status { get; set; }
        public string replayname { get; set; }
        public string replay { get; set; }
        public string replaytime { get; set; }
        /// <summary>
        /// Leaves every property null; it allows building instances with object initializers.
        /// </summary>
        public AdviceEntity() { }
        /// <summary>
        /// Fills only the five main fields; Status and the reply fields stay null until set.
        /// </summary>
        public AdviceEntity(string title, string detail, string spec, string author, string time)
        {
            Titles = title;
            Detail = detail;
            Species = spec;
            Author = author;
            Time = time;
        }
    }
    public class RemindEntity
    {
        public string Species { get; set; }
        public string Time { get; set; }
        public string Name { get; set; }
        public RemindEntity() { }
        /// <summary>
        /// Parameter order is species, time, name.
        /// </summary>
        public RemindEntity(string spe, string time,string name)
        {
            Species = spe;
            Time = time;
            Name = name;
        }
    }
}
