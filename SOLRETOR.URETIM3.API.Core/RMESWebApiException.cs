/*
 * Base exception type for the Web API, with the usual empty, message, and
 * message-plus-inner-exception constructors.
 */
using System;

namespace SOLRETOR.URETIM3.API.Core
{
    public class RMESWebApiException:Exception
    {
        public RMESWebApiException()
        {
        }

        public RMESWebApiException(string message) : base(message)
        {
        }

        public RMESWebApiException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
