namespace Nordato.Bus
{
    /// <summary>Marker for everything that travels over the bus.</summary>
    public interface IBusMessage
    {
    }

    /// <summary>Marker for a message that asks one handler to act (Send).</summary>
    public interface IBusCommand : IBusMessage
    {
    }

    /// <summary>Marker for a message that tells subscribers something happened (Publish).</summary>
    public interface IBusEvent : IBusMessage
    {
    }
}
