using System;
using System.Data;

namespace ZENVAREX.BackEnd.Helpers
{
    /// <summary>
    /// Adds input parameters to a command in the way the loaders and savers do it by hand.
    /// </summary>
    public static class DbCommandEx
    {
        /// <summary>
        /// Returns the parameter, so a loop can bind a new value for each execution; a null value
        /// is stored as NULL.
        /// </summary>
        public static IDbDataParameter AddParameter(this IDbCommand command, string name, DbType dbType, object value = null)
        {
            IDbDataParameter parameter = command.CreateParameter();
            parameter.DbType = dbType;
            parameter.Direction = ParameterDirection.Input;
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
            return parameter;
        }
    }
}
