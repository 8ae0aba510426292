/*
 * Provides one lazily created, process-wide instance whose two GetService overloads pass each
 * request straight to EnterpriseLibraryContainer.Current, so callers resolve services through
 * Instance.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Nordato.Common
{
    public sealed class NordatoServiceLocator
    {
        private static readonly object Lock = new object();
        private static NordatoServiceLocator instance = null;

        private NordatoServiceLocator()
        {
        }

        public static NordatoServiceLocator Instance
        {
            get
            {
                // The lock makes the null check and the creation one atomic step, so concurrent
                // first reads of Instance still create only one object.
                lock (Lock)
                {
                    if (instance == null)
                    {
                        instance = new NordatoServiceLocator();
                    }
                }
                return instance;
            }
        }

        public TService GetService<TService>()
        {
            return EnterpriseLibraryContainer.Current.GetInstance<TService>();
        }

        public TService GetService<TService>(string param)
        {
            return EnterpriseLibraryContainer.Current.GetInstance<TService>(param);
        }

    }
}
