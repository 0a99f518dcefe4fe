using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;

namespace CalnoRix.DataBase
{
    /// <summary>
    /// A SQL Server instance found on the network.
    /// </summary>
    public class SqlServerInfo
    {
        private string _sServerName;
        private string _sInstanceName;

        public SqlServerInfo(string sServerName, string sInstanceName)
        {
            _sServerName = sServerName;
            _sInstanceName = sInstanceName ?? string.Empty;
        }

        public string ServerName { get { return _sServerName; } }

        /// <summary>Empty for the default instance.</summary>
        public string InstanceName { get { return _sInstanceName; } }

        /// <summary>
        /// The SQL Server instances that answer the SQL Browser broadcast.
        /// </summary>
        public static SqlServerInfo[] Seek()
        {
            List<SqlServerInfo> lst = new List<SqlServerInfo>();
            DataTable oTable = SqlDataSourceEnumerator.Instance.GetDataSources();
            foreach (DataRow oRow in oTable.Rows)
                lst.Add(new SqlServerInfo(Convert.ToString(oRow["ServerName"]), Convert.ToString(oRow["InstanceName"])));
            return lst.ToArray();
        }

        public override string ToString()
        {
            return _sInstanceName == string.Empty ? _sServerName : _sServerName + "\\" + _sInstanceName;
        }
    }
}
