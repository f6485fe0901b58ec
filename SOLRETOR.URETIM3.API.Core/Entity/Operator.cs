/*
 * Maps one row of the OPERATOR table, reading the operator's number from column NO into Id and the
 * name from column OPERATOR into Ad.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("OPERATOR")]
    public class Operator
    {
        /// <summary>
        /// Hidden from the debugger so that only the property appears there, not the value twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;

        /// <summary>
        ///  Operatorun referans kodu
        /// </summary>
        [Column("NO")]
        public int Id { get => _id; set => _id = value; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ad;

        /// <summary>
        ///  Operatorun Adý
        /// </summary>
        [Column("OPERATOR")]
        public string Ad { get => _ad; set => _ad = value; }
    }
}
