/*
 * Gathers several DtoException instances into one validation failure. Its Message is rebuilt on
 * each read from the default text plus the message of each collected exception, each on its own
 * line, so items added to DtoValidationExceptions later change the text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common
{
    [Serializable]
    public class DtoValidationException : DtoException
    {
        private IList<DtoException> _dtoValidationExceptions;
        private const string DefaultMessage = "A validation error has occurred. Check the Validation Exceptions property for details.";
        
        public DtoValidationException()
            : base(DefaultMessage)
        {

        }

        public DtoValidationException(IList<DtoException> dtoValidationExceptions)
            : base(DefaultMessage)
        {
            DtoValidationExceptions = dtoValidationExceptions;
        }

        /// <summary>
        /// Constructor added to derived exception.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public DtoValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IList<DtoException> DtoValidationExceptions
        {
            // Creates an empty list on first read, so the getter never returns null, even after
            // the parameterless constructor or after assigning null.
            get { return _dtoValidationExceptions ?? (_dtoValidationExceptions = new List<DtoException>()); }
            set { _dtoValidationExceptions = value; }
        }

        public override string Message
        {
            get
            {
                // With two collected errors "A" and "B", the result is the default text, newline,
                // "A", newline, "B", newline.
                var buffer = new StringBuilder(base.Message + Environment.NewLine);
                foreach (var dtoException in DtoValidationExceptions)
                {
                    buffer.Append(dtoException.Message + Environment.NewLine);
                }

                return buffer.ToString();
            }
        }
    }
}
