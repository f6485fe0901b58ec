/*
 * Describes one row of the CALISMAALANI table. Each of its four properties, an integer ID, a VT
 * string, an ACK string and an AKTIF flag, is a plain get/set wrapper over a private field, and
 * its Column attribute gives the exact column name. Nothing is validated, so null strings are
 * stored as given.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The Table and Column attribute strings fix the database names, so renaming a C# property
    /// leaves the mapping intact, while editing an attribute string changes it.
    /// </summary>
    [Table("CALISMAALANI")]
    public class CalismaAlani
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

        private string veritabani;
        /// <summary>
        /// Unlike VT in CalismaAlaniFirmaDonem, this property declares no MaxLength, so no length
        /// limit is stated on this side.
        /// </summary>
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

        private string aciklama;
        [Column("ACK")]
        public string Aciklama
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.aciklama;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.aciklama = value;
            }
        }

        private bool aktif;
        [Column("AKTIF")]
        public bool Aktif
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.aktif;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.aktif = value;
            }
        }
    }
}
