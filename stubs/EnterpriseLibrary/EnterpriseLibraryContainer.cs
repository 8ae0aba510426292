// Stand-in for Enterprise Library's EnterpriseLibraryContainer (Microsoft.Practices.EnterpriseLibrary.Common.Configuration).
// Only the member the callers use (Current) is given. It hands on to CommonServiceLocator 2.0.5: a locator set here
// wins; otherwise the one installed with ServiceLocator.SetLocatorProvider is used.
using CommonServiceLocator;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public static class EnterpriseLibraryContainer
    {
        private static IServiceLocator current;

        /// <summary>
        /// The container that serves instances; falls back to <see cref="ServiceLocator.Current"/>.
        /// </summary>
        public static IServiceLocator Current
        {
            get { return current ?? ServiceLocator.Current; }
            set { current = value; }
        }
    }
}
