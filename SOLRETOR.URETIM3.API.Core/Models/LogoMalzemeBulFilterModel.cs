/*
 * Turns the filled-in fields of a material search filter into a list of SQL condition strings
 * against LOGICALREF, CODE, NAME and SPECODE through SPECODE5. The caller combines the strings
 * into a query. Text fields become substring LIKE patterns after passing through KucukBuyukDuzelt,
 * and the id becomes an equality test. Null or blank fields add nothing, so an empty filter yields
 * an empty list.
 */
using System.Collections.Generic;

namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class LogoMalzemeBulFilterModel
    {
        public int? Id { get; set; }
        public string Kod { get; set; }
        public string Aciklama { get; set; }
        public string OzelKod { get; set; }
        public string OzelKod2 { get; set; }
        public string OzelKod3 { get; set; }
        public string OzelKod4 { get; set; }
        public string OzelKod5 { get; set; }
        
        public List<string> KosullariAl()
        {
            var sorgu = new List<string>();

            // A null Id compares false with 0, so a null, zero or negative id adds no condition;
            // Id 42 yields LOGICALREF = 42.
            if (Id > 0)
                sorgu.Add(string.Format("LOGICALREF = {0}", Id));

            if (!string.IsNullOrWhiteSpace(Kod))
                sorgu.Add("CODE LIKE '%" + KucukBuyukDuzelt(Kod) + "%'");

            if (!string.IsNullOrWhiteSpace(Aciklama))
                sorgu.Add("NAME LIKE '%" + KucukBuyukDuzelt(Aciklama) + "%'");

            // OzelKod through OzelKod5 search columns SPECODE through SPECODE5.
            if (!string.IsNullOrWhiteSpace(OzelKod))
                sorgu.Add("SPECODE LIKE '%" + KucukBuyukDuzelt(OzelKod) + "%'");

            if (!string.IsNullOrWhiteSpace(OzelKod2))
                sorgu.Add("SPECODE2 LIKE '%" + KucukBuyukDuzelt(OzelKod2) + "%'");

            if (!string.IsNullOrWhiteSpace(OzelKod3))
                sorgu.Add("SPECODE3 LIKE '%" + KucukBuyukDuzelt(OzelKod3) + "%'");

            if (!string.IsNullOrWhiteSpace(OzelKod4))
                sorgu.Add("SPECODE4 LIKE '%" + KucukBuyukDuzelt(OzelKod4) + "%'");

            if (!string.IsNullOrWhiteSpace(OzelKod5))
                sorgu.Add("SPECODE5 LIKE '%" + KucukBuyukDuzelt(OzelKod5) + "%'");

            return sorgu;
        }

        private string KucukBuyukDuzelt(string t)
        {
            return t.Replace("'", "''").Replace("I", "_");
        }
    }
}
