/*
 * Describes one table column by pairing its SQL name with a C# property name. IsKey and
 * IsAutoIncrement start false and are set after construction. QueryBuilder reads these flags to
 * leave such columns out of insert lists.
 */
using System;

namespace SOLRETOR.URETIM3.API.Core.MsSQL
{
    // Veritabanındaki bir sütunu temsil eden model
    public class Column
    {
        public bool IsKey { get; set; }
        public bool IsAutoIncrement { get; set; }
        /// <summary>
        /// MsSQL sütun adı
        /// </summary>
        public string SqlName { get; set; }
        /// <summary>
        /// C# property ismi
        /// </summary>
        public string CSharpName { get; set; }

        public Column(string sqlName, string csharpName)
        {
            if (sqlName == null)
                throw new ArgumentNullException(nameof(sqlName));

            if (csharpName == null)
                throw new ArgumentNullException(nameof(csharpName));

            // The check is a case-sensitive substring match, so a name like "objectNo" throws but
            // "ObjectNo" passes.
            if (sqlName.Contains("object"))
                throw new ArgumentException("sqlName contains 'object'");

            SqlName = sqlName;
            CSharpName = csharpName;
        }
    }
}
