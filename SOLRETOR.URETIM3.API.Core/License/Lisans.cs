/*
 * Holds a license record as a set of string fields plus the time of its last check, and persists
 * it as an encrypted JSON file named after its serial number, in a folder beside the running
 * assembly. SaveCache stamps SonLisansKontrolTarihi with the current time, serializes the whole
 * object with Newtonsoft.Json, encrypts it through PasswordManager and writes it. Load reverses
 * those steps for a given serial number and returns null when no file exists.
 * CacheSureLimitiAsildiMi then reads the restored timestamp to tell whether more than 15 days have
 * passed since that save.
 */
namespace SOLRETOR.URETIM3.API.Core.License
{
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using Newtonsoft.Json;
    using System;
    using SOLRETOR.URETIM3.API.Core.Cryptography;
    using System.IO;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Every public property is part of the JSON that SaveCache writes, so adding, renaming or
    /// removing one changes the cached file format. Older files still deserialize, with any missing
    /// members left at their defaults.
    /// </summary>
    public class Lisans
    {
        private string seriNo;
        /// <summary>
        /// DisplayAttribute only supplies a display name. SERINO's value also becomes the cache
        /// file name in SaveCache, so it must be non-null and usable as a file name.
        /// </summary>
        [DisplayAttribute(Name = "serino")]
        public string SERINO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.seriNo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.seriNo = value;
            }
        }

        private string upt;
        public string UPT
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.upt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.upt = value;
            }
        }

        private string kk;
        public string KK
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.kk;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.kk = value;
            }
        }

        private string lsn;
        public string LSN
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.lsn;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.lsn = value;
            }
        }

        private string tarih;
        public string TARIH
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.tarih;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.tarih = value;
            }
        }

        private string programKodu;
        public string PROGRAMKODU
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.programKodu;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.programKodu = value;
            }
        }

        private string program;
        public string PROGRAM
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.program;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.program = value;
            }
        }

        private string versiyon;
        public string VERSIYON
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.versiyon;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.versiyon = value;
            }
        }

        private string modul;
        public string MODUL
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.modul;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.modul = value;
            }
        }

        private string bayiKod;
        public string BAYIKOD
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.bayiKod;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.bayiKod = value;
            }
        }

        private string bayi;
        public string BAYI
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.bayi;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.bayi = value;
            }
        }

        private string altBayiKod;
        public string ALTBAYIKOD
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.altBayiKod;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.altBayiKod = value;
            }
        }

        private string altBayi;
        public string ALTBAYI
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.altBayi;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.altBayi = value;
            }
        }

        private string firma;
        public string FIRMA
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.firma;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.firma = value;
            }
        }

        private string yetkili;
        public string YETKILI
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.yetkili;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.yetkili = value;
            }
        }

        private string adres;
        public string ADRES
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.adres;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.adres = value;
            }
        }

        private string tel;
        public string TEL
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.tel;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.tel = value;
            }
        }

        private string gsm;
        public string GSM
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.gsm;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.gsm = value;
            }
        }

        private string fax;
        public string FAX
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.fax;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.fax = value;
            }
        }

        private string email;
        public string EMAIL
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.email;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.email = value;
            }
        }

        private string web;
        public string WEB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.web;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.web = value;
            }
        }

        private string vergiNo;
        public string VERGINO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.vergiNo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.vergiNo = value;
            }
        }

        private string vergiDaire;
        public string VERGIDAIRE
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.vergiDaire;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.vergiDaire = value;
            }
        }

        private string il;
        public string IL
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.il;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.il = value;
            }
        }

        private string ilce;
        public string ILCE
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.ilce;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.ilce = value;
            }
        }

        private string msg;
        public string MSG
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.msg;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.msg = value;
            }
        }

        private string trm;
        public string TRM
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.trm;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.trm = value;
            }
        }

        private DateTime sonLisansKontrolTarihi;
        /// <summary>
        /// This holds DateTime.MinValue until SaveCache sets it or Load restores it from a file.
        /// With that default, CacheSureLimitiAsildiMi returns true, so a record that was never
        /// saved counts as past the limit.
        /// </summary>
        public DateTime SonLisansKontrolTarihi
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.sonLisansKontrolTarihi;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.sonLisansKontrolTarihi = value;
            }
        }

        /// <summary>
        /// Call this only after SERINO is set, because Path.Combine throws ArgumentNullException
        /// when the file name is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveCache()
        {
            // The timestamp is set before serializing so that the written JSON carries the time of
            // this save, which later drives the 15-day test.
            this.SonLisansKontrolTarihi = DateTime.Now;
            // The executing assembly's location anchors the folder, so the cache sits next to the
            // binaries whatever the process's current directory is; the process needs write access
            // there.
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var path = Path.Combine(dir, Stubs.Strings.CacheDir);
            // Without this step, WriteAllText would throw DirectoryNotFoundException on the first
            // save.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            var fullPath = Path.Combine(path, this.SERINO);
            // This serializes the whole instance, including the timestamp just set and every
            // contact field, using default Newtonsoft settings.
            var json = JsonConvert.SerializeObject(this);
            // Load decrypts with the same key constant, and the two calls must stay paired for a
            // saved file to round-trip.
            var encData = new PasswordManager().Encrypt(json, Stubs.Strings.CryptoDataKey);
            // WriteAllText replaces any existing file for the same serial number, so each serial
            // number has at most one cached record.
            File.WriteAllText(fullPath, encData);
        }

        /// <summary>
        /// Returns null when no cache file exists for seriNo, and the deserialized record
        /// otherwise. A null seriNo makes Path.Combine throw before any file check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Lisans Load(string seriNo)
        {
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var path = Path.Combine(dir, Stubs.Strings.CacheDir);
            // Even a read creates the cache folder when it is missing, so the first Load leaves an
            // empty folder behind.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            var fullPath = Path.Combine(path, seriNo);
            if (!File.Exists(fullPath))
                return null;
            var encData = File.ReadAllText(fullPath);
            // Nothing here catches exceptions from decryption or JSON parsing, so any they throw
            // reach the caller; only a missing file yields null.
            var decData = new PasswordManager().Decrypt(encData, Stubs.Strings.CryptoDataKey);
            // DeserializeObject returns null when the decrypted text is the JSON literal null, so
            // an existing file does not guarantee a non-null result.
            var model = JsonConvert.DeserializeObject<Lisans>(decData);
            return model;
        }

        /// <summary>
        /// Returns true once more than 15 days have passed since SonLisansKontrolTarihi. A save at
        /// day 0, 10:00 sets the limit at day 15, 10:00: at 09:59 that day the result is false, and
        /// at 10:01 it is true. Exactly at the limit the strict &lt; also gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CacheSureLimitiAsildiMi()
        {
            // Both the saved value and this check use local DateTime.Now, so a change of the
            // machine clock or time zone between save and check shifts the result by that amount.
            return this.SonLisansKontrolTarihi.AddDays(15) < DateTime.Now;
        }
    }
}
