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
            parameter.Value = Value;
            // A null Value throws NullReferenceException here, and a type missing from
            // DatabaseTypeMap throws KeyNotFoundException.
            parameter.DbType = DatabaseTypeMap.GetDbTypeFor(Value.GetType());
            parameter.Direction = ParameterDirection.Input;
            return parameter;
        }
    }
}
