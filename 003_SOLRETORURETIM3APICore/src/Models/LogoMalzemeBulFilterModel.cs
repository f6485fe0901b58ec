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
        
        /// <summary>
        /// Builds one condition per filled-in criterion and returns an empty list when none is set.
        /// Text criteria match anywhere in the column.
        /// </summary>
        public List<string> KosullariAl()
        {
            var sorgu = new List<string>();

            // A null, zero or negative Id adds no condition.
            if (Id > 0)
                sorgu.Add(string.Format("STKLINEID = {0}", Id));

            if (!string.IsNullOrWhiteSpace(Kod))
                sorgu.Add("Kod LIKE '%" + KucukBuyukDuzelt(Kod) + "%'");

            if (!string.IsNullOrWhiteSpace(Aciklama))
                sorgu.Add("Aciklama LIKE '%" + KucukBuyukDuzelt(Aciklama) + "%'");

            // OzelKod through OzelKod5 search columns Aciklama3 through Aciklama7.
            if (!string.IsNullOrWhiteSpace(OzelKod))
                sorgu.Add("Aciklama3 LIKE '%" + KucukBuyukDuzelt(OzelKod) + "%'");

            if (!string.IsNullOrWhiteSpace(OzelKod2))
                sorgu.Add("Aciklama4 LIKE '%" + KucukBuyukDuzelt(OzelKod2) + "%'");

            if (!string.IsNullOrWhiteSpace(OzelKod3))
                sorgu.Add("Aciklama5 LIKE '%" + KucukBuyukDuzelt(OzelKod3) + "%'");

            if (!string.IsNullOrWhiteSpace(OzelKod4))
                sorgu.Add("Aciklama6 LIKE '%" + KucukBuyukDuzelt(OzelKod4) + "%'");

            if (!string.IsNullOrWhiteSpace(OzelKod5))
                sorgu.Add("Aciklama7 LIKE '%" + KucukBuyukDuzelt(OzelKod5) + "%'");

            return sorgu;
        }

        private string KucukBuyukDuzelt(string t)
        {
            // Doubles single quotes so the value stays one literal. "I" becomes LIKE's
            // one-character wildcard, so "AIB" also matches "AXB".
            return t.Replace("'", "''").Replace("I", "_");
        }
    }
}
