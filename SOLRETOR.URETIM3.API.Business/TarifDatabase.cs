using System.Collections.Generic;
using System.Linq;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.DataAccess;

namespace SOLRETOR.URETIM3.API.Business
{
    public class TarifDatabase : DatabaseBaseUretim
    {
        /*
sınıfın ihtiyaç duyduğu olan tüm nesneleri veya başka sınıfı constructor aracılığı ile alır
IoC-Inversion of Control DI-Depedency Injection
         */
        public TarifDatabase(string database) : base(database)
        {
        }


        public List<Tarif> ToList()
        {
            // Returns every recipe with no filter.
            return Database.GetTable<Tarif>().Select().ToList();
        }
    }
}
