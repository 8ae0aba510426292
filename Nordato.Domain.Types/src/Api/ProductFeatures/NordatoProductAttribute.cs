/*
 * Tags a class with one NordatoProduct value, which only the constructor sets.
 */
using System;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    public class NordatoProductAttribute : Attribute
    {
        public NordatoProduct NordatoProduct { get; private set; }
        public NordatoProductAttribute(NordatoProduct nordatoProduct)
        {
            NordatoProduct = nordatoProduct;
        }
    }
}
