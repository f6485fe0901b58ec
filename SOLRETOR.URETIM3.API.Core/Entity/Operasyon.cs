/*
 * Maps one row of table OPERASYON, renaming ID, NO, ACK, FASON and SURE to properties through
 * Column attributes.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("OPERASYON")]
    public class Operasyon
    {
        [Column("ID")]
        public int Id { get; set; }
        [Column("NO")]
        public int Numara { get; set; }
        [Column("ACK")]
        public string Aciklama { get; set; }
        /// <summary>
        /// Typed as OperasyonFason, so the FASON column value must convert to that type when read.
        /// </summary>
        [Column("FASON")]
        public OperasyonFason Fason { get; set; }
        [Column("SURE")]
        public int Sure { get; set; }
    }
}
