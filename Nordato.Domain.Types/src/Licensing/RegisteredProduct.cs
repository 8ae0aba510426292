using System;
using System.Linq;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Properties;
using System.Diagnostics.CodeAnalysis;
using Nordato.Domain.Types.Helpers;


namespace Nordato.Domain.Types.Licensing
{
    /// <summary>
    /// A well known product identified by a guid.
    /// 
    /// This also has two methods for adding and fetching instances.  If you extend the
    /// functionality of this for your own product, call Register to create an instance
    /// and store it.  Then call Parse to convert a guid string to an instance.
    /// 
    /// Two instances of this type are considered equal if their id guids are equal.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/licensing")]
    public sealed class RegisteredProduct
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RegisteredProduct() { }

        /// <summary>
        /// Constructor
        /// </summary>
        public RegisteredProduct(Guid value)
        {
            // Sets the field directly, so the Id setter can still be called once later.
            this.id = value;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RegisteredProduct(String id)
            : this(new Guid(id))
        { }


        /// <summary>
        /// Gets the registry.
        /// </summary>
        public static IRegistry<Guid, RegisteredProduct> Registry
        {
            // The shared registry of all instances created through Register.
            get { return registry; }
        }

        /// <summary>
        /// Used to track all registered instances
        /// </summary>
        private static RuntimeRegistry<Guid, RegisteredProduct> registry;

        /// <summary>
        /// Gets the Id for this instance
        /// </summary>
        [DataMember]
        public Guid Id
        {
            get { return this.id; }
            set
            {
                // Locking on the type object serializes all Id sets across every instance.
                lock (typeof(RegisteredProduct))
                {
                    // Id can be assigned once only. The first set through the property succeeds
                    // even if a constructor already supplied the id.
                    if (this.isSet)
                    {
                        throw new InvalidOperationException(string.Format(ErrorMessages.ValueCanOnlyBeSetOnceOnProperty_0_, "Id"));
                    }
                    this.isSet = true;
                    this.id = value;
                }
            }
        }

        private Guid id;
        private bool isSet;


        /// <summary>
        /// The static constructor must assign the registry before Initialize runs. Initialize may
        /// register products, and registration uses this field.
        /// </summary>
        static RegisteredProduct()
        {
            // Get the registered products from the shared registry and make sure
            // the well known products are initialized.
            registry = RuntimeRegistry<Guid, RegisteredProduct>.Instance;
            NordatoProducts.Initialize();
        }

        /// <summary>
        /// Creates a RegisteredProduct for the product id and adds it to the registry.
        /// </summary>
        /// <param name="product">The Guid string</param>
        /// <returns>The new RegisteredProduct</returns>
        /// <exception cref="FormatException">Thrown if the product param is not a valid guid</exception>
        public static RegisteredProduct Register(String product)
        {
            // Throws FormatException for text that is not a Guid, before anything is registered.
            Guid guidValue = new System.Guid(product);
            RegisteredProduct instance = new RegisteredProduct(product);
            // What happens on a duplicate id depends on the registry's Register method.
            registry.Register(guidValue, instance);
            return instance;
        }

        /// <summary>
        /// This converts a string that is formatted like a typical Guid into 
        /// a new RegisteredProduct with that id.  
        /// Returns null if the string holds Guid.Empty.
        /// </summary>
        /// <param name="input">The Guid string</param>
        /// <returns>The RegisteredProduct represented by the string content</returns>
        /// <exception cref="FormatException">Thrown if a guid cannot be parsed from the string</exception>
        static public RegisteredProduct Parse(String input)
        {
            Guid guid;
            if (Guid.TryParse(input, out guid))
            {
                // An all-zero Guid maps to null, not to a product. The result is a new,
                // unregistered instance.
                if (guid == Guid.Empty) return null;
                else return new RegisteredProduct(guid);
            }
            else
            {
                throw new FormatException(ErrorMessages.InvalidFormatProductId);
            }
        }

        /// <summary>
        /// Returns a boolean value indicating whether this instance has been registered.
        /// </summary>
        public bool IsRegistered
        {
            get
            {
                // Uses Equals, so any instance with a registered id counts, not only the one
                // stored in the registry.
                return registry.Select(pair => pair.Value).Contains(this);
            }
        }

        /// <summary>
        /// Two instances of this type are considered equal if 
        /// their id guids are equal
        /// </summary>
        /// <param name="obj">Any object</param>
        /// <returns>Whether they are equal</returns>
        public override bool Equals(object obj)
        {
            RegisteredProduct itemGuid = obj as RegisteredProduct;
            if (itemGuid == null) return false;
            // Compares ids only. Display names and other details held in the extension registry
            // are ignored.
            return Id.Equals(itemGuid.id);
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }

        public override string ToString()
        {
            // "B" gives the braced form, for example "{xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}".
            return id.ToString("B");
        }

    }
}
