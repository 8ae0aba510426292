namespace Nordato.Runtime
{
    using System.Security.Cryptography;
    using System.ServiceModel;

    /// <summary>
    /// A helper class used to store runtime context specific details 
    /// e.g. the operation Id for forwarding onto a server as a message header
    /// </summary>
    public class RuntimeOperationContext
    {
        #region Fields and Properties

        private static RuntimeOperationContext context;
        private static readonly object SyncLock = new object();

        /// <summary>
        /// The operation Id.  This Id is used to uniquely identify client service
        /// calls to the server
        /// </summary>
        private string operationId;

        #endregion

        #region Constructors

        private RuntimeOperationContext()
        {
            // Enforced Singleton instantiation of the RuntimeOperationContext
        }

        #endregion


        #region Methods

        /// <summary>
        /// Replaces any existing id header so a request never carries two copies; does nothing
        /// outside an operation context.
        /// </summary>
        internal static void AddWcfClientOperationIdHeaderIfNeeded()
        {
            if (OperationContext.Current != null && Current.OperationId != null)
            {
                RemoveWcfClientOperationIdHeader();

                // http://msdn.microsoft.com/en-us/library/system.servicemodel.operationcontext.outgoingmessageheaders.aspx
                var msh = new MessageHeader<string>(Current.OperationId);
                // The name and namespace must match those used in
                // RemoveWcfClientOperationIdHeader, or the old header would not be found.
                var untypedMsh = msh.GetUntypedHeader("wcf_client_operation_id", "http://headers.example/ent/ws/1/h/c");

                OperationContext.Current.OutgoingMessageHeaders.Add(untypedMsh);
            }
        }

        internal static void RemoveWcfClientOperationIdHeader()
        {
            if (OperationContext.Current != null)
            {
                // http://msdn.microsoft.com/en-us/library/system.servicemodel.operationcontext.outgoingmessageheaders.aspx
                int index = OperationContext.Current.OutgoingMessageHeaders.FindHeader("wcf_client_operation_id", "http://headers.example/ent/ws/1/h/c");
                // FindHeader returns a negative index when the header is absent.
                if (index >= 0)
                {
                    OperationContext.Current.OutgoingMessageHeaders.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Creates an operation context scope using the given channel
        /// </summary>
        /// <param name="channel">The WCF client channel.</param>
        internal static OperationContextScope CreateOperationContextScope(IClientChannel channel)
        {
            OperationContextScope operationContextScope = null;
            var clientScope = channel as IContextChannel;

            // Returns null when channel is null; the header is added only inside the new scope,
            // which becomes the current context.
            if (channel != null)
            {
                operationContextScope = new OperationContextScope(clientScope);

                AddWcfClientOperationIdHeaderIfNeeded();
            }

            return operationContextScope;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Provides access to the singleton RuntimeOperationContext instance
        /// </summary>
        public static RuntimeOperationContext Current
        {
            get
            {
                // The null check is outside the lock and not repeated inside it, so two threads
                // racing here can each create an instance.
                if (context == null)
                {
                    lock (SyncLock)
                    {
                        context = new RuntimeOperationContext();
                    }
                }

                return context;
            }
        }

        /// <summary>
        /// Gets or sets the operation id.
        /// </summary>
        /// <value>The identifier.</value>
        public string OperationId
        {
            get { return operationId; }
            set
            {
                // Setting an id updates the header of the current operation context at once; null
                // or empty removes it.
                operationId = value;

                if (!string.IsNullOrEmpty(operationId))
                {
                    AddWcfClientOperationIdHeaderIfNeeded();
                }
                else
                {
                    RemoveWcfClientOperationIdHeader();
                }
            }
        }

        #endregion
    }
}
