/*
 * Builds a SELECT statement for an entity type and runs it through an IDbOperations. The base
 * query comes from QueryBuilder once, in the constructor. Where calls collect conditions and
 * parameters, AddString collects trailing text, and ToList assembles and executes them without
 * clearing any state, so calling it again reruns the same query.
 */
using System.Collections.Generic;
using System.Linq;
using SOLRETOR.URETIM3.API.Core.MsSQL;

namespace SOLRETOR.URETIM3.API.DataAccess
{
    public class SelectQueryBuilder<TEntity> where TEntity : class, new()
    {
        private readonly IDbOperations _dbOperations;
        private readonly List<string> _queryConditions;
        private readonly List<DbParameter> _queryParameters;
        private string _queryAdditional;
        private string _query;

        public SelectQueryBuilder(IDbOperations dbOperations)
        {
            _dbOperations = dbOperations;
            _queryConditions = new List<string>();
            _queryParameters = new List<DbParameter>();
            var queryBuilder = new QueryBuilder<TEntity>();
            _query = queryBuilder.CreateSelectQuery();
        }

		public SelectQueryBuilder<TEntity> Where(string queryCondition)
		{
			_queryConditions.Add(queryCondition);
			return this;
		}

		public SelectQueryBuilder<TEntity> Where(string queryCondition, DbParameter parameter)
		{
			_queryConditions.Add(queryCondition);
			// Parameters are deduplicated by Name and the first one wins. Where("A = @p", x)
			// followed by Where("B = @p", y) adds both conditions but sends only x.
			if (_queryParameters.Any(x => x.Name == parameter.Name) == false)
			{
				_queryParameters.Add(parameter);
			}
			return this;
		}

        public SelectQueryBuilder<TEntity> AddString(string additionalQuery)
        {
            if (_queryAdditional == null)
            {
                _queryAdditional = string.Empty;
            }

            if (!string.IsNullOrEmpty(additionalQuery))
            {
                // Each non-empty piece is prefixed with a space, so AddString("ORDER BY Name")
                // appends " ORDER BY Name" after any WHERE clause.
                _queryAdditional += " " + additionalQuery;
            }

            return this;
        }

        public List<TEntity> ToList()
        {
            var query = _query;
            if (_queryConditions.Count > 0)
            {
                query = query + " WHERE " + string.Join(" AND ", _queryConditions);
            }

            if (!string.IsNullOrWhiteSpace(_queryAdditional))
            {
                query += _queryAdditional;
            }

            return _dbOperations.Read<TEntity>(query, _queryParameters.ToArray());
        }
    }
}
