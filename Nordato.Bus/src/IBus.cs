using System;

namespace Nordato.Bus
{
    public interface IBus
    {
        // Send
        void Send(IBusMessage busMessage);

        /// <summary>
        /// Bypasses sending the message over a remote connection
        /// and ensures that it is only handled by the host
        /// that sends it.
        /// </summary>
        void SendLocal(IBusMessage busMessage);

        // Defer
        void Defer(TimeSpan deferralTimeSpan, IBusMessage busMessage);

        // Publish
        void Publish(IBusMessage busMessage);
        /// <summary>
        /// Publishes by type alone, with no instance supplied.
        /// </summary>
        void Publish<T>();

        // Message Creation
        T CreateInstance<T>();
        /// <summary>
        /// The action receives the new instance so callers can set its properties.
        /// </summary>
        T CreateInstance<T>(Action<T> action);
    }

    /// <summary>
    /// The in modifier makes handlers contravariant, so a handler for a base message type can be
    /// used where a handler for a derived type is expected.
    /// </summary>
    public interface IBusHandler<in T>
        where T : IBusMessage
    {
        void Handle(T message);
    }

    /// <summary>
    /// A bus that can be stopped upon a specific condition being met. This
    /// will allow for components to have a centralized way
    /// of shutting down the bus. The bus is considered
    /// stopped once all messages have stopped processing.
    /// </summary>
    public interface IStoppableBus
    {
        void Shutdown();
    }
}
