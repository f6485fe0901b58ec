/*
 * Loads every LOGOFirma and every LOGODonem with two full table reads. It then appends to each
 * firm's Donemler the LOGODonem rows whose FirmaNumarasi equals the firm's. Rows that match no
 * firm appear nowhere in the result.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.DataAccess;
using System.Collections.Generic;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Business
{
    public class LOGODatabase : DatabaseBaseLOGO
    {
        public List<LOGOFirma> Firmalar()
        {
            var donemler = Donemler();

            var firmalar = Database.GetTable<LOGOFirma>().Select().ToList();

            firmalar.ForEach(firma =>
            {
                firma.Donemler.AddRange(donemler.Where(donem => donem.FirmaNumarasi == firma.FirmaNumarasi));
            });

            return firmalar;
        }

        public List<LOGODonem> Donemler()
        {
            return Database.GetTable<LOGODonem>().Select().ToList();
        }
    }
}
