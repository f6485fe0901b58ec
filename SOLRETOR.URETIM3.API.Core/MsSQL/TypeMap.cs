using System;
using System.Collections.Generic;

namespace SOLRETOR.URETIM3.API.Core.MsSQL
{
    // SQL alan tipleri ile, C# emulasyonunda kullanılan tipleri temsil eden class
    public class TypeMap
    {
        /// <summary>
        /// A new dictionary is built on every call and its keys are case-sensitive. Decimal maps to
        /// double, and unlisted types are absent, so lookups can throw.
        /// </summary>
        public Dictionary<string, Type> MsSQLToCSharp()
        {
            var dic = new Dictionary<string, Type>();
            dic.Add("smallint", typeof(short));
            dic.Add("int", typeof(int));
            dic.Add("decimal", typeof(double));
            dic.Add("nvarchar", typeof(string));
            dic.Add("varchar", typeof(string));
            return dic;
        }
    }
}
