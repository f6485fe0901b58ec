/*
 * Reads one user's column permissions from the catalog passed to the constructor, with one query
 * per category. Each query starts from MYS0060 rows with Modul=1 and Durum=1 and joins MPL0020 on
 * Kod and Modul to reach the user by Id. It then joins that user's MPL0030 rows that have a single
 * Tip value. All four queries return the same KullaniciKolonYetki row type, so each sets its own
 * constant permission flag and prefixes its aliases with its category.
 */
using SOLRETOR.URETIM3.API.Core.Models;
using SOLRETOR.URETIM3.API.DataAccess;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Business
{
    public class ColumnPermissionDatabase : DatabaseBaseUretim
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ColumnPermissionDatabase(string database)
            : base(database)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<KullaniciKolonYetki> KullaniciUretimKolonYetkileri(int kullaniciId)
        {

            // Tip=0 selects the measurement columns R, U, C, D, F, T, N, G, O and P under Olcu_
            // aliases. The inner joins give no rows when the user has no active MYS0060 entry or
            // no Tip 0 row. kullaniciId is an int, so only digits and a possible minus sign enter
            // the text.
            string sql = $@"

			SELECT 
				KU.Id as UserId
				,CAST(1 as bit) as UretimYetkisi
				,MKA.KolonR AS Olcu_R
				,MKA.KolonU AS Olcu_U
				,MKA.KolonC AS Olcu_C
				,MKA.KolonD AS Olcu_D
				,MKA.KolonF AS Olcu_F
				,MKA.KolonT AS Olcu_T
				,MKA.KolonN AS Olcu_N
				,MKA.KolonG AS Olcu_G
				,MKA.KolonO AS Olcu_O
				,MKA.KolonP AS Olcu_P
			FROM dbo.MYS0060 AS MYS
				INNER JOIN dbo.MPL0020 AS KU ON (KU.Kod=MYS.Kod AND KU.Modul=MYS.Modul)
				INNER JOIN dbo.MPL0030 AS MKA ON (MKA.KullaniciId=KU.Id AND MKA.Tip=0) 
			WHERE MYS.Modul=1 AND MYS.Durum=1 AND KU.Id={kullaniciId}";


            return Database.Read<KullaniciKolonYetki>(sql);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<KullaniciKolonYetki> KullaniciMamulKolonYetkileri(int kullaniciId)
        {

            // Tip=1 selects the product columns under Mamul_ aliases and sets MamulYetkisi to 1 on
            // every row returned. Apart from the prefix, the column list is the same as in the
            // Sarf and Siparis queries.
            string sql = $@"

			SELECT 
				KU.Id as UserId
				,CAST(1 as bit) as MamulYetkisi				
				,MKM.KolonKod AS Mamul_Kod
				,MKM.KolonAd AS Mamul_Ad
				,MKM.KolonAdi AS Mamul_Adi
				,MKM.KolonBrm AS Mamul_Brm
				,MKM.KolonBrm2 AS Mamul_Brm2
				,MKM.KolonKatsayi1 AS Mamul_Katsayi1
				,MKM.KolonKatsayi2 AS Mamul_Katsayi2
				,MKM.KolonEsDegeri AS Mamul_EsDegeri
				,MKM.DepoAdi AS Mamul_DepoAdi
				,MKM.Kolon1 AS Mamul_Kolon1
				,MKM.Kolon2 AS Mamul_Kolon2
				,MKM.Kolon3 AS Mamul_Kolon3
				,MKM.Kolon4 AS Mamul_Kolon4
				,MKM.Kolon5 AS Mamul_Kolon5
			FROM dbo.MYS0060 AS MYS
				INNER JOIN dbo.MPL0020 AS KU ON (KU.Kod=MYS.Kod AND KU.Modul=MYS.Modul)
				INNER JOIN dbo.MPL0030 AS MKM ON (MKM.KullaniciId=KU.Id AND MKM.Tip=1)
            WHERE MYS.Modul=1 AND MYS.Durum=1 AND KU.Id={kullaniciId}";

            return Database.Read<KullaniciKolonYetki>(sql);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<KullaniciKolonYetki> KullaniciSarfKolonYetkileri(int kullaniciId)
        {

            // This has the same shape as the product query, with Tip=2 and the Sarf_ prefix.
            string sql = $@"

			SELECT 
				KU.Id as UserId
				,CAST(1 as bit) as SarfYetkisi
				,MKS.KolonKod AS Sarf_Kod
				,MKS.KolonAd AS Sarf_Ad
				,MKS.KolonAdi AS Sarf_Adi
				,MKS.KolonBrm AS Sarf_Brm
				,MKS.KolonBrm2 AS Sarf_Brm2
				,MKS.KolonKatsayi1 AS Sarf_Katsayi1
				,MKS.KolonKatsayi2 AS Sarf_Katsayi2
				,MKS.KolonEsDegeri AS Sarf_EsDegeri
				,MKS.DepoAdi AS Sarf_DepoAdi
				,MKS.Kolon1 AS Sarf_Kolon1
				,MKS.Kolon2 AS Sarf_Kolon2
				,MKS.Kolon3 AS Sarf_Kolon3
				,MKS.Kolon4 AS Sarf_Kolon4
				,MKS.Kolon5 AS Sarf_Kolon5
			FROM dbo.MYS0060 AS MYS
				INNER JOIN dbo.MPL0020 AS KU ON (KU.Kod=MYS.Kod AND KU.Modul=MYS.Modul)
				INNER JOIN dbo.MPL0030 AS MKS ON (MKS.KullaniciId=KU.Id AND MKS.Tip=2) 
			WHERE MYS.Modul=1 AND MYS.Durum=1 AND KU.Id={kullaniciId}";

            return Database.Read<KullaniciKolonYetki>(sql);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<KullaniciKolonYetki> KullaniciSiparisKolonYetkileri(int kullaniciId)
        {

            // This has the same shape again, with Tip=4 and the Siparis_ prefix. A user whose
            // MYS0060 entry is not Durum=1 gets an empty result here as well.
            string sql = $@"

			SELECT 
				KU.Id as UserId
				,CAST(1 as bit) as SiparisYetkisi
				,MKY.KolonKod AS Siparis_Kod
				,MKY.KolonAd AS Siparis_Ad
				,MKY.KolonAdi AS Siparis_Adi
				,MKY.KolonBrm AS Siparis_Brm
				,MKY.KolonBrm2 AS Siparis_Brm2
				,MKY.KolonKatsayi1 AS Siparis_Katsayi1
				,MKY.KolonKatsayi2 AS Siparis_Katsayi2
				,MKY.KolonEsDegeri AS Siparis_EsDegeri
				,MKY.DepoAdi AS Siparis_DepoAdi
				,MKY.Kolon1 AS Siparis_Kolon1
				,MKY.Kolon2 AS Siparis_Kolon2
				,MKY.Kolon3 AS Siparis_Kolon3
				,MKY.Kolon4 AS Siparis_Kolon4
				,MKY.Kolon5 AS Siparis_Kolon5
			FROM dbo.MYS0060 AS MYS
				INNER JOIN dbo.MPL0020 AS KU ON (KU.Kod=MYS.Kod AND KU.Modul=MYS.Modul)
				INNER JOIN dbo.MPL0030 AS MKY ON (MKY.KullaniciId=KU.Id AND MKY.Tip=4) 
			WHERE MYS.Modul=1 AND MYS.Durum=1 AND KU.Id={kullaniciId}";

            return Database.Read<KullaniciKolonYetki>(sql);
        }
    }
}
