/*
 * Mutable record for one event log entry. The constructor gives it a new random Guid and creates
 * empty Data and Values dictionaries. Recipients, attachments and metadata can each be carried in
 * three forms: raw XML strings, arrays of SubEntry value bags, and typed lists with counts. Each
 * of the three groups also has its own Processed flag.
 */
using System;
using System.Collections.Generic;

namespace Nordato.Domain.Types.Reporting
{
	public partial class EventLogEntry
	{
		public EventLogEntry()
		{
			UniqueID = Guid.NewGuid();
			Data = new Dictionary<string,string>();
            Values = new Dictionary<string, object>();
		}

		public Guid UniqueID { get; set; }
		public bool Error { get; set; }
        public Dictionary<string, object> Values { get; set; }
        public Dictionary<string, string> Data { get; set; }

        public string RecipientsXml { get; set; }
        public string AttachmentsXml { get; set; }
        public string MetadataXml { get; set; }

        public SubEntry[] Recipients { get; set; }
        public SubEntry[] Attachments { get; set; }
        public SubEntry[] Metadata { get; set; }
        public SubEntry[] EventXml { get; set; }
        public string SourceXml { get; set; }

        public bool RecipientsProcessed { get; set; }
        public bool AttachmentsProcessed { get; set; }
        public bool MetadataProcessed { get; set; }

        /// <summary>
        /// Unlike Data and Values, the typed lists and SubEntry arrays start out null, so they must
        /// be assigned before items can be added.
        /// </summary>
        public List<EventLogRecipient> RecipientList { get; set; }
        public int Recipient_ToCount { get; set; }
        public int Recipient_CCCount { get; set; }
        public int Recipient_BCCCount { get; set; }

        public List<EventLogAttachment> AttachmentList { get; set; }
        public int Attachment_Count { get; set; }

        public List<MetadataItem> MetadataList { get; set; }

        public class EventLogRecipient
        {
            public string Name { get; set; }
            public string Address { get; set; }
            public string RecipientType { get; set; }
            public bool IsDL { get; set; }
        }

        public class EventLogAttachment
        {
            public string DisplayName { get; set; }
            public string Name { get; set; }
        }

        public class MetadataItem
        {
            public string MetadataField { get; set; }
            public string MetadataValue { get; set; }
        }

    }

    /// <summary>
    /// A bag of named values whose dictionary is created empty by the constructor.
    /// </summary>
    public class SubEntry
    {
        public SubEntry()
        {
            Values = new Dictionary<string, object>();
        }

        public Dictionary<string, object> Values { get; set; }
    }
}
