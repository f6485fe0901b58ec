/*
 * Reads and adds operation movement records through the table accessor inherited from
 * DatabaseBaseUretim. The filtered listing starts from the whole table and adds one parameterized
 * condition for each filter value that is set. The latest-record lookup narrows rows in SQL by
 * production, operation and sequence, then picks one in memory.
 */
using System.Collections.Generic;
using System.Linq;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;

namespace SOLRETOR.URETIM3.API.Business
{
    public class OperasyonHareketiDatabase : DatabaseBaseUretim
    {
        public OperasyonHareketiDatabase(string database) : base(database) { }

        public List<OperasyonHareketi> OperasyonHareketleri(OperasyonHareketiParametreleri parametreler)
        {
            var query = Database.GetTable<OperasyonHareketi>().Select();

            // Each filter is optional, so with every filter value null the query has no conditions
            // and returns the whole table.
            if (parametreler.UretimId.HasValue)
                query = query.Where($"URTREF = @{nameof(parametreler.UretimId)}", new DbParameter(nameof(parametreler.UretimId), parametreler.UretimId.Value));

            if (parametreler.IstasyonId.HasValue)
                query = query.Where($"ISTID = @{nameof(parametreler.IstasyonId)}", new DbParameter(nameof(parametreler.IstasyonId), parametreler.IstasyonId.Value));

            if (parametreler.RotaId.HasValue)
                query = query.Where($"ROTAID = @{nameof(parametreler.RotaId)}", new DbParameter(nameof(parametreler.RotaId), parametreler.RotaId.Value));

            if (parametreler.OperasyonId.HasValue)
                query = query.Where($"OPRSID = @{nameof(parametreler.OperasyonId)}", new DbParameter(nameof(parametreler.OperasyonId), parametreler.OperasyonId.Value));

            return query.ToList();
        }

        public bool Ekle(OperasyonHareketi model)
        {
            return Database.Insert(model);
        }

        /// <summary>
        /// Returns null when no record matches the three values.
        /// </summary>
        public OperasyonHareketi SonOperasyonHareketiniAl(int uretimId, int operasyonId, int sira)
        {
            var tumParcaKayitlari = Database.GetTable<OperasyonHareketi>().Select()
                                                                                .Where($"URTREF = @{nameof(uretimId)}", new DbParameter(nameof(uretimId), uretimId))
                                                                                .Where($"OPRSID = @{nameof(operasyonId)}", new DbParameter(nameof(operasyonId), operasyonId))
                                                                                .Where($"OPRSSIRA = @{nameof(sira)}", new DbParameter(nameof(sira), sira))
                                                                                .ToList();

            // Sorting runs in memory on every matching row, newest Tarih first; for two rows with
            // the same Tarih, the higher Id wins.
            return tumParcaKayitlari.OrderByDescending(t => t.Tarih).ThenByDescending(t => t.Id).FirstOrDefault();
        }
    }
}
