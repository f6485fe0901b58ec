using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using System.Collections.Generic;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Business
{
    /// <summary>
    /// Users (KULLANICI) of the master catalog.
    /// </summary>
    public class KullaniciDatabase : DatabaseBaseUretim
    {
        public List<Kullanici> Kullanicilar()
        {
            return Database.GetTable<Kullanici>().Select().ToList();
        }

        /// <summary>
        /// Null when no user has that id.
        /// </summary>
        public Kullanici Kullanici(int id)
        {
            return Database.GetTable<Kullanici>().Select().Where("ID = @ID", new DbParameter("ID", id)).ToList().FirstOrDefault();
        }

        /// <summary>
        /// Null when no user has that name and password.
        /// </summary>
        public Kullanici KullaniciBul(string kullaniciAdi, string sifre)
        {
            return Database.GetTable<Kullanici>().Select()
                .Where("KULLANICI = @KULLANICI", new DbParameter("KULLANICI", kullaniciAdi))
                .Where("SIFRE = @SIFRE", new DbParameter("SIFRE", sifre))
                .ToList().FirstOrDefault();
        }
    }
}
