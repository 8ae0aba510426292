namespace Nordato.Runtime.Events
{
    using System;

    /// <summary>
    /// The simplest Event Args, just a notification that something completed successfully
    /// </summary>
    public class CompletedEventArgs : EventArgs
    {
    }
}
