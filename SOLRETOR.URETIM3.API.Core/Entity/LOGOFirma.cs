/*
 * Maps a row of L_CAPIFIRM to a record with key, number and name, and carries a list of LOGODonem
 * records that is kept out of the column mapping.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [System.ComponentModel.DataAnnotations.Schema.Table("L_CAPIFIRM")]
    public class LOGOFirma
    {
        [System.ComponentModel.DataAnnotations.AutoIncrement, System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("LOGICALREF")]
        public int Id { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("NR")]
        public short FirmaNumarasi { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("NAME")]
        public string FirmaAdi { get; set; }

        /// <summary>
        /// NotMapped keeps Donemler out of the table mapping, and the private setter means callers
        /// add to this list rather than replace it.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public List<LOGODonem> Donemler { get; private set; }

        /// <summary>
        /// Creates the list up front, so a new instance starts with an empty, non-null Donemler.
        /// </summary>
        public LOGOFirma()
        {
            Donemler = new List<LOGODonem>();
        }
    }
}
