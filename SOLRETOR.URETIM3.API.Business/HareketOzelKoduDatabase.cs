/*
 * Returns the HareketOzelKodu rows from the work catalog named in the constructor.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Business
{
    public class HareketOzelKoduDatabase : DatabaseBaseUretim
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HareketOzelKoduDatabase(string database)
            : base(database)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<HareketOzelKodu> ToList()
        {
            // Unlike the form and reason readers, this adds no IsDeleted or other filter, so every
            // row is returned.
            return Database
                .GetTable<HareketOzelKodu>()
                .Select()
                .ToList();

        }

    }
}
