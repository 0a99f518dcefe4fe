using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Reflection;
using CalnoRix.DataBase;
using Xunit;

namespace SecReport.Tests.Library
{
    // L14: the database classes are internal; what runs before a server is reached is the
    // parameter building (provider type from eDBFieldType). OleDb (AccessDBAccess) is not
    // implemented in Mono.
    public class DataBaseTests
    {
        private static DbParameter CreateParam(string sClass, object[] arrCtorArgs, params object[] arrArgs)
        {
            Type oType = typeof(SqlServerInfo).Assembly.GetType("CalnoRix.DataBase." + sClass, true);
            object oDB = Activator.CreateInstance(oType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, arrCtorArgs, null);
            Type[] arrTypes = arrArgs.Length == 5
                ? new[] { typeof(string), typeof(eDBFieldType), typeof(int), typeof(ParameterDirection), typeof(object) }
                : new[] { typeof(string), typeof(eDBFieldType), typeof(ParameterDirection), typeof(object) };
            return (DbParameter)oType.GetMethod("CreateParam", arrTypes).Invoke(oDB, arrArgs);
        }

        [Fact]
        public void SqlProviders_MapFieldTypesToSqlDbTypes()
        {
            SqlParameter p = (SqlParameter)CreateParam("SqlDBAccess", new object[] { "Data Source=dbhost;Initial Catalog=SecReport;Integrated Security=true" },
                "@sName", eDBFieldType.VarChar, 50, ParameterDirection.Output, null);
            Assert.Equal(SqlDbType.VarChar, p.SqlDbType);
            Assert.Equal(50, p.Size);
            Assert.Equal(ParameterDirection.Output, p.Direction);

            Guid g = Guid.NewGuid();
            SqlParameter p2 = (SqlParameter)CreateParam("MSSQL.dbSmartXMSSQL", new object[] { "Data Source=dbhost;Initial Catalog=SecReport" },
                "@gId", eDBFieldType.UniqueIdentifier, ParameterDirection.Input, g);
            Assert.Equal(SqlDbType.UniqueIdentifier, p2.SqlDbType);
            Assert.Equal(g, p2.Value);
        }
    }
}
