/*
 * Posts a SOAP envelope built from a SOAPRequestMethod and returns the parsed XML reply. The
 * method element and every parameter element go in one fixed namespace, while Envelope and Body
 * use the SOAP envelope namespace. The document is serialized to bytes, turned into string content
 * and sent as text/xml. A reply with a success status is read into memory and loaded as XML; any
 * other status yields null rather than an exception.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Xml.Linq;
using System.IO;

namespace SOLRETOR.URETIM3.API.Core.LicenseWebService
{
    public class WCFSoapRequest
    {
        public async Task<XDocument> PostAsync(string url, SOAPRequestMethod method)
        {
            if (url == null) throw new ArgumentNullException(nameof(url));
            if (method == null) throw new ArgumentNullException(nameof(method));
            var ns = (XNamespace) "http://tempuri.org/";
            var ns2 = (XNamespace) "http://schemas.xmlsoap.org/soap/envelope/";
            var xml = new XDocument(
                          new XDeclaration("1.0", "utf-8", "yes"),
                          new XElement(ns2 + "Envelope",
                              new XElement(ns2 + "Body",
                                  new XElement(ns + method.MethodName,
                                      from x in method.Parameters
                                      select new XElement(ns + x.Name, x.Value)
                                  )
                              )
                          )
                      );

            StringContent content = null;
            using (var ms = new MemoryStream())
            {
                xml.Save(ms);

                ms.Flush();
                // Bypassing System.Net.Http.StreamContent bug dealing with large stream content caused .NET to throw OutOfMemoryException on large payloads.
                // See http://stackoverflow.com/questions/16416601/c-sharp-httpclient-5mb-limit
                var buffer = ms.ToArray();
                var contentString = Encoding.Default.GetString(buffer);
                content = new StringContent(contentString, Encoding.UTF8, "text/xml");
                buffer = null;
                contentString = null;
            }
            var httpClient = new HttpClient();
            var message = await httpClient.PostAsync(url, content);
            if (message.IsSuccessStatusCode)
            {
                using (var ms = new MemoryStream())
                {
                    await message.Content.CopyToAsync(ms);
                    ms.Flush();
                    // Rewind after the copy, otherwise Load would start at the end of the stream
                    // and find no XML.
                    ms.Position = 0;
                    return XDocument.Load(ms);
                }
            }
            
            return null;
        }
    }
}
