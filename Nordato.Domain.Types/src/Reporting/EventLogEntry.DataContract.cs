#region

using System;
using System.Runtime.Serialization;

#endregion

namespace Nordato.Domain.Types.Reporting
{
    /// <summary>
    /// Generic event log entry
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public partial class EventLogEntry
    {
        /// <summary>
        /// Unique id of the event
        /// </summary>
        [DataMember]
        public long EventLogEntryId { get; set; }

        /// <summary>
        /// Timestamp of the event.
        /// </summary>
        [DataMember]
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Comptuer name of the system that triggered the event
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }

        /// <summary>
        /// User who generated the event.  May be null for system generated events that aren't triggered by a user.
        /// </summary>
        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// Domain of the user who generated the event
        /// </summary>
        [DataMember]
        public string UserDomain { get; set; }

        /// <summary>
        /// A textual description of what the event represents
        /// </summary>
        [DataMember]
        public string Description { get; set; }

    }

}
