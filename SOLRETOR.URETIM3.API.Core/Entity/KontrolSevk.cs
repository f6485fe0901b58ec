using SOLRETOR.URETIM3.API.Core.Abstract;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    /// <summary>
    /// Maps one KONTROLSEVK row. Id is filled by the database identity, so it is not set on insert.
    /// Modul and Tur are stored as tinyint, so their enum values must stay within 0 to 255. Only
    /// Degistiren, DegistirmeTarihi and ACK may be null. CODE, NAME and Birim must be set before
    /// saving, within 50, 50 and 20 characters.
    /// </summary>
    [Table("KONTROLSEVK")]
    public class KontrolSevk : IEntity
    {
        /// <summary>
        /// [ID] [int] IDENTITY(1,1) NOT NULL,
        /// </summary>
        [Column("ID")]
        [AutoIncrement]
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// [MODUL] [tinyint] NOT NULL,
        /// </summary>
        [Column("MODUL")]
        public KontrolFormModul Modul { get; set; }

        /// <summary>
        /// [FORMTANIMREF] [int] NOT NULL,
        /// </summary>
        [Column("FORMTANIMREF")]
        public int FormTanimRef { get; set; }

        /// <summary>
        /// [UREF] [int] NOT NULL,
        /// </summary>
        [Column("UREF")]
        public int ReferansId { get; set; }

        /// <summary>
        /// [TUR] [tinyint] NOT NULL,
        /// </summary>
        [Column("TUR")]
        public KontrolSevkMalzemeTuru Tur { get; set; }

        /// <summary>
        /// [LOGICALREF] [int] NOT NULL,
        /// </summary>
        [Column("LOGICALREF")]
        public int LOGICALREF { get; set; }

        /// <summary>
        /// [CODE] [nvarchar](50) NOT NULL,
        /// </summary>
        [Column("CODE")]
        public string CODE { get; set; }

        /// <summary>
        /// [NAME] [nvarchar](50) NOT NULL,
        /// </summary>
        [Column("NAME")]
        public string NAME { get; set; }

        /// <summary>
        /// [MIKTAR] [float] NOT NULL,
        /// </summary>
        [Column("MIKTAR")]
        public double Miktar { get; set; }

        /// <summary>
        /// [MIKTARKONTROL] [float] NOT NULL,
        /// </summary>
        [Column("MIKTARKONTROL")]
        public double KontrolMiktari { get; set; }

        /// <summary>
        /// [BIRIM] [nvarchar](20) NOT NULL,
        /// </summary>
        [Column("BIRIM")]
        public string Birim { get; set; }

        /// <summary>
        /// [ONAY] [bit] NOT NULL,
        /// </summary>
        [Column("ONAY")]
        public bool Onay { get; set; }

        /// <summary>
        /// [EN] [float] NOT NULL,
        /// </summary>
        [Column("EN")]
        public double En { get; set; }

        /// <summary>
        /// [BOY] [float] NOT NULL,
        /// </summary>
        [Column("BOY")]
        public double Boy { get; set; }

        /// <summary>
        /// [YUKSEKLIK] [float] NOT NULL,
        /// </summary>
        [Column("YUKSEKLIK")]
        public double Yukseklik { get; set; }

        /// <summary>
        /// [DESI] [float] NOT NULL,
        /// </summary>
        [Column("DESI")]
        public double Desi { get; set; }

        /// <summary>
        /// [OLUSTURAN] [int] NOT NULL,
        /// </summary>
        [Column("OLUSTURAN")]
        public int Olusturan { get; set; }

        /// <summary>
        /// [OLUS_TRH] [datetime] NOT NULL,
        /// </summary>
        [Column("OLUS_TRH")]
        public DateTime OlusturmaTarihi { get; set; }

        /// <summary>
        /// [DEGISTIREN] [int] NULL,
        /// </summary>
        [Column("DEGISTIREN")]
        public int? Degistiren { get; set; }

        /// <summary>
        /// [DEGIS_TRH] [datetime] NULL,
        /// </summary>
        [Column("DEGIS_TRH")]
        public DateTime? DegistirmeTarihi { get; set; }

        /// <summary>
        /// [ACK] [nvarchar](max) NULL
        /// </summary>
        [Column("ACK")]
        public string ACK { get; set; }
        /// <summary>
        /// The explicit parameterless constructor keeps the type creatable by mappers and
        /// serializers that set properties after construction.
        /// </summary>
        public KontrolSevk()
        {
        }        
    }
}
