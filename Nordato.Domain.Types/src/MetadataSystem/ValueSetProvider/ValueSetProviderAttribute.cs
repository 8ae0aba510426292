namespace Nordato.Domain.Types.MetadataSystem.ValueSetProvider
{
    using System;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ValueSetProviderAttribute : Attribute
    {
        private readonly Guid identifier;

        /// <summary>
        /// The string must be valid Guid text; otherwise FormatException is thrown when the
        /// attribute is instantiated by reflection.
        /// </summary>
        public ValueSetProviderAttribute( string identifier ){ this.identifier = new Guid(identifier); }

        public Guid Id { get{ return this.identifier; } }
    }
}
