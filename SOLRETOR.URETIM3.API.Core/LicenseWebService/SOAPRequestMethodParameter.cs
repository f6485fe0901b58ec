/*
 * Holds one named string argument for a SOAP call; PostAsync writes it as a child element of the
 * method element, with Name as the element name and Value as its text.
 */
using System;
using System.Text.RegularExpressions;

namespace SOLRETOR.URETIM3.API.Core.LicenseWebService
{
    public class SOAPRequestMethodParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
        
        public SOAPRequestMethodParameter(string name, string value)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (value == null) throw new ArgumentNullException("value");
            var regex = new Regex(@"[a-zA-Z_]*");
            if (!regex.IsMatch(name)) throw new ArgumentException("Name must match regular expression: [a-zA-Z_]*");
            
            Name = name;
            Value = value;
        }
    }
}
