/*
 * Updates the control quantities of defined packages and reads the package defined for a
 * production or a project. The update runs all rows in one transaction, so either every package is
 * changed or none is. The reads return a list, but their SQL selects at most one package; the
 * contents of each package read are then loaded in a separate query.
 */
using System;
using System.Collections.Generic;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Models;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using PaketlemeViewModels = SOLRETOR.URETIM3.API.Core.Models;

namespace SOLRETOR.URETIM3.API.Business
{
    public class PaketlemeDatabase : DatabaseBaseUretim
    {
        public PaketlemeDatabase(string database) : base(database) { }

        public void KontrolMiktarilariniGuncelle(List<TanimliPaketViewModel> tanimliPaketler)
        {
            // Every update below runs on this transaction; nothing is kept unless all of them
            // succeed.
            using (var transaction = Database.BeginTransaction())
            {
                try
                {
                    string sql = @"UPDATE TANIMLIPAKET SET KontrolMiktari=@KontrolMiktari WHERE ID=@Id";

                    foreach (var paket in tanimliPaketler)
                    {
                        // An invalid Id stops the whole batch, and the catch below undoes updates
                        // already made for earlier packages.
                        if (paket.Id <= 0)
                            throw new ArgumentOutOfRangeException($"Id (Id -> {paket.Id}) geçersiz.");

                        DbParameter idParam = new DbParameter(nameof(paket.Id), paket.Id),
                                    miktarParam = new DbParameter(nameof(paket.KontrolMiktari), paket.KontrolMiktari);

                        int result = transaction.ExecuteNonQuery(sql, idParam, miktarParam);

                        // Exactly one row must change per package; zero means no TANIMLIPAKET row
                        // has that Id.
                        if (result != 1)
                            throw new CriticalSqlResultException($"[RuntimeTanimliPaket -> Identity:{paket.Id}] Kayıt(ları) güncellenmedi.");
                    }

                    // An empty list reaches this point with no updates and commits nothing.
                    transaction.Commit();
                }
                catch
                {
                    // The exception is thrown again after the rollback, so callers still see the
                    // original failure.
                    transaction.Rollback();
                    throw;
                }
            }
        }

        public List<TanimliPaketViewModel> UretimeTanimliPaketleriAl(int uretimId)
        {
            if (uretimId <= 0)
                throw new ArgumentOutOfRangeException("Üretim Id-si geçersiz.");

            // TOP(1) limits the result to a single package for the production, even if several are
            // defined. The id has been checked as positive before it is inserted into the text.
            string sql = @"SELECT TOP(1) ID AS Id,PAKETID AS PaketId,PAKETBIRIMI AS PaketBirimi,KontrolMiktari FROM TANIMLIPAKET WHERE UretimId=" + uretimId.ToString();

            var paketler = Database.Read<TanimliPaketViewModel>(sql);

            foreach (var paket in paketler)
                paket.Icerikler = Database.GetTable<TanimliPaketIcerik>().Select().Where($"TPID={paket.Id}").ToList();

            return paketler;
        }

        public List<TanimliPaketViewModel> ProjeyeTanimliPaketleriAl(int projeId)
        {
            if (projeId <= 0)
                throw new ArgumentOutOfRangeException("Proje Id-si geçersiz.");

            // Same as the production lookup, but keyed by ProjeId.
            string sql = string.Format(@"SELECT TOP(1) ID AS Id,PAKETID AS PaketId,PAKETBIRIMI AS PaketBirimi,KontrolMiktari FROM TANIMLIPAKET WHERE ProjeId={0}", projeId);

            var paketler = Database.Read<TanimliPaketViewModel>(sql);

            foreach (var paket in paketler)
                paket.Icerikler = Database.GetTable<TanimliPaketIcerik>().Select().Where($"TPID={paket.Id}").ToList();

            return paketler;
        }
    }
}
