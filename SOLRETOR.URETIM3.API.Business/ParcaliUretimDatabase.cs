/*
 * Records partial production entries for one production item at one route-operation, and reads
 * back quantity totals from the PURETIM table. Ekle checks the ids and loads the route-operation
 * along with the operation that follows it. It splits an approved quantity between new production,
 * inserted as a row, and rework, written as higher revision quantities on the next operation's
 * records. A rejected quantity becomes a separate row. The read methods sum quantity columns per
 * route-operation and item, and return zero or an empty result when nothing matches.
 */
using SOLRETOR.URETIM3.API.Core;
using SOLRETOR.URETIM3.API.Core.Abstract;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using SOLRETOR.URETIM3.API.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Business
{
    public class ParcaliUretimDatabase : DatabaseBaseUretim
    {
        public ParcaliUretimDatabase(string database) : base(database)
        {
        }

        /// <summary>
        /// Returns every partial production row for the item across all route-operations; Ekle
        /// filters this list by URTROYID itself.
        /// </summary>
        public List<ParcaliUretim> UretimMamulIdIleBul(int mamulId)
        {
            return Database.GetTable<ParcaliUretim>()
                .Select().Where("MAMULID = @UretimMamulId", new DbParameter("UretimMamulId", mamulId)).ToList();
        }

        /// <summary>
        /// Approval and reject quantities may both be given in one call, and each positive one
        /// produces its own insert with the same date, operation and user fields; a quantity of
        /// zero or less skips its part.
        /// </summary>
        public void Ekle(int uretimMamulId, int urtroyId, DateTime tarih, string aciklama,
            double miktarOnay, double miktarRet, string retSebep, string retSebepAciklama, int kullaniciId)
        {
            if (urtroyId <= 0) throw new ArgumentOutOfRangeException("URTROYID");
            if (uretimMamulId <= 0) throw new ArgumentOutOfRangeException("UretimMamulId");
            if (kullaniciId <= 0) throw new ArgumentOutOfRangeException("KullaniciId");

            UretimMamulDatabase uretimMamulDatabase = new UretimMamulDatabase(UretimCalismaVeritabani);
            UretimOperasyonDatabase uretimOperasyonDatabase = new UretimOperasyonDatabase(UretimCalismaVeritabani);
            var rotaOperasyon = uretimOperasyonDatabase.FirstOrDefault(urtroyId);
            if (rotaOperasyon == null) throw new InvalidOperationException(string.Format("Üretim rota operasyon id: {0} bulunamadı", urtroyId));
            // The next operation is the one in the same production reference whose sequence number
            // is exactly one higher; when there is none it stays null and any rework share is not
            // written.
            var sonrakiOperasyon = uretimOperasyonDatabase.UretimOperasyonlari(rotaOperasyon.UretimReferansi)
                .Where(t => t.OperasyonSiraNumarasi == rotaOperasyon.OperasyonSiraNumarasi + 1).FirstOrDefault();
            // Fields shared by both possible inserts; OlusturmaTarihi takes the local clock time.
            var yeni = new ParcaliUretim
            {
                UretimMamulId = uretimMamulId,
                Tarih = tarih,
                Aciklama = aciklama ?? string.Empty,
                IstasyonId = rotaOperasyon.IstasyonId,
                OperasyonId = rotaOperasyon.OperasyonId,
                OperasyonSira = rotaOperasyon.OperasyonSiraNumarasi,
                UretimId = rotaOperasyon.UretimReferansi,
                KullaniciId = kullaniciId,
                OlusturmaTarihi = DateTime.Now,
                URTROYID = urtroyId,
                RevizeEdilenMiktar = 0.0
            };

            // Eğer onay miktarı varsa
            if (miktarOnay > 0)
            {
                var mamul = uretimMamulDatabase.FirstOrDefault(uretimMamulId);
                if (mamul == null) throw new InvalidOperationException(string.Format("Üretim mamul id: {0} bulunamadı", uretimMamulId));
                // Kayıtlı parça üretimlerini bul
                var liste = UretimMamulIdIleBul(uretimMamulId);
                // Outstanding rework is counted only from this operation's own records, as
                // rejected minus already revised quantity.
                var ekliKayitlar = liste.Where(t => t.URTROYID == urtroyId).ToList();
                // Üretilmesi gereken miktar
                var uretilecek = mamul.Miktar - mamul.UretilenMiktar;
                // Tekrar üretilmesi gereken miktar
                var returetilecek = ekliKayitlar.Sum(t => t.MiktarRet.GetValueOrDefault() - t.RevizeEdilenMiktar.GetValueOrDefault());
                // Eğer üretilecek miktar onay miktarına eşit veya büyükse
                if (uretilecek >= miktarOnay)
                {
                    // The whole approval fits in the remaining production, so nothing is treated
                    // as rework.
                    uretilecek = miktarOnay;
                    returetilecek = 0;
                }
                else if (returetilecek >= miktarOnay - uretilecek)
                {
                    // Example: Miktar 10, UretilenMiktar 6, outstanding rework 3 and approval 6
                    // give remaining 4 < 6 and 3 >= 2, so rework becomes 2 and 4 are inserted as
                    // new production.
                    returetilecek = miktarOnay - uretilecek;
                }
                else
                {
                    // Rework cannot absorb the excess, so the rest goes back to production: with
                    // remaining 4, rework 3 and approval 9 this gives 4 + (5 - 3) = 6 produced and
                    // 3 reworked, still adding up to 9.
                    uretilecek = uretilecek + ((miktarOnay - uretilecek) - returetilecek);
                }

                if (uretilecek > 0)
                {
                    // Id is reset so the insert creates a new row; the same object is reused by
                    // the reject insert below.
                    yeni.Id = 0;
                    yeni.MiktarOnay = uretilecek;
                    yeni.RevizeEdilenMiktar = 0;
                    Database.Insert(yeni);
                }
                if (returetilecek > 0 && sonrakiOperasyon != null)
                {
                    var sonrakiOperasyonKayitlari = liste.Where(t => t.URTROYID == sonrakiOperasyon.Id).ToList();
                    // nihai üretilecek listesi
                    foreach (var item in sonrakiOperasyonKayitlari)
                    {
                        // Records are used in list order until the rework quantity runs out, and
                        // each one takes at most its own unrevised reject quantity.
                        if (returetilecek <= 0) break;
                        // Kaydın tekrarlanması gereken miktarı
                        var kayitDaTekrar = item.MiktarRet.GetValueOrDefault() - item.RevizeEdilenMiktar.GetValueOrDefault();
                        // Kayda tekrar yazacağı miktar toplam miktardan küçük olmalı
                        var kayitaKaydedilecek = Math.Min(returetilecek, kayitDaTekrar);
                        // Var olan revize edilen miktara eklenen miktarımızı ekleyelim 
                        var revizeEdilenMiktar = item.RevizeEdilenMiktar.GetValueOrDefault() + kayitaKaydedilecek;
                        // Varolan kaydı güncelleyelim
                        Database.ExecuteNonQuery($"UPDATE PURETIM SET REVIZEMIKTAR = @RevizeEdilenMiktar WHERE ID = {item.Id}",
                            new DbParameter("RevizeEdilenMiktar", revizeEdilenMiktar));
                        returetilecek -= kayitaKaydedilecek;
                    }
                }
            }

            // Eğer ret miktarı varsa
            if (miktarRet > 0)
            {
                // Eksik kontrol edilecek parçayı kaydet
                yeni.Id = 0;
                // Approval is zeroed so the reject row carries only the rejected quantity, even
                // after an approval row was inserted from this object.
                yeni.MiktarOnay = 0;
                yeni.MiktarRet = miktarRet;
                yeni.RetSebep = retSebep;
                yeni.RetAciklama = retSebepAciklama;
                yeni.RevizeEdilenMiktar = 0;
                Database.Insert(yeni);
            }
        }

        public int OperasyonTamamlananMiktarAl(int urtroyId)
        {
            if (urtroyId <= 0) throw new ArgumentOutOfRangeException("URTROYID");
            string query = $@"select SUM(MIKTAR) FROM PURETIM WHERE URTROYID = {urtroyId}";
            var result = Database.ExecuteScalar(query);
            // SUM over no matching rows yields NULL, which arrives as DBNull and is reported as
            // zero.
            if (result is DBNull) return 0;
            // The scalar is unboxed as double, and the int cast drops the fraction, so 7.9 becomes
            // 7.
            return (int)((double)result);
        }

        public OperasyonMiktarBilgileri OperasyonMiktarBilgileriAl(int mamulId, int urtroyId)
        {
            if (mamulId <= 0) throw new ArgumentOutOfRangeException("mamulId");
            if (urtroyId <= 0) throw new ArgumentOutOfRangeException("URTROYID");
            // The join on the production reference returns a row only when the item belongs to the
            // same production as the route-operation; each subquery sum is null when no PURETIM
            // rows match.
            string query = $@"select PU.MIKTAR AS MamulMiktari
	                          ,(SELECT SUM(MIKTAR) FROM PURETIM WHERE URTROYID = {urtroyId} AND MAMULID = {mamulId}) AS TamamlananMiktar
	                          ,(SELECT SUM(RETMIKTAR) FROM PURETIM WHERE URTROYID = {urtroyId} AND MAMULID = {mamulId}) AS RetEdilenMiktar
	                          ,(SELECT SUM(REVIZEMIKTAR) FROM PURETIM WHERE URTROYID = {urtroyId} AND MAMULID = {mamulId}) AS RevizeEdilenMiktar
                            from URETIM_ROTA_OPERASYON_ISTASYON as URTROY WITH (NOLOCK)
                            JOIN URETIMMAMUL AS PU WITH (NOLOCK) ON PU.UREF = URTROY.URETIM_REFERANSI
                            WHERE URTROY.ID = {urtroyId} AND PU.ID = {mamulId}";

            var mamulResult = Database.Read<OperasyonMiktarBilgileri>(query);
            var result = mamulResult.FirstOrDefault();
            // When no row matches, a default instance is returned instead of null, so callers need
            // no null check.
            if (result == null) result = new OperasyonMiktarBilgileri();
            return result;
        }

        /// <summary>
        /// Works like the single-argument overload but narrows the sum to one item; only urtroyId
        /// is range-checked here.
        /// </summary>
        public int OperasyonTamamlananMiktarAl(int urtroyId, int mamulId)
        {
            if (urtroyId <= 0) throw new ArgumentOutOfRangeException("URTROYID");
            string query = $@"select SUM(MIKTAR) FROM PURETIM WHERE URTROYID={urtroyId} AND MAMULID ={mamulId}";
            var result = Database.ExecuteScalar(query);
            if (result is DBNull) return 0;
            return (int)((double)result);
        }
    }
}
