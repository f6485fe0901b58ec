/*
 * Holds one column's SQL name, its C# property name and the value to send. DataProvider yields one
 * of these for each column that is not auto-increment.
 */
using System;

namespace SOLRETOR.URETIM3.API.Core.MsSQL
{
    public class Parameter
    {
        public string SqlName { get; set; }
        public string CSharpName { get; set; }
        public object Value { get; set; }

        public Parameter(string sqlName, string csharpName, object value)
        {
            if (sqlName == null)
                throw new ArgumentNullException(nameof(sqlName));

            if (csharpName == null)
                throw new ArgumentNullException(nameof(csharpName));

            // Because a null value throws here, DataProvider passes DBNull.Value in place of a
            // null property value.
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            SqlName = sqlName;
            CSharpName = csharpName;
            Value = value;
        }
    }
}
