/*
 * Attribute that records a parent NordatoProduct value, fixed at construction in a readonly field.
 */
using System;

namespace Nordato.Domain.Types
{
    public class TitusProductParentAttribute : Attribute
    {
        public readonly NordatoProduct ParentProduct;

        public TitusProductParentAttribute(NordatoProduct parentProduct)
        {
            this.ParentProduct = parentProduct;
        }
    }
}
