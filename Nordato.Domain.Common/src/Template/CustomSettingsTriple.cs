namespace Nordato.Domain.Common.Template
{
    using System;

    /// <summary>
    /// Container class whose objects are used to send around in arrays to indicate the a Global or Host specific value
    /// for a particular Integration Point (Category/Name)/SetDataType.
    /// </summary>
    [Serializable]
    public class CustomSettingsTriple
    {
        /// <summary>
        /// Values are stored as given; nulls are not rejected.
        /// </summary>
        public CustomSettingsTriple(string category, string name, string value)
        {
            this.Category = category;
            this.Name = name;
            this.Value = value;
        }

        public string Category { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
