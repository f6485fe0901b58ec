/*
 * Runs SQL commands on one SQL Server connection, which is opened and has a transaction begun on
 * it as soon as the object is constructed. ExecuteNonQuery and Read both attach that same
 * connection and transaction to each command, so their work commits or rolls back together through
 * Commit or Rollback. Dispose then releases the transaction and the connection, so callers are
 * expected to call Commit or Rollback before it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using SOLRETOR.URETIM3.API.Core.MsSQL;

namespace SOLRETOR.URETIM3.API.DataAccess
{
    public class DbTransaction : IDisposable, IDbOperations
    {
        private SqlConnection _connection;
        private SqlTransaction _transaction;
        private readonly Database _database;

        public DbTransaction(Database database)
        {
            if (database == null) throw new ArgumentNullException("Database cannot be null");
            _database = database;
            // Starting the transaction here makes the object usable right after construction, and
            // if opening fails the constructor throws and no instance is returned.
            BeginTransaction();
        }

        private void BeginTransaction()
        {
            _connection = _database.CreateSqlConnection();
            _connection.Open();
            _transaction = _connection.BeginTransaction();
        }

        public DbTable<TEntity> GetTable<TEntity>() where TEntity : class, new()
        {
            // The new table is given this instance rather than the database.
            return new DbTable<TEntity>(this);
        }

        public int ExecuteNonQuery(string query, params DbParameter[] parameters)
        {
            using (var command = new SqlCommand())
            {
                command.Connection = _connection;
                command.Transaction = _transaction;
                command.CommandText = query;
                if (parameters.Length > 0)
                {
                    foreach (var parameter in parameters)
                    {
                        // A null Value is sent as DBNull.Value, so the parameter becomes SQL NULL
                        // rather than being left without a value.
                        command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
                    }
                }

                return command.ExecuteNonQuery();
            }
        }

        public List<TEntity> Read<TEntity>(string query, params DbParameter[] parameters) where TEntity : class, new()
        {
            var result = new List<TEntity>();
            using (var command = new SqlCommand())
            {
                command.Connection = _connection;
                command.Transaction = _transaction;
                command.CommandText = query;
                if (parameters.Length > 0)
                {
                    foreach (var parameter in parameters)
                    {
                        command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
                    }
                }

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = new TEntity();
                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            // NULL columns are skipped, so the matching property keeps whatever
                            // value the parameterless constructor gave it.
                            if (!reader.IsDBNull(i))
                            {
                                var name = reader.GetName(i);
                                var value = reader.GetValue(i);
                                // Columns are matched to properties by exact column name. A column
                                // with no such property makes GetProperty return null and the call
                                // throws, and the value's runtime type must be assignable to the
                                // property.
                                typeof(TEntity).GetProperty(name).SetValue(item, value);
                            }
                        }

                        result.Add(item);
                    }
                }
            }

            return result;
        }

        public void Commit()
        {
            _transaction.Commit();
        }

        public void Rollback()
        {
            _transaction.Rollback();
        }

        public void Dispose()
        {
            // The fields are set to null after disposal, so a second Dispose call does nothing.
            if (_transaction != null)
            {
                _transaction.Dispose();
                _transaction = null;
            }

            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
        }
    }
}
