/*
 * Lists special codes, either all of them or only those of one type.
 */
using System.Collections.Generic;
using System.Linq;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;

namespace SOLRETOR.URETIM3.API.Business
{
    public class OzelKodDatabase : DatabaseBaseUretim
    {
        public OzelKodDatabase(string database) : base(database) { }

        public List<OzelKod> ToList()
        {
            return Database.GetTable<OzelKod>().Select().ToList();
        }

        public List<OzelKod> ToList(OzelKodTip tip)
        {
            // The enum is passed as a short parameter, so it is compared with the TIP column as a
            // number.
            return Database.GetTable<OzelKod>().Select()
                .Where($"TIP = @{nameof(tip)}", new DbParameter(nameof(tip), (short)tip))
                .ToList();
        }
    }
}
