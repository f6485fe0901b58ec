/*
 * Runs SQL Server commands and maps query rows onto entity classes by reflection. Every Execute
 * and Read call opens its own SqlConnection from the stored connection string and disposes it
 * before returning, so calls share no connection or transaction state. Query parameters are bound
 * by name, with null values sent as database NULL. Insert and InsertGetId build their SQL through
 * QueryBuilder, collect values through DataProvider, prefix each name with @ and pass both to
 * ExecuteNonQuery or ExecuteScalar; GetTable and BeginTransaction wrap this instance for further
 * use.
 */
using SOLRETOR.URETIM3.API.Core.MsSQL;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Reflection;

namespace SOLRETOR.URETIM3.API.DataAccess
{
    /// <summary>
    /// Base class for databases. For internal use. 
    /// Use IDbOperations interface instead
    /// </summary>
    public class Database : IDbOperations
    {
        /// <summary>
        /// Kept only as a string; a fresh connection is built from it for each operation.
        /// </summary>
        private string _connectionString;

        /// <summary>
        /// A null connection string is rejected here; its content is not checked until a connection
        /// is opened.
        /// </summary>
        public Database(string connectionString)
        {
            if (connectionString == null) throw new ArgumentNullException(nameof(connectionString));
            _connectionString = connectionString;
        }
        
        /// <summary>
        /// Returns an unopened connection that the caller owns and must dispose; the Execute
        /// methods open it themselves inside a using block.
        /// </summary>
        public SqlConnection CreateSqlConnection()
        {
            return new SqlConnection(_connectionString);
        }

        /// <summary>
        /// Runs query as you like.
        /// </summary>
        /// <param name="query">Query to run</param>
        /// <param name="parameters">Parameters for string query</param>
        /// <returns>number of affected rows</returns>
        public int ExecuteNonQuery(string query, params DbParameter[] parameters)
        {
            using (SqlConnection connection = CreateSqlConnection())
            {
                connection.Open();

                using (SqlCommand command = new SqlCommand())
                {
                    command.Connection = connection;
                    command.CommandText = query;

                    if (parameters.Length > 0)
                    {
                        foreach (DbParameter parameter in parameters)
                        {
                            // AddWithValue infers the SQL type from the value's runtime type; a
                            // null Value is replaced by DBNull.Value because a parameter whose
                            // value is plain null is treated as not supplied rather than as NULL.
                            command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
                        }
                    }

                    // Returns the rows affected by INSERT, UPDATE or DELETE; for other statements
                    // such as SELECT, SqlCommand returns -1.
                    return command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Runs query as you like.
        /// </summary>
        /// <param name="query">Query to run</param>
        /// <param name="parameters">Parameters for string query</param>
        /// <returns>data table</returns>
        public DataTable ExecuteDataTable(string query, params DbParameter[] parameters)
        {
            using (SqlConnection connection = CreateSqlConnection())
            {
                connection.Open();

                using (SqlCommand command = new SqlCommand())
                {
                    command.Connection = connection;
                    command.CommandText = query;

                    if (parameters.Length > 0)
                    {
                        foreach (DbParameter parameter in parameters)
                        {
                            command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
                        }
                    }

                    using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                    {
                        DataTable table = new DataTable();
                        // Fill reads every row into memory and creates a column per result column,
                        // so the table stays usable after the connection is disposed.
                        adapter.Fill(table);
                        return table;
                    }
                }
            }
        }

        /// <summary>
        /// Runs query as you like.
        /// </summary>
        /// <param name="query">Query to run</param>
        /// <param name="parameters">Parameters for string query</param>
        /// <returns>query result</returns>
        public object ExecuteScalar(string query, params DbParameter[] parameters)
        {
            using (SqlConnection connection = CreateSqlConnection())
            {
                connection.Open();

                using (SqlCommand command = new SqlCommand())
                {
                    command.Connection = connection;
                    command.CommandText = query;

                    if (parameters.Length > 0)
                    {
                        foreach (DbParameter parameter in parameters)
                        {
                            command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
                        }
                    }

                    // Returns the first column of the first row; a query with no rows gives null,
                    // and a NULL in that cell gives DBNull.Value.
                    return command.ExecuteScalar();
                }
            }
        }
        
        /// <summary>
        /// Read database table with with given query and preferred entity class
        /// </summary>
        /// <typeparam name="TEntity">Entity type of preferred class which have defined attributes</typeparam>
        /// <param name="query">Query string</param>
        /// <param name="parameters">Parameters of query</param>
        /// <returns></returns>
        public List<TEntity> Read<TEntity>(string query, params DbParameter[] parameters) where TEntity : class, new()
        {
            // Each row becomes one new TEntity; columns are matched to public properties by exact,
            // case-sensitive name, and entities are added in the order the reader returns rows.
            var result = new List<TEntity>();

            using (SqlConnection connection = CreateSqlConnection())
            {
                connection.Open();
                using (SqlCommand command = new SqlCommand())
                {
                    command.Connection = connection;
                    command.CommandText = query;

                    if (parameters.Length > 0)
                    {
                        foreach (DbParameter parameter in parameters)
                        {
                            // Like the other Execute methods, null values are sent as DBNull.Value.
                            command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
                        }
                    }
                    
                    // The reader streams rows, so the connection stays open until every row has
                    // been mapped.
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            TEntity entity = new TEntity();

                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                // NULL columns are skipped before the property lookup, so the
                                // property keeps its default value and a NULL column with no
                                // matching property raises no error.
                                if (!reader.IsDBNull(i))
                                {
                                    string fieldName = reader.GetName(i);

                                    PropertyInfo propertyInfo = typeof(TEntity).GetProperty(fieldName);

                                    // A non-NULL column with no same-named property stops the
                                    // whole read, and entities gathered so far are discarded.
                                    if (propertyInfo == null)
                                        throw new Exception("Property '" + fieldName + "' not found in class '" + typeof(TEntity).Name + "'.");

                                    // Assignment is allowed when the column type equals the
                                    // property type, when the property is any enum, or when the
                                    // property is Nullable<T> of exactly the column type. For
                                    // example an int column fits int or int?, but a long or long?
                                    // property fails every test and throws the mismatch exception
                                    // below.
                                    if (
                                        reader.GetFieldType(i) == propertyInfo.PropertyType ||
                                        (
                                            propertyInfo.PropertyType.IsEnum ||
                                            (
                                                propertyInfo.PropertyType.Name == "Nullable`1" &&
                                                propertyInfo.PropertyType.GetGenericArguments().Length == 1 &&
                                                propertyInfo.PropertyType.GetGenericArguments()[0] == reader.GetFieldType(i)
                                            )
                                        )
                                    )
                                    {
                                        // DateTime and DateTime? properties receive the value
                                        // after ToUniversalTime; values from SqlDataReader have
                                        // unspecified kind, which that call treats as local time,
                                        // so on a machine at UTC+3 a stored 12:00 becomes 09:00.
                                        if (propertyInfo.PropertyType == typeof(DateTime) || (propertyInfo.PropertyType == typeof(DateTime?) && reader.GetValue(i) != DBNull.Value))
                                        {
                                            propertyInfo.SetValue(entity, ((DateTime)reader.GetValue(i)).ToUniversalTime());
                                        }
                                        else
                                        {
                                            propertyInfo.SetValue(entity, reader.GetValue(i));
                                        }
                                    }
                                    else
                                        throw new InvalidOperationException("Property '" + fieldName + "' type mismatch: field type '" + reader.GetFieldType(i).Name + "', expected type '" + propertyInfo.PropertyType.Name + "'.");
                                }
                            }

                            result.Add(entity);
                        }
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Queries the database for Insert
        /// </summary>
        /// <typeparam name="TEntity">TEntity Type</typeparam>
        /// <param name="entity">Entity instance</param>
        /// <returns>Database operation result</returns>
        public bool Insert<TEntity> (TEntity entity) where TEntity: class, new()
        {   
            // The SQL text and the parameter values are produced separately, so the @-prefixed
            // names built below must match the placeholders in the generated query.
            QueryBuilder<TEntity> queryBuilder = new QueryBuilder<TEntity>();
            string query = queryBuilder.CreateInsertQuery();

            DataProvider<TEntity> dataProvider = new DataProvider<TEntity>();
            IEnumerable<Parameter> parameters = dataProvider.GetData(entity);
            
            //convert parameter(s) to DbParameter(s)
            DbParameter[] dbParameters = parameters.Select(x => new DbParameter("@" + x.SqlName, x.Value ?? DBNull.Value)).ToArray();
            //call function
            var affectedRowCount = ExecuteNonQuery(query, dbParameters);
            // Any non-zero count is success, so 1 affected row gives true and 0 gives false.
            return affectedRowCount != 0;
        }

        /// <summary>
        /// Queries the database for insert and return last inserted id In SQL Table
        /// </summary>
        /// <typeparam name="TEntity">TEntity Type</typeparam>
        /// <param name="entity">Entity instance</param>
        /// <returns>Inserted Queries Id</returns>
        public int InsertGetId<TEntity>(TEntity entity) where TEntity : class, new()
        {
            QueryBuilder<TEntity> queryBuilder = new QueryBuilder<TEntity>();
            string query = queryBuilder.CreateInsertQueryWithOutputId();

            DataProvider<TEntity> dataProvider = new DataProvider<TEntity>();
            // The scalar result is converted to a string and parsed, so any numeric column type
            // works while its text is a whole number within int range; for example a decimal 42
            // becomes "42" and then 42.
            IEnumerable<Parameter> parameters = dataProvider.GetData(entity);

            //convert parameter(s) to DbParameter(s)
            DbParameter[] dbParameters = parameters.Select(x => new DbParameter("@" + x.SqlName, x.Value ?? DBNull.Value)).ToArray();
            //call function
            return int.Parse(ExecuteScalar(query, dbParameters).ToString());

        }

        /// <summary>
        /// Returns DbTransaction object for current database.
        /// </summary>
        /// <returns>DbTransaction instance for current database</returns>
        public DbTransaction BeginTransaction()
        {
            // Only constructs a DbTransaction around this instance; this method opens nothing
            // itself.
            return new DbTransaction(this);
        }
        
        /// <summary>
        /// Query Builder for data on database
        /// </summary>
        /// <typeparam name="TEntity">TEntity Name</typeparam>
        /// <returns>Returns DBTable which respect to queries relative to TEntity</returns>
        public DbTable<TEntity> GetTable<TEntity>() where TEntity: class, new()
        {
            // The table object holds this instance as its IDbOperations and builds select queries
            // against it.
            return new DbTable<TEntity>(this);
        }
    }

    /// <summary>
    /// Entry point for typed queries on one entity type; it only carries the IDbOperations and
    /// hands it to each new select builder.
    /// </summary>
    public class DbTable<TEntity> where TEntity : class, new()
    {
        IDbOperations _dbOperations;

        public DbTable(IDbOperations dbOperations)
        {
            if (dbOperations == null) throw new ArgumentNullException(nameof(dbOperations));
            _dbOperations = dbOperations;
        }

        /// <summary>
        /// Each call returns a fresh builder bound to the same IDbOperations.
        /// </summary>
        public SelectQueryBuilder<TEntity> Select()
        {
            return new SelectQueryBuilder<TEntity>(_dbOperations);
        }
    }
}
