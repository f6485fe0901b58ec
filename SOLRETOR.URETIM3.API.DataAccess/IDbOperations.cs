/*
 * Defines database access for parameterized commands, for reading query results into entity lists,
 * and for typed table access.
 */
using SOLRETOR.URETIM3.API.Core.MsSQL;
using System.Collections.Generic;

namespace SOLRETOR.URETIM3.API.DataAccess
{
    public interface IDbOperations
    {
        int ExecuteNonQuery(string query, params DbParameter[] parameters);
        /// <summary>
        /// TEntity must be a class with a public parameterless constructor.
        /// </summary>
        List<TEntity> Read<TEntity>(string query, params DbParameter[] parameters) where TEntity : class, new();
        DbTable<TEntity> GetTable<TEntity>() where TEntity : class, new();
    }
}
