/*
 * Encrypts or decrypts from an input path to an output path, taking settings from an
 * IDataContainer.
 */
namespace Nordato.Plugin.Interface
{
    public interface IEncryptFile
    {
        OperationResult Encrypt(string input, string output, IDataContainer data);
        OperationResult Decrypt(string input, string output, IDataContainer data);
    }
}
