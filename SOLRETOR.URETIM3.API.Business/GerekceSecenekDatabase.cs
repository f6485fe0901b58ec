/*
 * Reads the options of choice-type reasons from a work catalog, skipping rows marked as deleted.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Business
{
    public class GerekceSecenekDatabase : DatabaseBaseUretim
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GerekceSecenekDatabase(string database)
           : base(database)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<GerekceSecenek> ToList()
        {
            // The filter takes its column name from Gerekce.IsDeleted, but nameof yields only
            // IsDeleted, so the text names that column of the option table.
            return Database
                 .GetTable<GerekceSecenek>()
                 .Select()
                 .Where(nameof(Gerekce.IsDeleted) + " = @" + nameof(Gerekce.IsDeleted), new DbParameter(nameof(Gerekce.IsDeleted), false)).ToList();
        }



    }

}
