/*
 * Carries a connection string together with its ADO.NET provider name.
 */
namespace Nordato.Domain.Common.DataAccess
{
    public class DataProviderConnectionString
    {
        public string ConnectionString
        {
            get; set; }

        public string Provider
        {
            get; set; }
    }
}
