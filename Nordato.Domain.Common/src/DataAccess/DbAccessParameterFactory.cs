/*
 * Describes one named input value for a command. CreateParameter turns it into a parameter of the
 * command's own provider type, and is virtual so subclasses can override it.
 */
namespace Nordato.Domain.Common.DataAccess
{
    using System.Data;

    public class DbAccessParameterFactory
    {
        public DbAccessParameterFactory(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name
        {
            get;
            set;
        }

        public object Value
        {
            get;
            set;
        }

        public virtual IDbDataParameter CreateParameter(IDbCommand dbCommand)
        {
            var parameter = dbCommand.CreateParameter();
            parameter.ParameterName = Name;
            // The value goes through as DBNull.Value when null.
            parameter.Value = Value ?? System.DBNull.Value;
            // A null Value is sent as DBNull with no DbType, and a type missing from
            // DatabaseTypeMap throws KeyNotFoundException.
            if (Value != null)
            {
                // A boxed int? holding 5 reports typeof(int) here, which DatabaseTypeMap maps to
                // DbType.Int32.
                parameter.DbType = DatabaseTypeMap.GetDbTypeFor(Value.GetType());
            }
            // Every parameter this factory creates is input-only.
            parameter.Direction = ParameterDirection.Input;
            return parameter;
        }
    }
}
