/*
 * Exception that carries the entity involved along with its message, and only the constructor sets
 * Entity.
 */
using System;

namespace SOLRETOR.URETIM3.API.Core.MsSQL
{
    public class SqlOperationException : Exception
    {
        public object Entity { get; private set; }
        public SqlOperationException(string message, object entity) : base(message)
        {
            this.Entity = entity;
        }
    }
}
