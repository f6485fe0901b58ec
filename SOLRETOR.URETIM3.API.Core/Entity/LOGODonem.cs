/*
 * Maps one row of table L_CAPIPERIOD to a record with a firm number, its own number and a begin
 * and end date, renaming each column through Column attributes.
 */
using System;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [System.ComponentModel.DataAnnotations.Schema.Table("L_CAPIPERIOD")]
    public class LOGODonem
    {
        /// <summary>
        /// Id maps LOGICALREF and is marked both key and auto-increment.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("LOGICALREF")]
        [System.ComponentModel.DataAnnotations.AutoIncrement, System.ComponentModel.DataAnnotations.Key]
        public int Id { get; set; }
        /// <summary>
        /// Same short type as LOGOFirma.FirmaNumarasi, which maps NR in L_CAPIFIRM.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("FIRMNR")]
        public short FirmaNumarasi { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("NR")]
        public short DonemNumarasi { get; set; }
        /// <summary>
        /// Both dates are non-nullable DateTime, so a null BEGDATE or ENDDATE has no value to hold
        /// here.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("BEGDATE")]
        public DateTime BaslangicTarihi { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("ENDDATE")]
        public DateTime BitisTarihi { get; set; }
    }
}
