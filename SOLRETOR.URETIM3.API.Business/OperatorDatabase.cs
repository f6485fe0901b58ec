/*
 * Lists every operator or fetches one operator by its key.
 */
using System.Collections.Generic;
using System.Linq;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;

namespace SOLRETOR.URETIM3.API.Business
{
    public class OperatorDatabase : DatabaseBaseUretim
    {
        public OperatorDatabase(string database) : base(database) { }

        public List<Operator> Operatorler()
        {
            return Database.GetTable<Operator>().Select().ToList();
        }

        public Operator Operator(int id)
        {
            // Matches on the NO column and returns null when no operator has that id.
            return Database.GetTable<Operator>().Select().Where($"NO = @{nameof(id)}", new DbParameter(nameof(id), id)).ToList().FirstOrDefault();
        }
    }
}
