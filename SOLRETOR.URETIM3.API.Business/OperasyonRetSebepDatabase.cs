/*
 * Loads rejection reasons with their options attached, optionally narrowed to the reasons that
 * apply to given operations.
 */
using System.Collections.Generic;
using System.Linq;
using SOLRETOR.URETIM3.API.Core.Entity;

namespace SOLRETOR.URETIM3.API.Business
{
    public class OperasyonRetSebepDatabase : DatabaseBaseUretim
    {
        public OperasyonRetSebepDatabase(string database) : base(database) { }

        public List<OperasyonRetSebep> ToList(int operasyonId) => ToList(new int[] { operasyonId });

        public List<OperasyonRetSebep> ToList(IEnumerable<int> operasyonIdleri = null)
        {
            // Both tables are read in full and options are matched to their reason in memory by
            // SebepReferans.
            var query = Database.GetTable<OperasyonRetSebep>().Select().ToList();

            var tumSebepSecenekleri = Database.GetTable<OperasyonRetSebepSecenek>()
                .Select()
                .ToList();

            query.ForEach(item =>
            {
                item.Secenekler = tumSebepSecenekleri.Where(s => s.SebepReferans == item.Id).ToList();
            });

            if (operasyonIdleri != null)
            {
                var idler = operasyonIdleri.ToArray();

                return query.Where(item =>
                {
                    var sebepIdleri = item.OperasyonReferanslariniAl();

                    // A reason with no operation references counts for every operation, so it is
                    // always kept. Passing an empty list therefore keeps only those reasons.
                    return sebepIdleri.Length == 0 || sebepIdleri.Any(id => idler.Contains(id));
                }).ToList();
            }

            return query;
        }
    }
}
