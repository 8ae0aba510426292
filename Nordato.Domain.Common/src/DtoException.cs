/*
 * Base exception for DTO errors that can carry the offending DTO and the name of the failing
 * property alongside the message. Both are set only by the constructors that take them and stay
 * null otherwise. The serialization constructor hands info to the base and reads neither of them
 * back.
 */
using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common
{
	[Serializable]
    public class DtoException : NordatoDomainException
    {
        private DtoBase _dto;
        private string _propertyName;

        public DtoException()
        {

        }

        public DtoException(String message)
            : base(message)
        {

        }
        
        public DtoException(DtoBase dto, String message)
            : base(message)
        {
            Dto = dto;
        }

        /// <summary>
        /// PropertyName is left null by every other constructor.
        /// </summary>
        public DtoException(DtoBase dto, String propertyName, String message)
            : base(message)
        {
            Dto = dto;
            PropertyName = propertyName;
        }

        public DtoException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        
        /// <summary>
        /// Constructor added to derived exception.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public DtoException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        

        public DtoBase Dto
        {
            get { return _dto; }
            // Private setters fix Dto and PropertyName once construction ends.
            private set { _dto = value; }
        }

        public string PropertyName
        {
            get { return _propertyName; }
            private set { _propertyName = value; }
        }
    }
}
