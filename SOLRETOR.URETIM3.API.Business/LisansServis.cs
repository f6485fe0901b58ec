/*
 * Calls a SOAP license web service at one URL for four operations: fetching a company record by
 * tax number, fetching a license by serial number, uploading a license, and fetching a dealer
 * record. Each call builds a SOAPRequestMethod with a password and one key parameter, posts it
 * through a new WCFSoapRequest, and takes the text of the first child of the response root's first
 * child. The company and license fetches treat that text as a nested XML document, parse it again
 * and copy named child elements into model properties. The upload and dealer calls return that
 * text unchanged, and every method returns null when the response or its text is missing.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Threading.Tasks;
using SOLRETOR.URETIM3.API.Core;
using SOLRETOR.URETIM3.API.Core.License;
using SOLRETOR.URETIM3.API.Core.LicenseWebService;
using SOLRETOR.URETIM3.API.Core.Models;

namespace SOLRETOR.URETIM3.API.Business
{
    public class LisansServis
    {
        /// <summary>
        /// Set once in the constructor; every request in this class is posted to this address.
        /// </summary>
        private string _url;

        public LisansServis(string url)
        {
            // Rejecting null here means every later PostAsync call receives a non-null address.
            if (url == null) throw new ArgumentNullException("url");
            this._url = url;
        }

        /// <summary>
        /// Returns a LisansFirmaModel for the given tax number, or null when the service sends no
        /// payload or an empty record.
        /// </summary>
        public async Task<LisansFirmaModel> FirmaXmlAsync(string password, string vergino)
        {
            var request = new SOAPRequestMethod("SOLRETORProg_Lisans_Firma_Cek");

            request.Parameters.Add(new SOAPRequestMethodParameter("password", password));
            request.Parameters.Add(new SOAPRequestMethodParameter("vergino", vergino));

            var net = new WCFSoapRequest();

            XDocument gelen = await net.PostAsync(this._url, request);
            // Value joins all descendant text, so XML that arrives escaped inside this element
            // comes out as markup that can be parsed again below.
            string xmlGelen = gelen?.Root.Elements().FirstOrDefault()?.Elements().FirstOrDefault()?.Value;
            if (xmlGelen == null)
                return null;
            XDocument dose = null;
            using (MemoryStream memo = new MemoryStream())
            {
                // The string is turned into UTF-8 bytes and the stream is rewound to position 0 so
                // XmlReader reads the payload from its start.
                byte[] data = Encoding.UTF8.GetBytes(xmlGelen);
                memo.Write(data, 0, data.Length);
                memo.Position = 0;
                // Ignoring DTDs and using no resolver means a DOCTYPE is skipped and no external
                // entities are fetched. IgnoreWhitespace drops whitespace-only nodes between
                // elements. Text that is not well-formed XML makes Load throw an XmlException.
                using (XmlReader reader = XmlReader.Create(memo, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, IgnoreWhitespace = true }))
                    dose = XDocument.Load(reader);
            }

            // A root with no child elements, such as a self-closing root tag, counts as "not
            // found" and gives null instead of a half-filled model.
            if (!dose.Root.HasElements)
                return null;

            // dose.Elements().First() is the root element. Every named child must be present,
            // because Element returns null for a missing name and reading .Value on it throws
            // NullReferenceException.
            LisansFirmaModel gelenbilgi = new LisansFirmaModel
            {
                Unvan = dose.Elements().First().Element("Unvan").Value,
                Yetkili = dose.Elements().First().Element("Yetkili").Value,
                VergiNo = dose.Elements().First().Element("VergiNo").Value,
                VergiDairesi = dose.Elements().First().Element("VergiDairesi").Value,
                Telefon = dose.Elements().First().Element("Telefon").Value,
                GSM = dose.Elements().First().Element("GSM").Value,
                Fax = dose.Elements().First().Element("Fax").Value,
                Email = dose.Elements().First().Element("Email").Value,
                Web = dose.Elements().First().Element("Web").Value,
                Il = dose.Elements().First().Element("Il").Value,
                Ilce = dose.Elements().First().Element("Ilce").Value,
                Adres = dose.Elements().First().Element("Adres").Value,
            };

            return gelenbilgi;
        }

        /// <summary>
        /// Fetches the license for a serial number and parses it the same way as FirmaXmlAsync. It
        /// returns null when there is no payload or the root is empty.
        /// </summary>
        public async Task<Lisans> LisansAlXmlAsync(string password, string serino)
        {
            var request = new SOAPRequestMethod("SOLRETORProg_Lisans_Ver");
            request.Parameters.Add(new SOAPRequestMethodParameter("password", password));
            request.Parameters.Add(new SOAPRequestMethodParameter("serino", serino));

            var net = new WCFSoapRequest();
            XDocument gelen = await net.PostAsync(this._url, request);
            string xmlGelen = gelen?.Root.Elements().FirstOrDefault()?.Elements().FirstOrDefault()?.Value;
            if (xmlGelen == null)
                return null;
            XDocument dose = null;
            using (MemoryStream memo = new MemoryStream())
            {
                byte[] data = Encoding.UTF8.GetBytes(xmlGelen);
                memo.Write(data, 0, data.Length);
                memo.Position = 0;
                using (XmlReader reader = XmlReader.Create(memo, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, IgnoreWhitespace = true }))
                    dose = XDocument.Load(reader);
            }

            if (!dose.Root.HasElements)
                return null;
            // The element names match the ones LisansVerXmlAsync writes, so an uploaded license
            // reads back with the same values. Some names differ from the property names: Unvan
            // fills FIRMA, MESSAGE fills MSG and Terminal fills TRM. Any missing element makes
            // .Value throw.
            Lisans gelenbilgi = new Lisans
            {
                SERINO = dose.Root.Element("serino").Value,
                UPT = dose.Root.Element("upt").Value,
                KK = dose.Root.Element("kk").Value,
                LSN = dose.Root.Element("lsn").Value,
                TARIH = dose.Root.Element("tarih").Value,
                PROGRAMKODU = dose.Root.Element("ProgramKodu").Value,
                PROGRAM = dose.Root.Element("Program").Value,
                VERSIYON = dose.Root.Element("Versiyon").Value,
                MODUL = dose.Root.Element("Modul").Value,
                BAYIKOD = dose.Root.Element("BAYIKOD").Value,
                BAYI = dose.Root.Element("BAYI").Value,
                ALTBAYIKOD = dose.Root.Element("ALTBAYIKOD").Value,
                ALTBAYI = dose.Root.Element("ALTBAYI").Value,
                FIRMA = dose.Root.Element("Unvan").Value,
                YETKILI = dose.Root.Element("Yetkili").Value,
                ADRES = dose.Root.Element("Adres").Value,
                TEL = dose.Root.Element("Telefon").Value,
                GSM = dose.Root.Element("GSM").Value,
                FAX = dose.Root.Element("Fax").Value,
                EMAIL = dose.Root.Element("Email").Value,
                WEB = dose.Root.Element("Web").Value,
                VERGINO = dose.Root.Element("VergiNo").Value,
                VERGIDAIRE = dose.Root.Element("VergiDairesi").Value,
                IL = dose.Root.Element("Il").Value,
                ILCE = dose.Root.Element("Ilce").Value,
                MSG = dose.Root.Element("MESSAGE").Value,
                TRM = dose.Root.Element("Terminal").Value,
            };
            return gelenbilgi;
        }

        /// <summary>
        /// Serializes the license to XML, uploads it with the password, and returns the service's
        /// reply text, or null if there is none.
        /// </summary>
        public async Task<string> LisansVerXmlAsync(string password, Lisans lisans)
        {
            if (password == null) throw new ArgumentNullException("password");
            if (lisans == null) throw new ArgumentNullException("lisans");

            // A property that is null produces an empty element such as <kk />, because XElement
            // ignores null content. Each element is still written, so the reader in
            // LisansAlXmlAsync finds all of them.
            XDocument lsn = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                new XElement("Lisans",
                    new XElement("serino", lisans.SERINO),
                    new XElement("upt", lisans.UPT),
                    new XElement("kk", lisans.KK),
                    new XElement("lsn", lisans.LSN),
                    new XElement("tarih", lisans.TARIH),
                    new XElement("ProgramKodu", lisans.PROGRAMKODU),
                    new XElement("Program", lisans.PROGRAM),
                    new XElement("Versiyon", lisans.VERSIYON),
                    new XElement("Modul", lisans.MODUL),
                    new XElement("BAYIKOD", lisans.BAYIKOD),
                    new XElement("BAYI", lisans.BAYI),
                    new XElement("ALTBAYIKOD", lisans.ALTBAYIKOD),
                    new XElement("ALTBAYI", lisans.ALTBAYI),
                    new XElement("Unvan", lisans.FIRMA),
                    new XElement("Yetkili", lisans.YETKILI),
                    new XElement("Adres", lisans.ADRES),
                    new XElement("Telefon", lisans.TEL),
                    new XElement("GSM", lisans.GSM),
                    new XElement("Fax", lisans.FAX),
                    new XElement("Email", lisans.EMAIL),
                    new XElement("Web", lisans.WEB),
                    new XElement("VergiNo", lisans.VERGINO),
                    new XElement("VergiDairesi", lisans.VERGIDAIRE),
                    new XElement("Il", lisans.IL),
                    new XElement("Ilce", lisans.ILCE),
                    new XElement("MESSAGE", lisans.MSG),
                    new XElement("Terminal", lisans.TRM)));

            // XDocument.ToString leaves out the XML declaration, so only the Lisans element and
            // its children are sent.
            string xmlGonder = lsn.ToString();

            var request = new SOAPRequestMethod("SOLRETORProg_Lisans_Yukle");
            request.Parameters.Add(new SOAPRequestMethodParameter("password", password));
            request.Parameters.Add(new SOAPRequestMethodParameter("lisansXml", xmlGonder));

            var net = new WCFSoapRequest();

            XDocument gelen = await net.PostAsync(this._url, request);
            // The reply is read from the same first-grandchild position as the fetch methods, but
            // it is returned as plain text and is not parsed.
            string mesaj = gelen?.Root.Elements().FirstOrDefault()?.Elements().FirstOrDefault()?.Value;
            if (mesaj == null)
                return null;
            return mesaj;
        }

        /// <summary>
        /// Returns the dealer payload for a code as the raw string without parsing it. The result
        /// is null when the response or its first grandchild is missing.
        /// </summary>
        public async Task<string> BayiXmlAsync(string password, string kod)
        {
            var request = new SOAPRequestMethod("SOLRETORProg_Lisans_Bayi_Cek");
            request.Parameters.Add(new SOAPRequestMethodParameter("password", password));
            request.Parameters.Add(new SOAPRequestMethodParameter("kod", kod));

            var net = new WCFSoapRequest();

            XDocument gelen = await net.PostAsync(this._url, request);
            string xmlGelen = gelen?.Root.Elements().FirstOrDefault()?.Elements().FirstOrDefault()?.Value;
            return xmlGelen;
        }
    }
}
