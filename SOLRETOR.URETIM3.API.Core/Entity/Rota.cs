/*
 * Maps ROTA rows with Id, Numara, ACK text, a RotaSurec value, an integer Sure and an OzelKod
 * string. Id has no Key or AutoIncrement attribute here, unlike the form entities.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("ROTA")]
    public class Rota
    {
        [Column("ID")]
        public int Id { get; set; }
        [Column("NO")]
        public int Numara { get; set; }
        [Column("ACK")]
        public string Aciklama { get; set; }
        [Column("SRC")]
        public RotaSurec Surec { get; set; }
        [Column("SURE")]
        public int Sure { get; set; }
        [Column("OZKOD")]
        public string OzelKod { get; set; }
    }
}
