/*
 * Builds MsSQL SELECT and INSERT statement text for TEntity from the column list and table name
 * that Annotations supplies, using one Annotations instance created in the constructor. In insert
 * statements each parameter is named @ plus the SQL column name, the same names that Parameter
 * objects carry in SqlName. Key and auto-increment columns are left out of insert column lists,
 * and the output variant returns the key value through OUTPUT INSERTED.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SOLRETOR.URETIM3.API.Core.MsSQL
{

    // SQL sorgusu hazırlamak için kullanılan query builder sınıfı
    public class QueryBuilder<TEntity> where TEntity : class, new()
    {
        private readonly Annotations<TEntity> _annotated;

        public QueryBuilder()
        {
            _annotated = new Annotations<TEntity>();
        }

        public string CreateSelectQuery()
        {
            // Each column is aliased to its C# name, so for example urun_id with property UrunId
            // gives [urun_id] AS [UrunId] and the result columns match the property names.
            var columns = _annotated.GetColumns().Select(c => "[" + c.SqlName + "] AS [" + c.CSharpName + "]");
            // WITH(NOLOCK) reads without waiting on locks, so the result may include uncommitted
            // rows.
            return "SELECT " + string.Join(", ", columns) + " FROM " + _annotated.GetTableName() + " WITH(NOLOCK)";
        }

        public string CreateInsertQuery()
        {
            var sqlCommand = "INSERT INTO {0} ({1}) VALUES ({2})";
            var tableName = _annotated.GetTableName();
            var columns = new List<string>();
            var parameterNames = new List<string>();

            // Belirlenen script sorgusuna göre Column noktaları değiştirmek için aldığımız column sınıflarını düzenledik.
            foreach (var column in _annotated.GetColumns())
            {
                // A column with either flag set is skipped, so for example columns Id (key), Ad
                // and Kod give INSERT INTO T ([Ad], [Kod]) VALUES (@Ad, @Kod).
                if (!column.IsKey && !column.IsAutoIncrement)
                {
                    columns.Add("[" + column.SqlName + "]");
                    parameterNames.Add("@" + column.SqlName);
                }
            }

            var columnNames = string.Join(", ", columns);
            var columnNamesWithP = string.Join(", ", parameterNames);

            return string.Format(sqlCommand, tableName, columnNames, columnNamesWithP);
        }

        public string CreateInsertQueryWithOutputId()
        {
            var sqlCommand = "INSERT INTO {0} ({1}) OUTPUT (INSERTED.{3}) VALUES ({2})";
            var tableName = _annotated.GetTableName();
            var columns = new List<string>();
            var parameterNames = new List<string>();
            string outputColumn = string.Empty;
            bool hasKey = _annotated.GetColumns().Any(c => c.IsKey);

            foreach (var column in _annotated.GetColumns())
            {
                // The key column is output. Without a key, a column qualifies if its SQL or C# name
                // ends in "Id" (case-sensitive), and the last match in column order wins.
                if (column.IsKey || (!hasKey && (Regex.IsMatch(column.SqlName, "Id$") || Regex.IsMatch(column.CSharpName, "Id$"))))
                {
                    outputColumn = column.SqlName;
                }
                if (!column.IsKey && !column.IsAutoIncrement)
                {
                    columns.Add("[" + column.SqlName + "]");
                    parameterNames.Add("@" + column.SqlName);
                }
            }
            // Without an output column the OUTPUT clause cannot be filled, so the method throws
            // instead of returning the statement text.
            if (outputColumn == string.Empty)
                throw new RMESWebApiException(tableName + " table null key column!");

            var columnNames = string.Join(", ", columns);
            var columnNamesWithP = string.Join(", ", parameterNames);
            // Index 3 fills INSERTED.{3}, so for example key Id gives ... OUTPUT (INSERTED.Id)
            // VALUES (...), and the statement returns the new key as one row.
            return string.Format(sqlCommand, tableName, columnNames, columnNamesWithP, outputColumn);
        }
    }
}
