/*
 * Loads non-deleted reasons from a work catalog and fills the option list of those whose Tur is
 * Secenek. Each query first reads all options through a GerekceSecenekDatabase on the same
 * catalog. The options are then matched to reasons by GerekceId in memory.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Business
{
    public class GerekceDatabase : DatabaseBaseUretim
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GerekceDatabase(string database)
           : base(database)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Gerekce> ToList()
        {
            var secenekDatabase = new GerekceSecenekDatabase(UretimCalismaVeritabani);
            List<GerekceSecenek> secenekler = secenekDatabase.ToList();

            var data = Database
               .GetTable<Gerekce>()
               .Select()
               .Where(nameof(Gerekce.IsDeleted) + " = @" + nameof(Gerekce.IsDeleted), new DbParameter(nameof(Gerekce.IsDeleted), false))
               .ToList();


            data.ForEach(v =>
            {
                if (v.Tur == GerekceTur.Secenek)
                {
                    // Options belonging to reasons of another Tur are ignored. A Secenek reason
                    // with no options keeps its Degerler as it was.
                    v.Degerler.AddRange(secenekler.Where(c => c.GerekceId == v.Id).ToList());
                }

            });

            return data;



        }


        /// <summary>
        /// Same as ToList, but limited to reasons whose GerekceIslem shares a flag with islem.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Gerekce> ToList(GerekceIslem islem)
        {
            // All options are loaded even when the flag filter below keeps only a few reasons.
            var secenekDatabase = new GerekceSecenekDatabase(UretimCalismaVeritabani);
            List<GerekceSecenek> secenekler = secenekDatabase.ToList();

            var data = Database
              .GetTable<Gerekce>()
              .Select()
              .Where("(ISLEM & @" + nameof(Gerekce.Islem) + ") <> 0", new DbParameter(nameof(Gerekce.Islem), islem))
              .Where(nameof(Gerekce.IsDeleted) + " = @" + nameof(Gerekce.IsDeleted), new DbParameter(nameof(Gerekce.IsDeleted), false))
              .ToList();


            data.ForEach(v =>
            {
                if (v.Tur == GerekceTur.Secenek)
                {
                    v.Degerler.AddRange(secenekler.Where(c => c.GerekceId == v.Id).ToList());
                }

            });

            return data;
        }



    }
}
