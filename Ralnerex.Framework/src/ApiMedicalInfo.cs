/*
 * Plain data record for one medical information item: its own and its source's integer ids,
 * creation and publication times, title, link and description. It has no behaviour; values are set
 * by whoever builds or deserializes it.
 */
using System;


namespace Ralnerex.Framework
{
    /// <summary>
    /// CreateDateTime and PubDate are non-nullable DateTime, so an item built without them holds
    /// DateTime.MinValue rather than null; check for that before showing or sorting by date.
    /// </summary>
    public class ApiMedicalInfo
    {
        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the id of the source.
        /// </summary>
        /// <value>
        /// The id of the source.
        /// </value>
        public int SourceId { get; set; }

        /// <summary>
        /// Gets or sets the create date time.
        /// </summary>
        /// <value>
        /// The create date time.
        /// </value>
        public DateTime CreateDateTime { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the link.
        /// </summary>
        /// <value>
        /// The link.
        /// </value>
        public string Link { get; set; }

        /// <summary>
        /// Gets or sets the desc.
        /// </summary>
        /// <value>
        /// The desc.
        /// </value>
        public string Desc { get; set; }

        /// <summary>
        /// Gets or sets the pub date.
        /// </summary>
        /// <value>
        /// The pub date.
        /// </value>
        public DateTime PubDate { get; set; }

    }
}
