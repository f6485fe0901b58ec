/*
 * Looks up one LOGOAmbar by ID through the base class's table query, returning the first matching
 * row or the default when none matches.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.DataAccess;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Business
{
    public class LOGOAmbarDatabase : DatabaseBaseLOGO
    {
        public LOGOAmbar IdIleBul(int id)
        {
            var result = Database.GetTable<LOGOAmbar>()
                .Select()
                .Where("ID = " + id.ToString())
                .ToList();

            return result.FirstOrDefault();
        }
    }
}
