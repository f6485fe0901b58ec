/*
 * Carries a MalzemeId, a BirimId and a double Miktar, each of which is zero when not set.
 */
namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class DetayMalzemeEkleDto
    {
        public int MalzemeId { get; set; }

        public int BirimId { get; set; }

        public double Miktar { get; set; }
    }
}
