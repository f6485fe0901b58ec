/*
 * Request model that carries a single integer BirimId, which is 0 when not set.
 */
namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class BirimIdRequestModel
    {
        public int BirimId { get; set; }
    }
}
