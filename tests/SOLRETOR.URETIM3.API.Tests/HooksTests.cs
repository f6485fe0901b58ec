/*
 * Checks the webhook trigger end to end with two hooks. One URL has a local HttpListener behind
 * it, and the other points at a free port where nothing listens. The posted body must reach the
 * first hook with its bearer token, and the log must record one outcome line per hook.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace SOLRETOR.URETIM3.API.Tests
{
    [Collection("api")]
    public class HooksTests
    {
        private readonly ApiFixture _api;

        public HooksTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void TriggerDeliversBodyToEveryHookAndLogsEachOutcome()
        {
            int open = ApiFixture.FreePort(), closed = ApiFixture.FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{open}/");
            listener.Start();
            // Serves exactly one request: GetContext blocks until it arrives, then the body and
            // the Authorization header are returned for the asserts.
            var received = Task.Run(() =>
            {
                var context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                string auth = context.Request.Headers["Authorization"];
                context.Response.StatusCode = 200;
                context.Response.Close();
                return (body, auth);
            });
            // Clears rows left by other tests, so only the two hooks below are triggered.
            _api.Execute(ApiFixture.Work, "DELETE FROM WEBHOOK");
            _api.Insert(ApiFixture.Work, "WEBHOOK", new { URL = $"http://127.0.0.1:{open}/hook", TOKEN = "hook-token" });
            _api.Insert(ApiFixture.Work, "WEBHOOK", new { URL = $"http://127.0.0.1:{closed}/hook", TOKEN = "" });
            string log = Core.Consts.Settings.WEB_HOOKS_LOG_FILE_NAME;
            // Removing the old log makes the two-line count below reflect this trigger only.
            if (File.Exists(log)) File.Delete(log);

            var response = _api.Client.PostAsync("api/Hooks/Trigger", ApiFixture.Json(new { siparis = 42 })).Result;

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.True(received.Wait(10000));
            Assert.Equal("{\"siparis\":42}", received.Result.body);
            Assert.Equal("Bearer hook-token", received.Result.auth);
            listener.Stop();
            // Lines with the " --- " separator count as outcome lines. One must hold the success
            // text, and the other, from the unreachable hook, must not.
            var lines = File.ReadAllLines(log).Where(l => l.Contains(" --- ")).ToList();
            Assert.Equal(2, lines.Count);
            Assert.Contains(lines, l => l.Contains("İşlem Tamandır."));
            Assert.Contains(lines, l => !l.Contains("İşlem Tamandır."));

            var hooks = _api.Get("api/Hooks");
            Assert.Equal(new[] { $"http://127.0.0.1:{open}/hook", $"http://127.0.0.1:{closed}/hook" }, hooks.Select(h => (string)h["url"]));
        }
    }
}
