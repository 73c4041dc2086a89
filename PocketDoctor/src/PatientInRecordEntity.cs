/*
 * Title and content text pair for one record entry, set through the two-argument constructor or
 * one property at a time.
 */
namespace PocketDoctor
{
    public class PatientInRecordEntity
    {
        public string Title { get; set; }
        public string Content { get; set; }

        public PatientInRecordEntity()
        {
        }
        #region  constructor
        public PatientInRecordEntity(string title, string content)
        {
            Title = title;
            Content = content;
        }
        #endregion
    }
}
