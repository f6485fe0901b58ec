/*
 * Pairs a SQL parameter name with its value and rejects a null for either, so a SQL NULL has to be
 * passed as DBNull.Value.
 */
using System;

namespace SOLRETOR.URETIM3.API.Core.MsSQL
{
    // Sql parametresini temsil eden model
    public class DbParameter
    {
        public string Name { get; set; }
        public object Value { get; set; }

        public DbParameter(string name, object value)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            if (value == null)
                throw new ArgumentNullException(nameof(value));

            Name = name;
            Value = value;
        }
    }
}
