/*
 * Plugin settings object that round-trips its state through a string.
 */
namespace Nordato.Plugin.Interface
{
    public interface IDataContainer
    {
        string Serialize();
        void Deserialize(string data);
    }
}
