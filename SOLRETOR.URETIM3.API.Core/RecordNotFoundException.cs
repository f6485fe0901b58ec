/*
 * Signals a missing record; handlers catching the base API exception also catch it.
 */
namespace SOLRETOR.URETIM3.API.Core
{
    public class RecordNotFoundException : RMESWebApiException
    {
        public RecordNotFoundException()
        {
        }

        public RecordNotFoundException(string message) : base(message)
        {
        }
    }
}
