/*
 * Reads and updates production orders in the URETIM table through the shared Database helper, and
 * attaches detail, product and operation rows loaded by companion database classes built on
 * UretimCalismaVeritabani. Queries can filter by company, order, date range or text fields. The
 * status and date updates are meant to be called as operations change: DurumGuncelle sets the
 * status, the operation-based methods stamp start and end times, and
 * ProsesKaliteKontrolFormUretimAra reuses the filtered search to build view models with saved
 * quality-form counts.
 */
using SOLRETOR.URETIM3.API.Core;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Business
{
    public class UretimDatabase : DatabaseBaseUretim
    {
        public UretimDatabase(string database) : base(database)
        {
        }

        /// <summary>
        /// Loads every matching order, then loads all detail and product rows in one query each,
        /// without a company filter, and matches them to orders in memory by UretimId. Operations
        /// are loaded and attached only when operasyonlariDahilEt is true. Each order scans the
        /// full detail and product lists, so the cost grows with orders times rows.
        /// </summary>
        public List<Uretim> Uretimler(int? firmaNo, bool operasyonlariDahilEt = false)
        {
            var query = Database.GetTable<Uretim>()
                .Select();

            if (firmaNo.HasValue == true)
            {
                query = query.Where("FIRMNR = @FirmaNo", new Core.MsSQL.DbParameter("FirmaNo", firmaNo.Value));
            }

            var uretimler = query.ToList();

            // The helpers use UretimCalismaVeritabani rather than the database name given to this
            // instance's constructor.
            UretimDetayDatabase uretimDetayDatabase = new UretimDetayDatabase(UretimCalismaVeritabani);
            UretimMamulDatabase uretimMamulDatabase = new UretimMamulDatabase(UretimCalismaVeritabani);

            var uretimDetaylar = uretimDetayDatabase.ToList();
            var uretimMamuller = uretimMamulDatabase.ToList();

            uretimler.ForEach(u =>
            {
                u.Detaylar.AddRange(uretimDetaylar.Where(d => d.UretimId == u.Id));
            });

            uretimler.ForEach(u =>
            {
                u.Mamuller.AddRange(uretimMamuller.Where(m => m.UretimId == u.Id));
            });

            // Returning here skips the operations query entirely, so callers that pass false get
            // an empty or untouched Operasyonlar list.
            if (operasyonlariDahilEt == false)
            {
                return uretimler;
            }

            UretimOperasyonDatabase uretimOperasyonDatabase = new UretimOperasyonDatabase(UretimCalismaVeritabani);
            List<UretimRotaOperasyonIstasyon> operasyonlar = uretimOperasyonDatabase.UretimOperasyonlari();
            foreach (var uretim in uretimler)
            {
                var uretimOperasyonlari = operasyonlar.Where(o => o.UretimReferansi == uretim.Id);
                uretim.Operasyonlar.AddRange(uretimOperasyonlari);
            }

            return uretimler;
        }

        /// <summary>
        /// This is an iterator: nothing runs until the result is enumerated, and each enumeration
        /// runs the query again. Each order then costs three more queries, one each for details,
        /// products and operations, filtered by that order's Id.
        /// </summary>
        public IEnumerable<Uretim> ProjeUretimleri(int siparisId)
        {
            var uretimler = Database.GetTable<Uretim>()
                .Select()
                .Where("Siparis_Id = @SiparisId", new Core.MsSQL.DbParameter("SiparisId", siparisId))
                .ToList();

            UretimDetayDatabase uretimDetayDatabase = new UretimDetayDatabase(UretimCalismaVeritabani);
            UretimMamulDatabase uretimMamulDatabase = new UretimMamulDatabase(UretimCalismaVeritabani);
            UretimOperasyonDatabase uretimOperasyonDatabase = new UretimOperasyonDatabase(UretimCalismaVeritabani);

            foreach (var uretim in uretimler)
            {
                var uretimDetaylar = uretimDetayDatabase.ToList(uretim.Id);
                var uretimMamuller = uretimMamulDatabase.ToList(uretim.Id);
                var uretimOperasyonlari = uretimOperasyonDatabase.UretimOperasyonlari(uretim.Id);

                uretim.Detaylar.AddRange(uretimDetaylar);
                uretim.Mamuller.AddRange(uretimMamuller);
                uretim.Operasyonlar.AddRange(uretimOperasyonlari);

                // Each order is yielded as soon as its own children are attached, so a caller that
                // stops early never loads the rest.
                yield return uretim;
            }
        }

        /// <summary>
        /// Both date bounds are inclusive. Text filters are added only for non-blank values, and
        /// this overload returns the orders without attaching details, products or operations.
        /// </summary>
        public List<Uretim> Uretimler(DateTime baslangicTarihi, DateTime bitisTarihi, int? firmaNo, string uretimNo, UretimKontrolBirimi? kontrolBirimi, string belgeNo, string ozelKod, string cariKod, string siparisNo, string projeKodu, string dokumanIzlemeNo, UretimDurumFlag? uretimDurumlari)
        {
            var query = Database.GetTable<Uretim>()
                .Select()
                .Where("TARIH >= @BaslangicTarihi", new Core.MsSQL.DbParameter("BaslangicTarihi", baslangicTarihi))
                .Where("TARIH <= @BitisTarihi", new Core.MsSQL.DbParameter("BitisTarihi", bitisTarihi));

            if (firmaNo.HasValue == true)
            {
                query = query.Where("FIRMNR = @FirmaNo", new Core.MsSQL.DbParameter("FirmaNo", firmaNo.Value));
            }

            // The lambda reassigns the captured query variable, so each call adds its condition to
            // the same query that ToList runs at the end; every call must happen before that.
            Action<string, string> tekAlanParametresiniSorguya = (kolonAdi, paramDeger) =>
            {
                // A blank column name is treated as a programming error. Only the literal names
                // passed below reach this point.
                if (string.IsNullOrWhiteSpace(kolonAdi) == true) throw new ArgumentNullException("kolonAdi");

                if (string.IsNullOrWhiteSpace(paramDeger) == false)
                {
                    // Dots become underscores so the parameter name is a valid identifier, for
                    // example "UNO" gives @Value_UNO.
                    var parametreAdi = "Value_" + kolonAdi.Replace(".", "_");
                    // The value gets a leading % and no trailing one, so LIKE matches column
                    // values that end with the input. For example "123" matches "UR-0123". Single
                    // quotes are removed from the value before it is bound.
                    query = query.Where(kolonAdi + " LIKE @" + parametreAdi, new Core.MsSQL.DbParameter(parametreAdi, "%" + paramDeger.Replace("'", string.Empty)));
                }
            };

            tekAlanParametresiniSorguya("UNO", uretimNo);
            tekAlanParametresiniSorguya("BNO", belgeNo);
            tekAlanParametresiniSorguya("OZKOD1", ozelKod);
            tekAlanParametresiniSorguya("CRKOD", cariKod);
            tekAlanParametresiniSorguya("Siparis_No", siparisNo);
            tekAlanParametresiniSorguya("PRJ", projeKodu);
            tekAlanParametresiniSorguya("DIZNO", dokumanIzlemeNo);

            if (kontrolBirimi.HasValue == true)
            {
                query = query.Where("Kontrol_Birimi = @KontrolBirimi", new Core.MsSQL.DbParameter("KontrolBirimi", kontrolBirimi.Value));
            }

            // Each set flag adds one Durum value, and the values are ORed together. If no known
            // flag is set, no status filter is added and every status is returned.
            if (uretimDurumlari.HasValue == true)
            {
                var durumlar = new List<string>();

                if (uretimDurumlari.Value.HasFlag(UretimDurumFlag.Beklemede) == true)
                    durumlar.Add("DRM = 0");

                if (uretimDurumlari.Value.HasFlag(UretimDurumFlag.Basladi) == true)
                    durumlar.Add("DRM = 1");

                if (uretimDurumlari.Value.HasFlag(UretimDurumFlag.Tamamlandi) == true)
                    durumlar.Add("DRM = 2");

                if (uretimDurumlari.Value.HasFlag(UretimDurumFlag.Iptal) == true)
                    durumlar.Add("DRM = 4");

                if (durumlar.Count > 0)
                {
                    // Parentheses keep the OR group separate from the conditions already joined by
                    // AND. For example, Basladi together with Iptal adds "(DRM = 1 OR DRM = 4)".
                    query = query.Where("(" + string.Join(" OR ", durumlar) + ")");
                }
            }

            return query.ToList();
        }

        /// <summary>
        /// Returns null when no row has the id. Otherwise it attaches the order's details, products
        /// and operations, and gives each operation with a positive TarifId its recipe.
        /// </summary>
        public Uretim Uretim(int uretimId)
        {
            var uretim = Database.GetTable<Uretim>()
                .Select()
                .Where("ID = @UretimId", new Core.MsSQL.DbParameter("UretimId", uretimId))
                .ToList()
                .FirstOrDefault();

            if (uretim == null) return null;

            UretimDetayDatabase uretimDetayDatabase = new UretimDetayDatabase(UretimCalismaVeritabani);
            UretimMamulDatabase uretimMamulDatabase = new UretimMamulDatabase(UretimCalismaVeritabani);
            UretimOperasyonDatabase uretimOperasyonDatabase = new UretimOperasyonDatabase(UretimCalismaVeritabani);
            TarifDatabase tarifDatabase = new TarifDatabase(UretimCalismaVeritabani);

            List<UretimDetay> detaylar = uretimDetayDatabase.ToList(uretim.Id);
            List<UretimMamul> mamuller = uretimMamulDatabase.ToList(uretim.Id);
            List<UretimRotaOperasyonIstasyon> operasyonlar = uretimOperasyonDatabase.UretimOperasyonlari(uretim.Id);
            // All recipes are loaded once and looked up in memory, instead of one query per
            // operation.
            List<Tarif> tarifler = tarifDatabase.ToList();

            uretim.Detaylar.AddRange(detaylar);
            uretim.Mamuller.AddRange(mamuller);
            uretim.Operasyonlar.AddRange(operasyonlar);
            uretim.Operasyonlar.ForEach(oper =>
            {
                // A null TarifId fails the <= 0 test because the comparison is false for null, so
                // the explicit null check is what catches it.
                if (oper.TarifId <= 0 || oper.TarifId == null) return;

                // FirstOrDefault leaves TarifTanim null when no recipe has a matching Id.
                oper.TarifTanim = tarifler.FirstOrDefault(p => p.Id == oper.TarifId);
            });

            return uretim;
        }

        /// <summary>
        /// Üretimin durumunu günceller
        /// </summary>
        public bool DurumGuncelle(int uretimId, UretimDurum durum)
        {
            var uretimIdParametresi = new Core.MsSQL.DbParameter("UretimId", uretimId);
            // The enum is bound as a short, matching the numeric DRM values used in the filters
            // above.
            var durumParametresi = new Core.MsSQL.DbParameter("Durum", (short)durum);
            var guncellenenSatirSayisi = Database.ExecuteNonQuery("UPDATE URETIM SET DRM=@Durum WHERE ID=@UretimId", uretimIdParametresi, durumParametresi);
            // An update that changes anything other than exactly one row raises
            // CriticalSqlResultException. That covers a missing id (0 rows), and the second
            // statement is then never run.
            if (guncellenenSatirSayisi != 1)
            {
                throw new CriticalSqlResultException(string.Format("Başka bir işlemin durumu değiştirmiş. Üretim: {0}, Durum: {1}", uretimId, durum));
            }

            var tarihParametresi = new Core.MsSQL.DbParameter("Date", DateTime.Now.Date);
            // HH:mm is a 24-hour clock, so 2:05 PM is stored as "14:05".
            var saatParametresi = new Core.MsSQL.DbParameter("Time", DateTime.Now.ToString("HH:mm"));
            // Start date and time are written only when the status just set is Basladi. The CASE
            // leaves them unchanged otherwise. The method returns true only when
            // this second update also touches exactly one row.
            guncellenenSatirSayisi = Database.ExecuteNonQuery(string.Format("UPDATE URETIM SET BTARIH=CASE WHEN DRM={1} THEN @Date ELSE BTARIH END, BSAAT=CASE WHEN DRM={1} THEN @Time ELSE BSAAT END WHERE ID={0}", uretimId, (short)UretimDurum.Basladi), tarihParametresi, saatParametresi);

            return guncellenenSatirSayisi == 1;
        }

        /// <summary>
        /// Stamps the order's start date and time from the database server clock, but only when the
        /// operation counts show the first operation has just begun. Orders with no operations are
        /// left untouched.
        /// </summary>
        public void IlkOperasyonBaslangicindaBaslamaTarihiGuncelle(int uretimId)
        {
            UretimOperasyonDatabase uretimOperasyonDatabase = new UretimOperasyonDatabase(UretimCalismaVeritabani);
            List<UretimRotaOperasyonIstasyon> operasyonlar = uretimOperasyonDatabase.UretimOperasyonlari(uretimId);
            if (operasyonlar.Count == 0) return;

            // Only Baslatildi and Basit are counted, so an operation in any other state makes the
            // condition below fail.
            var islemGorenOperasyonAdedi = operasyonlar.Where(oper => oper.Durum == OperasyonDurumu.Baslatildi).Count();
            var islemGormemisOperasyonlarinAdedi = operasyonlar.Where(oper => oper.Durum == OperasyonDurumu.Basit).Count();

            // This matches only the moment the first operation starts: exactly one operation is in
            // progress and every other one is untouched. With 5 operations that means 1 Baslatildi
            // and 4 Basit. Any other mix leaves the start time unchanged, so later operations
            // never overwrite it.
            if (islemGorenOperasyonAdedi == 1 && islemGormemisOperasyonlarinAdedi == (operasyonlar.Count - 1))
            {
                // CONVERT style 108 gives hh:mi:ss, and VARCHAR(5) cuts that down to hh:mi. For
                // example 14:05:33 is stored as 14:05.
                this.Database.ExecuteNonQuery($"UPDATE URETIM SET BTARIH=GETDATE(), BSAAT=CONVERT(VARCHAR(5),GETDATE(),108) WHERE ID={uretimId}");
            }
        }
        /// <summary>
        /// Stamps the end date and time when every operation of the order is Tamamlandi. The
        /// empty-list return matters because All would be true for an empty list.
        /// </summary>
        public void TumOperasyonlarTamamlandiIseBitisTarihiniGuncelle(int uretimId)
        {
            UretimOperasyonDatabase uretimOperasyonDatabase = new UretimOperasyonDatabase(UretimCalismaVeritabani);
            List<UretimRotaOperasyonIstasyon> operasyonlar = uretimOperasyonDatabase.UretimOperasyonlari(uretimId);
            if (operasyonlar.Count == 0) return;

            var tamamlanmisOperasyonlariMi = operasyonlar.All(p => p.Durum == OperasyonDurumu.Tamamlandi);

            if (tamamlanmisOperasyonlariMi)
            {
                // Uses the same server-clock date and five-character time format as the start
                // stamp.
                this.Database.ExecuteNonQuery($"UPDATE URETIM SET ETARIH=GETDATE(), ESAAT=CONVERT(VARCHAR(5),GETDATE(),108) WHERE ID={uretimId}");
            }
        }

        /// <summary>
        /// Sets Mail_Durum to -1 for the given id. The number of affected rows is not checked, so
        /// an unknown id passes silently.
        /// </summary>
        public void UretimDegistirKaydetYapilacakOlarakIsaretle(int id)
        {
            Database.ExecuteNonQuery("UPDATE URETIM SET Mail_Durum=-1 WHERE Id=" + id.ToString());
        }


        public List<Uretim> CariTanimliUretimleriBul(bool sadeceIslenmemisUretimler)
        {
            // With the flag set, only rows whose Isleme_Tarihi sorts before '1950' are kept.
            // Without it, every row with a non-empty CRKOD is returned.
            string islenmemisUretimKosulu = sadeceIslenmemisUretimler == true ? "AND Isleme_Tarihi<'1950'" : string.Empty;
            return Database.GetTable<Uretim>()
                .Select()
                .Where("len(CRKOD)>0 " + islenmemisUretimKosulu)
                .ToList();
        }

        public List<string> UretimeTanimliCariKodlariAl(bool sadeceIslenmemisUretimler)
        {
            // Grouping by CariKod and taking the keys gives each account code once. The codes come
            // out in the order they first appear in the query result.
            return CariTanimliUretimleriBul(sadeceIslenmemisUretimler).GroupBy(p => p.CariKod).Select(p => p.Key).ToList();
        }
        
        /// <summary>
        /// Üretimin firma numarasını öğrenir.
        /// </summary>
        public int? UretimFirmaNumarasiAl(int uretimId)
        {
            // Zero and negative ids are rejected before any query runs.
            if (uretimId <= 0) throw new ArgumentOutOfRangeException("uretimId");

            var sql = "SELECT TOP 1 FIRMNR FROM URETIM WHERE ID=" + uretimId.ToString();
            var dt = Database.ExecuteDataTable(sql);
            if (dt.Rows.Count == 0) return null;
            // The value is cast to string and then parsed, so FIRMNR must come back as text
            // holding an integer. A missing order returns null.
            return int.Parse((string)dt.Rows[0][0]);
        }

        public List<ProsesKaliteKontrolFormUretimViewModel> ProsesKaliteKontrolFormUretimAra(int? formId, DateTime baslangicTarihi, DateTime bitisTarihi, int? firmaNo, string uretimNo, UretimKontrolBirimi? kontrolBirimi, string belgeNo, string ozelKod, string cariKod, string siparisNo, string projeKodu, string dokumanIzlemeNo, UretimDurumFlag? uretimDurumlari)
        {
            // formId is optional, but if it is given it must be positive. It is then passed as is
            // to the record count for each order.
            if (formId.HasValue == true && formId.Value <= 0) throw new ArgumentOutOfRangeException("formId");

            // Uses the same filtering rules as the Uretimler overload above, so date bounds are
            // inclusive and text filters match by suffix.
            var uretimler = Uretimler(baslangicTarihi, bitisTarihi, firmaNo, uretimNo, kontrolBirimi, belgeNo, ozelKod, cariKod, siparisNo, projeKodu, dokumanIzlemeNo, uretimDurumlari);

            var pkkDatabase = new ProsesKaliteKontrolFormDatabase(UretimCalismaVeritabani);

            // The projection copies header fields one by one into the view model. A new Uretim
            // field shows up in the result only if it is added here as well.
            return uretimler.Select(uretim =>
            {
                var uretimUi = new ProsesKaliteKontrolFormUretimViewModel()
                {
                    Id = uretim.Id,
                    LOGOFirmaNumarasi = uretim.LOGOFirmaNumarasi,
                    Aciklama = uretim.Aciklama,
                    UretimNumarasi = uretim.UretimNumarasi,
                    BelgeNumarasi = uretim.BelgeNumarasi,
                    Durum = uretim.Durum,
                    Miktar = uretim.Miktar,
                    KayitTarihi = uretim.KayitTarihi,
                    BaslangicTarihi = uretim.BaslangicTarihi,
                    BitisTarihi = uretim.BitisTarihi,
                    TerminTarihi = uretim.TerminTarihi,
                    BaslangicSaati = uretim.BaslangicSaati,
                    BitisSaati = uretim.BitisSaati,
                    LOGOIsyeri = uretim.LOGOIsyeri,
                    LOGOAmbar = uretim.LOGOAmbar,
                    LOGOUretimAmbari = uretim.LOGOUretimAmbari,
                    LOGOFabrika = uretim.LOGOFabrika,
                    OzelKod1 = uretim.OzelKod1,
                    OzelKod2 = uretim.OzelKod2,
                    OzelKod3 = uretim.OzelKod3
                };
                uretimUi.Detaylar.AddRange(uretim.Detaylar);
                uretimUi.Mamuller.AddRange(uretim.Mamuller);
                uretimUi.Operasyonlar.AddRange(uretim.Operasyonlar);
                // Runs one query per order to count its saved quality-control form records,
                // optionally limited to formId.
                uretimUi.KayitliProsesKaliteKontrolFormAdedi = pkkDatabase.Kayitlar(formId, uretim.Id).Count;
                return uretimUi;
            }).ToList();
        }
    }
}
