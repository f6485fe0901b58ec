using System.Collections.Generic;
using System.Linq;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using SOLRETOR.URETIM3.API.DataAccess;

namespace SOLRETOR.URETIM3.API.Business
{
    public class RotaDatabase:DatabaseBaseUretim
    {
        /*
sınıfın ihtiyaç duyduğu olan tüm nesneleri veya başka sınıfı constructor aracılığı ile alır
IoC-Inversion of Control DI-Depedency Injection
         */
        public RotaDatabase(string database) : base(database)
        {
        }

        public List<Rota> Rotalar()
        {
            // Returns every route with no filter.
            return Database.GetTable<Rota>().Select().ToList();
        }
        public Rota Rota(int rotaId)
        {
            // Yields null when no route has this id.
            return Database.GetTable<Rota>().Select().Where("Id = @rotaId", new DbParameter("@rotaId", rotaId)).ToList().FirstOrDefault();
        }

    }
}
