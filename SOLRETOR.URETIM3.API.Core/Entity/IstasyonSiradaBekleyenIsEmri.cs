/*
 * Holds one record of flat values as a mutable object. Each property reads and writes its own
 * private field directly, with no validation, conversion or side effects. No constructor is
 * declared, so a new instance starts with null strings, zero numbers and DateTime.MinValue dates
 * until callers assign them. Nothing links the properties, so they can be set in any order. Two
 * instances compare by reference, because no equality members are overridden.
 */
using System;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public class IstasyonSiradaBekleyenIsEmri
    {

        #region Basic Properties

        /// <summary>
        /// Starts as null. The setter accepts null and empty strings alike, so readers must check
        /// for both; the same holds for every string property below.
        /// </summary>
        private string siraDurum;
        public string SiraDurum
        {
            get
            {
                return this.siraDurum;
            }
            set
            {
                this.siraDurum = value;
            }
        }

        /// <summary>
        /// A short, so values are limited to -32768 through 32767. A caller converting from int
        /// must cast, and an unchecked cast such as (short)40000 wraps to -25536 before it ever
        /// reaches this field.
        /// </summary>
        private short oncekiOperasyonDurumu;
        public short OncekiOperasyonDurumu
        {
            get
            {
                return this.oncekiOperasyonDurumu;
            }
            set
            {
                this.oncekiOperasyonDurumu = value;
            }
        }

        private string oncekiOperasyon;
        public string OncekiOperasyon
        {
            get
            {
                return this.oncekiOperasyon;
            }
            set
            {
                this.oncekiOperasyon = value;
            }
        }

        private string oncekiIstasyon;
        public string OncekiIstasyon
        {
            get
            {
                return this.oncekiIstasyon;
            }
            set
            {
                this.oncekiIstasyon = value;
            }
        }

        /// <summary>
        /// Defaults to 0 on a new instance, so a stored 0 cannot be told apart from an ID that was
        /// never assigned.
        /// </summary>
        private int id;
        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        private string uNO;
        public string UNO
        {
            get
            {
                return this.uNO;
            }
            set
            {
                this.uNO = value;
            }
        }

        private string uACK;
        public string UACK
        {
            get
            {
                return this.uACK;
            }
            set
            {
                this.uACK = value;
            }
        }

        private string bNO;
        public string BNO
        {
            get
            {
                return this.bNO;
            }
            set
            {
                this.bNO = value;
            }
        }

        private string sIPARISNO;
        public string SIPARISNO
        {
            get
            {
                return this.sIPARISNO;
            }
            set
            {
                this.sIPARISNO = value;
            }
        }

        private string dIZNO;
        public string DIZNO
        {
            get
            {
                return this.dIZNO;
            }
            set
            {
                this.dIZNO = value;
            }
        }

        private string pRJ;
        public string PRJ
        {
            get
            {
                return this.pRJ;
            }
            set
            {
                this.pRJ = value;
            }
        }

        /// <summary>
        /// Defaults to DateTime.MinValue when never set. The assigned value is stored exactly as
        /// given, including its Kind, so no time-zone conversion happens here.
        /// </summary>
        private DateTime bTARIH;
        public DateTime BTARIH
        {
            get
            {
                return this.bTARIH;
            }
            set
            {
                this.bTARIH = value;
            }
        }

        /// <summary>
        /// Set independently of BTARIH, so no ordering between the two dates is enforced by this
        /// class. Like BTARIH, it reads as DateTime.MinValue until it is assigned.
        /// </summary>
        private DateTime eTARIH;
        public DateTime ETARIH
        {
            get
            {
                return this.eTARIH;
            }
            set
            {
                this.eTARIH = value;
            }
        }

        private int mREF;
        public int MREF
        {
            get
            {
                return this.mREF;
            }
            set
            {
                this.mREF = value;
            }
        }

        private string mKOD;
        public string MKOD
        {
            get
            {
                return this.mKOD;
            }
            set
            {
                this.mKOD = value;
            }
        }

        private string mACK;
        public string MACK
        {
            get
            {
                return this.mACK;
            }
            set
            {
                this.mACK = value;
            }
        }

        private string mBIRIM;
        public string MBIRIM
        {
            get
            {
                return this.mBIRIM;
            }
            set
            {
                this.mBIRIM = value;
            }
        }

        /// <summary>
        /// A double, so fractional amounts are held in binary floating point. For example, adding
        /// 0.1 and 0.2 gives 0.30000000000000004, so comparing summed amounts for exact equality
        /// can fail.
        /// </summary>
        private double mIKTAR;
        public double MIKTAR
        {
            get
            {
                return this.mIKTAR;
            }
            set
            {
                this.mIKTAR = value;
            }
        }

        private string aMBAR;
        public string AMBAR
        {
            get
            {
                return this.aMBAR;
            }
            set
            {
                this.aMBAR = value;
            }
        }

        private int uRTROYID;
        public int URTROYID
        {
            get
            {
                return this.uRTROYID;
            }
            set
            {
                this.uRTROYID = value;
            }
        }

        private int oPRSID;
        public int OPRSID
        {
            get
            {
                return this.oPRSID;
            }
            set
            {
                this.oPRSID = value;
            }
        }

        private string oPRS;
        public string OPRS
        {
            get
            {
                return this.oPRS;
            }
            set
            {
                this.oPRS = value;
            }
        }

        /// <summary>
        /// Another short field. Like OncekiOperasyonDurumu, it holds only values from -32768
        /// through 32767 and reads as 0 until set.
        /// </summary>
        private short iSLEM;
        public short ISLEM
        {
            get
            {
                return this.iSLEM;
            }
            set
            {
                this.iSLEM = value;
            }
        }

        /// <summary>
        /// An int with no range check, so negative values are kept as given. An unassigned value
        /// reads as 0, the same as an explicit 0.
        /// </summary>
        private int oPRSSIRA;
        public int OPRSSIRA
        {
            get
            {
                return this.oPRSSIRA;
            }
            set
            {
                this.oPRSSIRA = value;
            }
        }

        /// <summary>
        /// Like the other int properties, it defaults to 0 and is stored without any check against
        /// the other fields of the same instance.
        /// </summary>
        private int istasyonId;
        public int IstasyonId
        {
            get
            {
                return this.istasyonId;
            }
            set
            {
                this.istasyonId = value;
            }
        }
        #endregion
    }
}
