/*
 * Presents a list of AuditParameter name/value pairs as a typed, validatable view of one audit log
 * message. Most property getters read through the case-insensitive string indexer and record the
 * parameter names they used in usedData, so UnusedEntries can report the leftover non-empty
 * parameters. Read the wanted properties before UnusedEntries, or more entries show up as unused.
 * Setters write through the same indexer and change the list passed to the constructor in place.
 * TryValidate applies the DataAnnotations limits, and the recipient and attachment properties
 * flatten nested parameter groups into semicolon-joined strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Nordato.Domain.Types.Auditing
{
    public class McAfeeAuditingNordatoLogsPropertyView
    {
        /// <summary>
        /// The caller's list itself, not a copy: every getter enumerates it and every setter edits
        /// it or appends to it, so it must not be null.
        /// </summary>
        private readonly List<AuditParameter> data;
        /// <summary>
        /// Names of parameters already surfaced through a property. UnusedEntries excludes exactly
        /// these names with a case-sensitive match, which is why some getters record more than one
        /// spelling.
        /// </summary>
        private readonly List<string> usedData = new List<string>();

        public McAfeeAuditingNordatoLogsPropertyView(List<AuditParameter> data)
        {
            this.data = data;
        }

        #region Message Properties

        [Required(ErrorMessage = "[McAfeeProductCode] is required")]
        [StringLength(250, ErrorMessage = "[McAfeeProductCode] must be 250 chars or less.")]
        public virtual string McAfeeProductCode
        {
            get
            {
                // Records the name once before reading. This check is case-sensitive while most
                // other getters check case-insensitively, but either way the name added is the
                // exact key the getter reads.
                if (!usedData.Contains("McAfeeProductCode"))
                {
                    usedData.Add("McAfeeProductCode");
                }

                return this["McAfeeProductCode"];
            }
            set
            {
                this["McAfeeProductCode"] = value;
            }
        }

        [Required(ErrorMessage = "[ProductName] is required")]
        [StringLength(250, ErrorMessage = "[ProductName] must be 250 chars or less.")]
        public virtual string ProductName
        {
            get
            {
                if (!usedData.Contains("ProductName", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("ProductName");
                }

                return this["ProductName"];
            }
            set
            {
                this["ProductName"] = value;
            }
        }

        [Required(ErrorMessage = "[ProductVersion] is required")]
        [StringLength(250, ErrorMessage = "[ProductVersion] must be 250 chars or less.")]
        public virtual string ProductVersion
        {
            get
            {
                if (!usedData.Contains("ProductVersion", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("ProductVersion");
                }

                return this["ProductVersion"];
            }
            set
            {
                this["ProductVersion"] = value;
            }
        }

        /// <summary>
        /// Plain auto-property, not backed by the parameter list: it is never read from or written
        /// to data and never recorded in usedData. Because it is [Required], TryValidate fails
        /// until it holds a non-empty value on this object.
        /// </summary>
        [Required(ErrorMessage = "[ThreatName] is required")]
        [StringLength(128, ErrorMessage="[ThreatName] must be 128 chars or less.")]
        public string ThreatName { get; set; }

        [StringLength(250, ErrorMessage = "[MachineName] must be 250 chars or less.")]
        public virtual string MachineName
        {
            get
            {
                if (!usedData.Contains("MachineName", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("MachineName");
                }

                return this["MachineName"];
            }
            set
            {
                this["MachineName"] = value;
            }
        }

        [StringLength(250, ErrorMessage = "[MachineIPv4] must be 250 chars or less.")]
        public virtual string MachineIPv4
        {
            get
            {
                // The backing key is IPV4, not the property name, so the indexer finds a parameter
                // called IPV4 or ipv4. That raw parameter also stays out of Entries, which matches
                // property names exactly.
                if (!usedData.Contains("IPV4", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("IPV4");
                }

                return this["IPV4"];
            }
            set
            {
                this["IPV4"] = value;
            }
        }

        [StringLength(250, ErrorMessage = "[MachineIPv6] must be 250 chars or less.")]
        public virtual string MachineIPv6
        {
            get
            {
                if (!usedData.Contains("IPV6", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("IPV6");
                }

                return this["IPV6"];
            }
            set
            {
                this["IPV6"] = value;
            }
        }

        [StringLength(250, ErrorMessage = "[MachineOS] must be 250 chars or less.")]
        public virtual string MachineOS
        {
            get
            {
                // Also marks OS as used, so a parameter of that exact name is left out of
                // UnusedEntries, although only the MachineOS value is returned.
                if (!usedData.Contains("MachineOS"))
                {
                    usedData.Add("MachineOS");
                    usedData.Add("OS");
                }

                return this["MachineOS"];
            }
            set
            {
                this["MachineOS"] = value;
            }
        }

        [StringLength(250, ErrorMessage = "[UserName] must be 250 chars or less.")]
        public virtual string UserName
        {
            get
            {
                if (!usedData.Contains("User", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("User");
                }

                return this["User"];
            }
            set
            {
                this["User"] = value;
            }
        }

        [StringLength(1024, ErrorMessage = "[ConfigurationFile] must be 1024 chars or less.")]
        public virtual string ConfigurationFile
        {
            get
            {
                if (!usedData.Contains("Configuration", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("Configuration");
                }

                return this["Configuration"];
            }
            set
            {
                this["Configuration"] = value;
            }
        }

        public virtual DateTime? EventGMTime
        {
            get
            {
                // Records both DateTime, the key actually read, and EventGMTime, so neither exact
                // name shows up in UnusedEntries.
                if (!usedData.Contains("DateTime", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("DateTime");
                    usedData.Add("EventGMTime");
                }

                DateTime dateTime;
                // Parses with the current culture's rules; a missing or unparsable value gives
                // null instead of throwing.
                if (DateTime.TryParse(this["DateTime"], out dateTime))
                {
                    return dateTime;
                }

                return null;
            }
            set
            {
                // Stores the DateTime's ToString text in the current culture, which the getter's
                // TryParse reads back under the same culture. Null is stored as a null value
                // rather than removing the parameter.
                if (value.HasValue)
                {
                    this["DateTime"] = value.ToString();
                }
                else
                {
                    this["DateTime"] = null;
                }
            }
        }

        [StringLength(250, ErrorMessage = "[Event] must be 250 chars or less.")]
        public virtual string Event
        {
            get
            {
                if (!usedData.Contains("Event", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("Event");
                }

                return this["Event"];
            }
            set
            {
                this["Event"] = value;
            }
        }

        public virtual int? EventID
        {
            get
            {
                if (!usedData.Contains("EventId", StringComparer.OrdinalIgnoreCase))
                {
                    // Both spellings are recorded because UnusedEntries compares names
                    // case-sensitively; the indexer read below matches either one.
                    usedData.Add("EventId");
                    usedData.Add("EventID");
                }

                int eventId;
                // A stored "17" yields 17; text such as "abc", a number outside the int range or a
                // missing parameter yields null.
                if (int.TryParse(this["EventId"], out eventId))
                {
                    return eventId;
                }

                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    this["EventId"] = value.ToString();
                }
                else
                {
                    this["EventId"] = null;
                }
            }
        }

        /// <summary>
        /// Like ThreatName, an auto-property held only on this object and never taken from or
        /// written to the parameter list.
        /// </summary>
        [StringLength(250, ErrorMessage = "[Severity] must be 250 chars or less.")]
        public virtual string Severity { get; set; }

        public virtual string Path
        {
            get
            {
                if (!usedData.Contains("Path", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("Path");
                }

                var val = this["Path"];
                // Caps long paths at 1024 characters without a validation error. A 1500-character
                // path becomes its first 1021 characters plus "...", and one of exactly 1024
                // characters is cut the same way, to the same total length. Null or empty values
                // pass through unchanged.
                if (!string.IsNullOrEmpty(val))
                {
                    if (val.Length >= 1024)
                    {
                        val = val.Substring(0, 1021) + "...";
                    }
                }

                return val;
            }
            set
            {
                this["Path"] = value;
            }
        }

        [StringLength(1024, ErrorMessage = "[EmailSender] must be 1024 chars or less.")]
        public virtual string EmailSender
        {
            get
            {
                if (!usedData.Contains("Sender", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("Sender");
                }

                return this["Sender"];
            }
            set
            {
                this["Sender"] = value;
            }
        }

        public virtual string RecipientTo
        {
            get
            {
                // All three recipient properties record the same Recipients group name; the check
                // keeps it from being added more than once.
                if (!usedData.Contains("Recipients", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("Recipients");
                }

                // Only addresses whose RecipientType equals To, ignoring case, are joined here.
                return FormatRecipients("To");
            }
            // Writes are discarded; the value is always rebuilt from the Recipients group in data.
            set { /*Ignore this*/ }
        }

        public virtual string RecipientCC
        {
            get
            {
                if (!usedData.Contains("Recipients", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("Recipients");
                }

                return FormatRecipients("CC");
            }
            set { /*Ignore this*/ }
        }

        public virtual string RecipientBCC
        {
            get
            {
                if (!usedData.Contains("Recipients", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("Recipients");
                }

                return FormatRecipients("BCC");
            }
            set { /*Ignore this*/ }
        }

        public virtual string Attachment
        {
            get
            {
                if (!usedData.Contains("Attachments", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("Attachments");
                }

                List<string> attachments = new List<string>();
                // Only the first parameter named Attachments, ignoring case, is searched; if there
                // is none the result is an empty string.
                var attachmentGroup = data.FirstOrDefault(p => string.Equals("Attachments", p.Name, StringComparison.OrdinalIgnoreCase));
                if (attachmentGroup != null)
                {
                    foreach (var attachment in attachmentGroup.Filter("Attachment"))
                    {
                        // Children without a Name value are skipped rather than leaving an empty
                        // slot in the joined string.
                        var name = attachment.GetValueOf("Name", null);
                        if (name != null)
                        {
                            attachments.Add(name);
                        }
                    }
                }

                // For example, the names a.pdf and b.txt give "a.pdf;b.txt". A joined string of
                // 1024 or more characters is cut to 1021 characters plus "...".
                string val = string.Join(";", attachments);
                if (val.Length >= 1024)
                {
                    val = val.Substring(0, 1021) + "...";
                }

                return val;
            }
            set { /*Ignore this*/ }
        }

        public virtual string Justification
        {
            get
            {
                if (!usedData.Contains("Justification", StringComparer.OrdinalIgnoreCase))
                {
                    usedData.Add("Justification");
                }

                var val = this["Justification"];
                if (!string.IsNullOrEmpty(val))
                {
                    // The same 1024-character cap as Path, applied when read; the stored value
                    // itself stays at full length.
                    if (val.Length >= 1024)
                    {
                        val = val.Substring(0, 1021) + "...";
                    }
                }

                return val;
            }
            set
            {
                this["Justification"] = value;
            }
        }

        public virtual string Details
        {
            get
            {
                // Details has no length attribute and no truncation, so any length passes
                // validation and is returned as stored.
                if (!usedData.Contains("Details"))
                {
                    usedData.Add("Details");
                }

                return this["Details"];
            }
            set
            {
                this["Details"] = value;
            }
        }

        [StringLength(250, ErrorMessage = "[Custom1] must be 250 chars or less.")]
        public virtual string Custom1
        {
            get
            {
                // Custom1 to Custom3 use case-sensitive used checks and keys equal to their
                // property names.
                if (!usedData.Contains("Custom1"))
                {
                    usedData.Add("Custom1");
                }

                return this["Custom1"];
            }
            set
            {
                this["Custom1"] = value;
            }
        }

        [StringLength(250, ErrorMessage = "[Custom2] must be 250 chars or less.")]
        public virtual string Custom2
        {
            get
            {
                if (!usedData.Contains("Custom2"))
                {
                    usedData.Add("Custom2");
                }

                return this["Custom2"];
            }
            set
            {
                this["Custom2"] = value;
            }
        }

        [StringLength(250, ErrorMessage = "[Custom3] must be 250 chars or less.")]
        public virtual string Custom3
        {
            get
            {
                if (!usedData.Contains("Custom3"))
                {
                    usedData.Add("Custom3");
                }

                return this["Custom3"];
            }
            set
            {
                this["Custom3"] = value;
            }
        }

        #endregion

        #region Underlying Data Implementations

        /// <summary>
        /// Reads match names case-insensitively and take the first hit. Writes match
        /// case-insensitively too and update that same first match.
        /// </summary>
        protected virtual string this[string key]
        {
            get
            {
                // Returns the first matching parameter's value, or null when no name matches; a
                // matching parameter whose value is null also gives null.
                return data.Where(item => { return string.Equals(item.Name, key, StringComparison.OrdinalIgnoreCase); })
                        .Select(n => n.Value).FirstOrDefault();
            }
            set
            {
                // Updates the first case-insensitive match in place. Only when none exists is a
                // new parameter appended under the key as given, so later parameters with the same
                // name are left untouched.
                if (data.Exists(item => string.Equals(item.Name, key, StringComparison.OrdinalIgnoreCase)))
                {
                    data.First(item => string.Equals(item.Name, key, StringComparison.OrdinalIgnoreCase)).Value = value;
                }
                else
                {
                    data.Add(new AuditParameter(key, value));
                }
            }
        }

        /// <summary>
        /// Exposes the static property-name list so subclasses can read it or override it.
        /// </summary>
        protected virtual IEnumerable<string> KeyNames
        {
            get { return keyNames; }
        }

        /// <summary>
        /// Computed once by reflection when the type is loaded. It holds the public instance
        /// properties declared on this class itself, Entries and UnusedEntries included. It leaves
        /// out subclass additions, the protected indexer and KeyNames.
        /// </summary>
        private static readonly string[] keyNames =
            typeof (McAfeeAuditingNordatoLogsPropertyView).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly)
                .Select(info => info.Name).ToArray();



        public virtual IEnumerable<KeyValuePair<string, string>> Entries
        {
            // Keeps only parameters whose name exactly equals one of those property names, so
            // ProductName appears while parameters stored under keys such as IPV4, User or
            // DateTime do not. The result is a new list that does not follow later changes.
            get { return data.Where(n => keyNames.Contains(n.Name)).Select(entry => new KeyValuePair<string, string>(entry.Name, entry.Value)).ToList(); }
        }

        public virtual IEnumerable<KeyValuePair<string, string>> UnusedEntries
        {
            get
            {
                // Lists parameters with non-empty values that are not yet recorded as used,
                // matching names case-sensitively. Values over 1024 characters are cut to 1021
                // plus "...", while a value of exactly 1024 passes unchanged, unlike in the
                // property getters. The answer depends on which getters ran before.
                return data.Where(n => !usedData.Contains(n.Name) && !string.IsNullOrEmpty(n.Value)).
                    Select(entry => new KeyValuePair<string, string>(entry.Name, entry.Value.Length > 1024 ? entry.Value.Substring(0, 1021) + "..." : entry.Value)).ToList();
            }
        }

        #endregion

        public bool TryValidate(ICollection<ValidationResult> results)
        {
            // A null collection is swapped for a local one, so the errors are dropped and only the
            // returned flag reaches the caller.
            if (results == null)
            {
                results = new Collection<ValidationResult>();
            }

            // Passing true checks every attribute, StringLength included, not just Required.
            // Reading the validated properties runs their getters, which also records their names
            // in usedData.
            var context = new ValidationContext(this, null, null);
            return Validator.TryValidateObject(this, context, results, true);
        }

        private string FormatRecipients(string recipientType)
        {
            List<string> recipientLists = new List<string>();
            // Follows the attachment lookup: the first Recipients parameter, then each Recipient
            // child that has an Address.
            var attachmentGroup = data.FirstOrDefault(p => string.Equals("Recipients", p.Name, StringComparison.OrdinalIgnoreCase));
            if (attachmentGroup != null)
            {
                foreach (var attachment in attachmentGroup.Filter("Recipient"))
                {
                    var type = attachment.GetValueOf("RecipientType", null);
                    var address = attachment.GetValueOf("Address", null);
                    // A recipient with no RecipientType never matches. For example, recipients
                    // typed to, CC and To give RecipientTo two addresses joined by a semicolon.
                    if (address != null && string.Equals(type, recipientType, StringComparison.OrdinalIgnoreCase))
                    {
                        recipientLists.Add(address);
                    }
                }
            }

            return string.Join(";", recipientLists);
        }
    }
}
