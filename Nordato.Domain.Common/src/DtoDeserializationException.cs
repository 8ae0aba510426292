/*
 * Exception for a failed DTO deserialization. It carries a fixed default message and can also
 * carry the exception that caused it.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Common
{
    [Serializable]
    public class DtoDeserializationException : DtoException
    {
        private const string DefaultMessage = "A deserialization error has occurred.";

        public DtoDeserializationException()
            : base(DefaultMessage)
        {
        }

        /// <summary>
        /// The cause's message follows the default text after a newline; a null innerException
        /// throws NullReferenceException here.
        /// </summary>
        public DtoDeserializationException(Exception innerException)
            : base(DefaultMessage + "\n" + innerException.Message, innerException)
        {
        }

        /// <summary>
        /// Constructor added to derived exception.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public DtoDeserializationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

    }
}
