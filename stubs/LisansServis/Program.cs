// Licence web service stand-in: a small HTTP program that answers the SOAP calls of the API's
// licence client. It always refuses: no dealer, no company, no licence for any serial number, and
// every upload is refused. It is not the real licence service.
// Usage: LisansServisStandIn [--port 80]   (serves http://localhost:PORT/api/)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace LisansServisStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 1 && args[0] == "--port" ? int.Parse(args[1]) : 80;
            Start(port);
            Console.WriteLine($"Licence service stand-in on http://localhost:{port}/api/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Serves the SOAP calls on http://localhost:port/api/ until the listener is stopped.</summary>
        public static HttpListener Start(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://localhost:{port}/api/");
            listener.Prefixes.Add($"http://127.0.0.1:{port}/api/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try { Answer(listener.GetContext()); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context)
        {
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            XNamespace tempuri = "http://tempuri.org/";
            var request = XDocument.Load(context.Request.InputStream);
            string method = request.Root.Element(soap + "Body").Elements().First().Name.LocalName;
            string payload = method switch
            {
                "SOLRETORProg_Lisans_Firma_Cek" => "<Firma />",
                "SOLRETORProg_Lisans_Ver" => "<Lisans />",
                "SOLRETORProg_Lisans_Yukle" => "LISANS_REDDEDILDI",
                _ => ""
            };
            var response = new XDocument(new XElement(soap + "Envelope", new XElement(soap + "Body",
                new XElement(tempuri + method + "Response", new XElement(tempuri + method + "Result", payload)))));
            byte[] body = Encoding.UTF8.GetBytes(response.ToString());
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
