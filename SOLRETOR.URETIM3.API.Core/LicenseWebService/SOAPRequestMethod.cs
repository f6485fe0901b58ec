/*
 * Holds the name of one SOAP operation and its ordered list of parameters, which
 * WCFSoapRequest.PostAsync turns into the body element and its child elements.
 */
using System;
using System.Collections.Generic;

namespace SOLRETOR.URETIM3.API.Core.LicenseWebService
{
    public class SOAPRequestMethod
    {
        public string MethodName { get; }
        public List<SOAPRequestMethodParameter> Parameters { get; private set; }
        
        public SOAPRequestMethod(string methodName)
        {
            if (methodName == null) throw new ArgumentNullException("methodName");
            MethodName = methodName;
            Parameters = new List<SOAPRequestMethodParameter>();
        }
    }
}
