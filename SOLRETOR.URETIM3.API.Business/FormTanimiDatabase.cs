/*
 * Lists form definitions from a work catalog with their form type attached. Both queries first
 * load every type through a FormTuruDatabase on the same catalog. They then read FormTanimi rows
 * where IsDeleted is false and link each row to the type whose Id equals its TurId. Forms left
 * without a type are dropped.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Business
{
    public class FormTanimiDatabase : DatabaseBaseUretim
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FormTanimiDatabase(string database)
             : base(database)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<FormTanimi> ToList()
        {

            var turDatabase = new FormTuruDatabase(UretimCalismaVeritabani);
            var FormTurleri = turDatabase.ToList();

            var data = Database
              .GetTable<FormTanimi>()
              .Select()
              .Where(nameof(FormTanimi.IsDeleted) + " = @" + nameof(FormTanimi.IsDeleted), new DbParameter(nameof(FormTanimi.IsDeleted), false))
              .ToList();

            // FirstOrDefault leaves FormTuru null when no type has that Id, and the next line uses
            // this to remove those forms.
            data.ForEach(v => { v.FormTuru = FormTurleri.FirstOrDefault(c => c.Id == v.TurId); });

            return data.Where(v => v.FormTuru != null).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<FormTanimi> Where(int formTuruId)
        {
            var turDatabase = new FormTuruDatabase(UretimCalismaVeritabani);
            var FormTurleri = turDatabase.ToList();

            var data = Database
                .GetTable<FormTanimi>()
                .Select()
                .Where("TURREF = @" + nameof(FormTanimi.TurId), new DbParameter(nameof(FormTanimi.TurId), formTuruId))
                .Where(nameof(FormTanimi.IsDeleted) + " = @" + nameof(FormTanimi.IsDeleted), new DbParameter(nameof(FormTanimi.IsDeleted), false))
                .ToList();

            data.ForEach(v => { v.FormTuru = FormTurleri.FirstOrDefault(c => c.Id == v.TurId); });

            return data.Where(v => v.FormTuru != null).ToList();

        }

    }
}
