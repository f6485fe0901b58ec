/*
 * Forwards the raw body of a POST to Trigger, unchanged, as a JSON POST to every WebHook record
 * that WebHookDatabase returns; Get returns those same records. Trigger reads the body into a
 * string and loads the hook list, then WebHookGonder posts to each hook in turn. Every outcome is
 * written as one entry by WebHookLogYaz. A failure at one hook is logged and the loop moves on to
 * the next, and Trigger returns 200 once the loop ends. No state is kept between requests.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using System;
using SOLRETOR.URETIM3.API.Core.Entity;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;
using System.Runtime.CompilerServices;
using SOLRETOR.URETIM3.API.Business;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    [ApiController]
    public class HooksController : ControllerBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet]
        public ActionResult<IEnumerable<WebHook>> Get()
        {
            var db = new WebHookDatabase(this.Veritabani());

            var liste = db.ToList();

            return liste;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPost("Trigger")]
        public ActionResult Trigger()
        {
            string requestBody = "";
            // The body is buffered into a MemoryStream and read as text, so an empty body gives an
            // empty string, and that empty string is still posted to every hook.
            using (var ms = new MemoryStream())
            {
                Request.Body.CopyToAsync(ms).Wait();
                ms.Position = 0;//for start read stream from begining.
                using (var sr = new StreamReader(ms))
                {
                    requestBody = sr.ReadToEnd();
                }
            }

            var db = new WebHookDatabase(this.Veritabani());

            var liste = db.ToList();

            WebHookGonder(liste, requestBody);
            
            return Ok();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WebHookGonder(List<WebHook> liste, string data)
        {
            foreach (var wh in liste)
            {
                // A new StringContent and HttpClient are made for each hook and disposed at the
                // end of the iteration, so one hook's Authorization header never carries over to
                // the next.
                using var content = new StringContent(data, System.Text.Encoding.UTF8, "application/json");
                
                using var client = new HttpClient();

                // The Bearer header is only set when Token has non-whitespace text; otherwise the
                // request goes out without authorization.
                if(!string.IsNullOrWhiteSpace(wh.Token))
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", wh.Token);
                }
                
                try
                {
                    // The send is awaited synchronously with Wait, which wraps transport failures
                    // in an AggregateException; that is why the second catch exists. Exceptions of
                    // other types propagate out of Trigger.
                    var result = client.PostAsync(wh.Url, content);
                    result.Wait();
                    using var response = result.Result;
                    
                    // Only exactly 200 counts as success; a 204, for example, takes this branch
                    // and is logged as "204 - NoContent" together with the URL and payload.
                    if(response.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        var hata = "Hata Kodu: " + (int)response.StatusCode + " - " + response.StatusCode.ToString();
                        hata += Environment.NewLine + "URL: " + wh.Url;
                        hata += Environment.NewLine + "Response: ";
                        // The token value itself is never written to the log, only a masked marker
                        // when one is set.
                        if(!string.IsNullOrWhiteSpace(wh.Token))
                        {
                            hata += Environment.NewLine + "Güvenlik Anahtarı: ****";
                        }
                        hata += Environment.NewLine + "Gönderilen Veri: " + data;

                        WebHookLogYaz(hata);
                    }
                    else
                    {
                        // Successful sends are logged too, along with the payload that was sent.
                        var hata = "İşlem Tamandır.";
                        hata += Environment.NewLine + "Gönderilen Veri: " + data;

                        WebHookLogYaz(hata);
                    }
                }
                catch (HttpRequestException e)
                {
                    // The inner exception's message is appended when present, because the outer
                    // message often lacks the underlying cause.
                    var hata = e.Message;
                    if(e.InnerException != null) hata += Environment.NewLine + e.InnerException.Message; 
                    WebHookLogYaz(hata);
                }
                catch (AggregateException e)
                {
                    // Every inner exception message is appended on its own line, so one entry can
                    // span several lines.
                    var hata = e.Message;
                    if(e.InnerExceptions != null)
                    {
                        foreach (var item in e.InnerExceptions)
                        {
                            hata += Environment.NewLine + item.Message;
                        }
                    }
                    
                    WebHookLogYaz(hata);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WebHookLogYaz(string hata)
        {
            // The log path comes from WEB_HOOKS_LOG_FILE_NAME when that setting is non-empty;
            // otherwise it is TriggerErrors.log in the folder of the executing assembly.
            var logDosyaAdi = string.Empty;
            if(string.IsNullOrEmpty(Core.Consts.Settings.WEB_HOOKS_LOG_FILE_NAME))
            {
                // CodeBase is a file URI, so it is parsed and unescaped (for example %20 becomes a
                // space) before the directory part is taken.
                var codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                var uri = new UriBuilder(codeBase);
                var path = Uri.UnescapeDataString(uri.Path);
                var assemblyPath = System.IO.Path.GetDirectoryName(path);

                logDosyaAdi = Path.Combine(assemblyPath, "TriggerErrors.log");
            }
            else{
                logDosyaAdi = Core.Consts.Settings.WEB_HOOKS_LOG_FILE_NAME;
            }
            
            // AppendAllText creates the file if it is missing, and each call appends one
            // timestamped entry ending in a newline.
            var zaman = System.DateTime.Now.ToString("yyyyMMdd-HHmmss");
            System.IO.File.AppendAllText(
                logDosyaAdi,
                zaman + " --- " + hata + Environment.NewLine
            );
        }
    }
}
