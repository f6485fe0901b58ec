/*
 * Describes one row of CALISMAALANIFIRMADONEM, which pairs a CALISMAALANIID integer with a VT
 * string and FIRMANO and DONEMNO numbers. Each property maps to the column named in its Column
 * attribute and only stores or returns its private field.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.CompilerServices;

    [Table("CALISMAALANIFIRMADONEM")]
    public class CalismaAlaniFirmaDonem
    {
        private int id;
        [Column("ID")]
        public int Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.id;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.id = value;
            }
        }

        private int calismaAlaniId;
        /// <summary>
        /// This is stored as a plain integer. No ForeignKey attribute or navigation property is
        /// declared, so nothing in this type ties it to CalismaAlani.Id or checks that such a row
        /// exists.
        /// </summary>
        [Column("CALISMAALANIID")]
        public int CalismaAlaniId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.calismaAlaniId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.calismaAlaniId = value;
            }
        }

        private string veritabani;
        /// <summary>
        /// MaxLength(50) declares a 50-character limit for VT as metadata only; the setter below
        /// accepts longer strings unchanged.
        /// </summary>
        [MaxLength(50)]
        [Column("VT")]
        public string Veritabani
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.veritabani;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.veritabani = value;
            }
        }

        private short firmaNo;
        /// <summary>
        /// The short type limits FirmaNo, and DonemNo below, to -32768..32767. Assigning a larger
        /// int needs an explicit cast, which wraps silently in an unchecked context: (short)40000
        /// becomes -25536.
        /// </summary>
        [Column("FIRMANO")]
        public short FirmaNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.firmaNo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.firmaNo = value;
            }
        }

        private short donemNo;
        [Column("DONEMNO")]
        public short DonemNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.donemNo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.donemNo = value;
            }
        }
    }
}
