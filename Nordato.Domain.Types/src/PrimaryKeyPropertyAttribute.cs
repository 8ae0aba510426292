/*
 * Marker attribute with no data; its presence alone is the information.
 */
using System;

namespace Nordato.Domain.Types
{
    public class PrimaryKeyPropertyAttribute : Attribute
    {
        public PrimaryKeyPropertyAttribute() { } // constructor
    }
}
