using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SOLRETOR.URETIM3.API.Core.MsSQL
{
    // SQL sorgusunda kullanılacak parametre değerlerini hazırlamak için oluşturulmuş sınıf
    public class DataProvider<TEntity> where TEntity : class, new()
    {
        /// <summary>
        /// This is an iterator, so nothing runs until the result is enumerated. Even the null check
        /// on entity is deferred until then.
        /// </summary>
        public IEnumerable<Parameter> GetData(TEntity entity)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            var propArray = typeof(TEntity).GetProperties();

            // annotation sınıfından bir nesne oluşturuyoruz.
            var annotation = new Annotations<TEntity>();
            // annotation modeli üzerinden column listesini enumarable ile aldık.
            var columns = annotation.GetColumns();
            // bu enumarable üzerindeki herbir elemanı tararız.
            // elemanın IsAutoIncrement property'si false ise, data provider sonuçlarına yansıtacağız.
            // IsAutoIncrement property'si false değil ise, kod bloğu bir üst iteration'a gidecek.  
            foreach (var column in columns)
            {
                // Auto-increment columns are never sent as parameters.
                if (column.IsAutoIncrement)
                    continue;

                // Column nesnesinden faydalanarak insert sorgusu için Parameter modeli oluşturduk.
                // Parameter sınıfı SqlName, CSharpName, Value olarak düzenlendi.
                // geriye döndürülen parametre modeli insert sorgusundaki parametrelere değer gönderemkte kullanılacaktır.
                object value =
                    propArray.Where(p => p.Name == column.CSharpName).First().GetValue(entity);
                // A null property value becomes DBNull.Value because Parameter throws on null. The
                // lookup above throws if no property matches the column's CSharpName.
                Parameter parameter = new Parameter(column.SqlName, column.CSharpName, value ?? DBNull.Value);
                yield return parameter;
            }
        }
    }
}
