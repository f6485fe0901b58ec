using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    /// <summary>
    /// A URL that HooksController.Trigger posts to, with an optional Bearer token.
    /// </summary>
    [Table("WEBHOOK")]
    public class WebHook
    {
        [Column("URL")]
        public string Url { get; set; }
        [Column("TOKEN")]
        public string Token { get; set; }
    }
}
