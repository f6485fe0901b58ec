/*
 * Convenience overloads of ResimDatabase that all call the four-argument ToList overload with null
 * as its first argument. Each one differs only in the picture types it asks for.
 */
using System.Collections.Generic;
using SOLRETOR.URETIM3.API.Core.Entity;

namespace SOLRETOR.URETIM3.API.Business
{
    public partial class ResimDatabase
    {
        /// <summary>
        /// Pictures of one record, of one type when tur is given.
        /// </summary>
        public List<Resim> ToList(int referans, ResimTuru? tur, int? malzemeReferansi)
        {
            // A missing tur becomes a null type array rather than an empty one. A given tur
            // becomes a one-element array.
            return ToList(null, referans, tur.HasValue ? new[] { tur.Value } : null, malzemeReferansi);
        }

        public List<Resim> UretimToList(int uretimId)
        {
            // The production, offer and recipe variants each ask for both their Mamul and Hammadde
            // picture types in one call, with no material reference.
            return ToList(null, uretimId, new[] { ResimTuru.UretimMamul, ResimTuru.UretimHammadde }, null);
        }

        public List<Resim> TeklifToList(int teklifId)
        {
            return ToList(null, teklifId, new[] { ResimTuru.TeklifMamul, ResimTuru.TeklifHammadde }, null);
        }

        public List<Resim> ReceteToList(int receteId)
        {
            return ToList(null, receteId, new[] { ResimTuru.ReceteMamul, ResimTuru.ReceteHammadde }, null);
        }
    }
}
