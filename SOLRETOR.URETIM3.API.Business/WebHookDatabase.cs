/*
 * Lists every stored web hook row from the production database, with no filter applied.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.RequestParameters;
using System.Collections.Generic;

namespace SOLRETOR.URETIM3.API.Business
{
    public class WebHookDatabase : DatabaseBaseUretim
    {
        public WebHookDatabase(string database) : base(database)
        {
        }

        public List<WebHook> ToList()
        {
            return Database.GetTable<WebHook>().Select().ToList();
        }
    }
}
