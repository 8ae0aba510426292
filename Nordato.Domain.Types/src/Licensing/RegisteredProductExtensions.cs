/*
 * Attaches descriptive data to RegisteredProduct instances without changing that class: short
 * name, display name, parent, app-settings visibility and a linked NordatoProduct. This data lives
 * in a ProductInfo kept per product in a shared runtime registry keyed by the product. Setters
 * create and register a ProductInfo on first use and return the product, so calls can be chained.
 * Getters build a throwaway empty ProductInfo when none is registered, so they return null or
 * false instead of failing. Each lookup first makes sure the well known products are initialized.
 */
using System.Linq;
using Nordato.Domain.Types.Helpers;

namespace Nordato.Domain.Types.Licensing
{
    public static class RegisteredProductExtensions
    {
        /// <summary>
        /// This is the shared RuntimeRegistry instance and holds at most one ProductInfo per
        /// product key.
        /// </summary>
        private static RuntimeRegistry<RegisteredProduct, ProductInfo> productInfoRegistry;

        static RegisteredProductExtensions()
        {
            productInfoRegistry = RuntimeRegistry<RegisteredProduct, ProductInfo>.Instance;
        }

        /// <summary>
        /// Returns the registered info, or null if there is none and createIfMissing is false. A
        /// newly created info is stored only when registerIfMissing is also true, so getters get a
        /// fresh object with default values that nothing keeps.
        /// </summary>
        internal static ProductInfo GetProductInfo(
            this RegisteredProduct instance,
            bool createIfMissing = false,
            bool registerIfMissing = false)
        {
            // Runs the well known product setup before the registry is read, so those products can
            // be found even if nothing else has triggered it yet.
            NordatoProducts.Initialize();

            ProductInfo result;
            productInfoRegistry.TryGet(instance, out result);
            // A null result means TryGet found no entry for this product.
            if (result == null && createIfMissing)
            {
                result = new ProductInfo();
                if (registerIfMissing)
                {
                    productInfoRegistry.Register(instance, result);
                }
            }
            return result;
        }

        //
        // These are the public extensions for adding, removing and fetching data
        //
        public static RegisteredProduct SetShortName(this RegisteredProduct product, string codeGenName)
        {
            // The info must be registered here, or the value would be set on a throwaway object
            // that a later GetShortName never sees.
            GetProductInfo(product, createIfMissing: true, registerIfMissing: true)
                .CodeGenName = codeGenName;
            return product;
        }

        public static string GetShortName(this RegisteredProduct product)
        {
            // For a product that was never set up, this returns null and adds nothing to the
            // registry.
            return product.GetProductInfo(createIfMissing: true)
                .CodeGenName;
        }

        public static RegisteredProduct SetDisplayName(this RegisteredProduct product, string displayName)
        {
            GetProductInfo(product, createIfMissing: true, registerIfMissing: true)
                .DisplayName = displayName;
            return product;
        }
        public static string GetDisplayName(this RegisteredProduct product)
        {
            return product.GetProductInfo(createIfMissing: true)
                .DisplayName;
        }

        /// <summary>
        /// Only the child's info stores the link; the parent records nothing about its children.
        /// </summary>
        public static RegisteredProduct SetAsChildOf(this RegisteredProduct childProduct, RegisteredProduct parentProduct)
        {
            childProduct.GetProductInfo(createIfMissing: true, registerIfMissing: true)
                .ParentProduct = parentProduct;
            return childProduct;
        }

        public static RegisteredProduct GetParent(this RegisteredProduct childProduct)
        {
            return childProduct.GetProductInfo(createIfMissing: true)
                .ParentProduct;
        }

        public static RegisteredProduct SetShowInAppSettings(this RegisteredProduct product, bool show = true)
        {
            GetProductInfo(product, createIfMissing: true, registerIfMissing: true)
                .IsAppSettingDisplayable = show;
            return product;
        }

        /// <summary>
        /// This is false for any product whose info was never registered.
        /// </summary>
        public static bool GetShowInAppSettings(this RegisteredProduct product)
        {
            return product.GetProductInfo(createIfMissing: true)
                .IsAppSettingDisplayable;
        }

        public static RegisteredProduct SetNordatoProduct(this RegisteredProduct product, NordatoProduct? nordatoProduct)
        {
            product.GetProductInfo(createIfMissing: true, registerIfMissing: true)
                .NordatoProduct = nordatoProduct;
            return product;
        }

        public static NordatoProduct? GetNordatoProduct(this RegisteredProduct product)
        {
            return product.GetProductInfo(createIfMissing: true).NordatoProduct;
        }

        /// <summary>
        /// Scans every registry entry and returns the first product linked to this NordatoProduct,
        /// or null if none is linked. If several products share the value, enumeration order
        /// decides which one is returned.
        /// </summary>
        public static RegisteredProduct GetRegisteredProduct(this NordatoProduct instance)
        {
            NordatoProducts.Initialize();

            return
                productInfoRegistry
                .Where(n => n.Value.NordatoProduct == instance)
                .Select(n => n.Key)
                .FirstOrDefault();
        }

        /// <summary>
        /// Returns the string representation of the inner id
        /// for this instance, if it is not null.  Otherwise, returns null.
        /// </summary>
        public static string IdAsString(this RegisteredProduct instance)
        {
            if (instance == null) return null;
            // The "D" format gives hyphenated hex digits without braces, unlike
            // RegisteredProduct.ToString, which uses "B" with braces.
            return instance.Id.ToString("D");
        }

        /// <summary>
        /// Holds the data for one product; unset members stay null or false.
        /// </summary>
        internal class ProductInfo
        {
            public string CodeGenName { get; set; }
            public string DisplayName { get; set; }
            public RegisteredProduct ParentProduct { get; set; }
            public NordatoProduct? NordatoProduct { get; set; }
            public bool IsAppSettingDisplayable { get; set; }
        }

    }
}
