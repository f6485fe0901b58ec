/*
 * Reads non-deleted form types from a named work catalog; FormTanimiDatabase loads this list to
 * link each form to its type.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Business
{
    public class FormTuruDatabase : DatabaseBaseUretim
    {
        /// <summary>
        /// The base constructor switches to the named catalog, so queries here skip the master
        /// catalog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FormTuruDatabase(string database)
            : base(database)
        {

        }


        /// <summary>
        /// Returns the FormTuru rows that are not deleted, with no ordering applied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<FormTuru> ToList()
        {


            // Nothing is cached, so each FormTanimiDatabase listing queries the types again.
            return Database
                .GetTable<FormTuru>()
                .Select()
                  .Where(nameof(FormTuru.IsDeleted) + " = @" + nameof(FormTuru.IsDeleted), new DbParameter(nameof(FormTuru.IsDeleted), false))
                .ToList();

        }

    }
}
