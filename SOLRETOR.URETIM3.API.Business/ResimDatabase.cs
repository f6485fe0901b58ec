/*
 * Reads image (Resim) records for a reference, optionally narrowed by image types and a material
 * reference, and picks a fallback source for a production's images. ToList builds one select on
 * either the instance database or one named by the caller. UretimToListTumModuller tries the
 * production's own images first, then those of its linked offer, then those of its recipe, and
 * returns the first non-empty list.
 */
using System.Collections.Generic;
using System.Linq;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using SOLRETOR.URETIM3.API.DataAccess;

namespace SOLRETOR.URETIM3.API.Business
{
    public partial class ResimDatabase : DatabaseBaseUretim
    {
        //sınıfın ihtiyaç duyduğu olan tüm nesneleri veya başka sınıfı constructor aracılığı ile alır
        //IoC-Inversion of Control DI-Depedency Injection
        public ResimDatabase(string database): base(database)
        {
        }
        public List<Resim> ToList(string databaseName, int referans, ResimTuru[] turler, int? malzemeReferansi)
        {
            // A null, empty or whitespace name keeps the instance's Database; any other name opens
            // a new database for that name.
            var db = string.IsNullOrWhiteSpace(databaseName) ? Database : GetNewDatabase(databaseName) ;
            SelectQueryBuilder<Resim> selectQueryBuilder = db.GetTable<Resim>().Select().Where("DATAREF = @referans", new DbParameter("@referans", referans));

            // A null or empty type array adds no type condition, so images of every type for the
            // reference are returned.
            if (turler != null && turler.Length > 0)
            {
                // Enum values are cast to short and joined with commas. For example, two types
                // with values 1 and 3 give "1,3", and the clause becomes TIP IN (1,3).
                var tur = string.Join(",",turler.Select(x=>(short)x));
                selectQueryBuilder = selectQueryBuilder.Where("TIP IN (" + tur + ")");
            }

            if (malzemeReferansi.HasValue)
            {
                selectQueryBuilder = selectQueryBuilder.Where("MREF = @malzemeReferansi", new DbParameter("@malzemeReferansi",malzemeReferansi.Value));
            }

            return selectQueryBuilder.ToList();
        }

        public List<Resim> MalzemeToList(int malzemeId)
        {
            // Delegates to another ToList overload with the material image type and no material
            // reference.
            return ToList(malzemeId, ResimTuru.Malzeme,null);
        }

        /// <summary>
        /// Uretim Resimerini, varsa öncelikli Uretim Resimlerini verir. 
        /// Öncelikli mantık Teklif Resimleri ve Recete Resimleri şeklinde devam eder (Resimlerin veritabanı olmadığında bu metot bizi teklif ve recete modüllerine yönlendiriyordu)
        /// </summary>
        public List<Resim> UretimToListTumModuller(int uretimId)
        {
            List<Resim> resimListe = UretimToList(uretimId);
            
            if (resimListe.Count > 0) return resimListe;

            // The production is loaded from UretimCalismaVeritabani so that its offer and recipe
            // links can be read.
            var uretim = new UretimDatabase(this.UretimCalismaVeritabani).Uretim(uretimId);

            if (uretim.TeklifId > 0)
            {
                // Errors from the offer lookup are swallowed, so the recipe fallback below still
                // runs.
                try
                {
                    resimListe = TeklifToList(uretim.TeklifId);
                    if (resimListe.Count > 0) return resimListe;
                }
                catch { }
            }

            if (!string.IsNullOrWhiteSpace(uretim.ReceteId))
            {
                try
                {
                    // ReceteId is text. A non-numeric value makes int.Parse throw, and the catch
                    // absorbs it.
                    resimListe = ReceteToList(int.Parse(uretim.ReceteId));
                    if (resimListe.Count > 0) return resimListe;
                }
                catch { }
            }

            // Reached only when every source tried was empty or threw, so an empty list is
            // returned.
            return resimListe;
        }
    }
}
