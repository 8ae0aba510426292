/*
 * A disposable context that hands out objects looked up by their type.
 */
namespace Nordato.Runtime
{
    using System;

    public interface IRuntimeContext : IDisposable
    {
        T Get<T>() where T : class;
    }
}
