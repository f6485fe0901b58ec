/*
 * Maps an entity type to a database table using reflection. GetTableName returns the Name of the
 * first TableAttribute, or the class name if there is none. GetColumns yields one Column per
 * public property without NotMapped, carrying its database name, model name, and key and
 * auto-increment flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Core.MsSQL
{
    public class Annotations<TEntity> where TEntity : class, new()
    {
        public string GetTableName()
        {
            Type type = typeof(TEntity);

            // Passing true for inherit means a TableAttribute declared on a base class also
            // counts.
            object[] attributes = type.GetCustomAttributes(typeof(TableAttribute), true);

            if (attributes.Length > 0)
            {
                return ((TableAttribute)attributes[0]).Name;
            }

            return type.Name;
        }

        public IEnumerable<Column> GetColumns()
        {
            // Iteration is lazy, so properties are read only as the caller enumerates, and the
            // empty-name exception below surfaces during enumeration rather than at the call.
            foreach (System.Reflection.PropertyInfo memberInfo in typeof(TEntity).GetProperties())
            {
                object[] attributes = memberInfo.GetCustomAttributes(true);

                bool isNotMapped = attributes.OfType<NotMappedAttribute>().Any();

                if (isNotMapped) continue;

                ColumnAttribute[] columnAttributes = attributes.OfType<ColumnAttribute>().ToArray();

                string nameInModel =memberInfo.Name;
                string nameInDatabase = memberInfo.Name;
                if (columnAttributes.Length > 0)
                {
                    ColumnAttribute columnAttribute = columnAttributes.First();

                    if (string.IsNullOrWhiteSpace(columnAttribute.Name))
                    {
                        throw new InvalidOperationException(memberInfo.Name + " has an empty ColumnAttribute property 'Name'");
                    }

                    nameInDatabase = columnAttribute.Name;
                }

                Column column = new Column(nameInDatabase, nameInModel)
                {
                    IsKey = attributes.OfType<KeyAttribute>().Any(),
                    IsAutoIncrement = attributes.OfType<AutoIncrementAttribute>().Any(),
                };

                yield return column;
            }
        }
    }
}
