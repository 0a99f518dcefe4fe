/*
 * Implements IDataBase over one SqlConnection and an optional SqlTransaction, both held as
 * instance state. Each execute method builds a SqlCommand, adds the caller's parameters, enlists
 * the current transaction, opens the connection if needed, runs, then calls CloseConnection, which
 * closes only when no transaction is open. BeginTransaction must come before CommitTransaction or
 * RollBackTransaction; between them the connection stays open and every command joins the
 * transaction. Failures are rethrown as a new Exception whose message names the procedure or step
 * and appends the original message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace CalnoRix.DataBase
{
    internal class SqlDBAccess : IDataBase
    {
        #region Members

        /// <summary>
        /// The single connection every command uses; OpenConnection opens it on demand, and it
        /// stays open while _oTransaction is set.
        /// </summary>
        SqlConnection _oConnection = null;
        /// <summary>
        /// Non-null only between BeginTransaction and the end of CommitTransaction or
        /// RollBackTransaction; while set, every command is enlisted in it and CloseConnection
        /// leaves the connection open.
        /// </summary>
        SqlTransaction _oTransaction = null;
        /// <summary>
        /// Written by MatchDBType and read right after by CreateParam; because it is instance state
        /// rather than a return value, the two calls must run back to back.
        /// </summary>
        System.Data.SqlDbType _eSqlDBType;
        #endregion
        #region Constructors

        /// <summary>
        /// Only builds the SqlConnection and opens nothing, so an unreachable server surfaces at
        /// the first command or TestConnection, while a malformed connection string fails here and
        /// is rethrown with its message.
        /// </summary>
        public SqlDBAccess(string sConnectionString)
        {
            try
            {
                _oConnection = new SqlConnection(sConnectionString);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw new Exception("An unexpected error occurred while trying to create SqlDBAccess object." + Environment.NewLine + ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to create SqlDBAccess object." + Environment.NewLine + ex.Message);
            }
        }
        /// <summary>
        /// Leaves _oConnection null, and no other member assigns it.
        /// </summary>
        public SqlDBAccess()
        {

        }
        #endregion

        #region Methods
        public DbParameter CreateParam(string sParamName, eDBFieldType eDBFieldType, int iSize, ParameterDirection oParamDir, object oValue)
        {
            MatchDBType(eDBFieldType);
            return new SqlParameter(sParamName, _eSqlDBType, iSize) { Direction = oParamDir, Value = oValue };
        }

        /// <summary>
        /// Same as the sized overload, but Size is left at its default.
        /// </summary>
        public System.Data.Common.DbParameter CreateParam(string sParamName, eDBFieldType eDBFieldType, ParameterDirection oParamDir, object oValue)
        {
            MatchDBType(eDBFieldType);
            return new SqlParameter(sParamName, _eSqlDBType) { Direction = oParamDir, Value = oValue };
        }
        #region ExecSPNonQuery overloads
        /// <summary>
        /// Returns the ExecuteNonQuery result, which SQL Server reports as rows affected, or -1
        /// when the procedure sets NOCOUNT ON.
        /// </summary>
        public int ExecSPNonQuery(string sSPName, List<DbParameter> ListSqlParams)
        {
            try
            {
                int iExecResult = 0;
                using (SqlCommand SqlCmd = new SqlCommand(sSPName, _oConnection))
                {
                    SqlCmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // add all sql params to the command
                    if (ListSqlParams != null)
                        SqlCmd.Parameters.AddRange(ListSqlParams.ToArray());
                    // if there is an open transaction, set it to the command's
                    if (_oTransaction != null)
                        SqlCmd.Transaction = _oTransaction;
                    // open connection
                    OpenConnection();
                    // execute query
                    iExecResult = SqlCmd.ExecuteNonQuery();
                    // close connection
                    CloseConnection();
                }
                return iExecResult;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // CloseConnection does nothing while a transaction is open, so a failure inside a
                // transaction leaves the connection open for the caller to roll back.
                CloseConnection();
                // The SqlException is not kept as InnerException; only its message text is carried
                // into the new Exception.
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message, sSPName));
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message, sSPName));
            }

        }
        /// <summary>
        /// Returns the value of RetParam read back from the command after execution; RetParam must
        /// be non-null, because its ParameterName is looked up even when it was not added.
        /// </summary>
        public object ExecSPNonQuery(string sSPName, List<DbParameter> ListSqlParams, DbParameter RetParam)
        {
            object oRetVal = null;
            try
            {

                using (SqlCommand SqlCmd = new SqlCommand(sSPName, _oConnection))
                {
                    SqlCmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // add all sql params to the command
                    if (ListSqlParams != null)
                        SqlCmd.Parameters.AddRange(ListSqlParams.ToArray());
                    // Contains compares by ParameterName, so a return parameter that is already in
                    // ListSqlParams is not added a second time.
                    if (RetParam != null && !SqlCmd.Parameters.Contains(RetParam.ParameterName))
                        SqlCmd.Parameters.Add(RetParam);
                    // if there is an open transaction, set it to the command's
                    if (_oTransaction != null)
                        SqlCmd.Transaction = _oTransaction;
                    // open connection
                    OpenConnection();
                    // execute query
                    SqlCmd.ExecuteNonQuery();
                    // Output, InputOutput and ReturnValue parameters are filled in only after
                    // ExecuteNonQuery returns, so this read must follow the execution.
                    oRetVal = SqlCmd.Parameters[RetParam.ParameterName].Value;
                    // close connection
                    CloseConnection();
                }
                return oRetVal;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message, sSPName));
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message, sSPName));
            }
        }
        #endregion

        /// <summary>
        /// ExecuteScalar gives the first column of the first row of the result, or null when there
        /// is no row.
        /// </summary>
        public object ExecSPScalar(string sSPName, List<DbParameter> ListParams)
        {
            try
            {
                using (SqlCommand SqlCmd = new SqlCommand(sSPName, _oConnection))
                {
                    SqlCmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // add all sql params to the command
                    if (ListParams != null)
                        SqlCmd.Parameters.AddRange(ListParams.ToArray());
                    // if there is an open transaction, set it to the command's
                    if (_oTransaction != null)
                        SqlCmd.Transaction = _oTransaction;
                    // open connection
                    OpenConnection();
                    // execute query
                    object oRetVal = SqlCmd.ExecuteScalar();
                    // close connection
                    CloseConnection();

                    return oRetVal;
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message, sSPName));
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message, sSPName));
            }
        }

        /// <summary>
        /// The SqlCommand is disposed when the using block exits, but the returned reader stays
        /// open; the caller owns it and must dispose it.
        /// </summary>
        public DbDataReader ExecSPDataReader(string sSPName, List<DbParameter> ListParams)
        {
            try
            {
                using (SqlCommand SqlCmd = new SqlCommand(sSPName, _oConnection))
                {
                    SqlCmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // add all sql params to the command
                    if (ListParams != null)
                        SqlCmd.Parameters.AddRange(ListParams.ToArray());
                    // if there is an open transaction, set it to the command's
                    if (_oTransaction != null)
                        SqlCmd.Transaction = _oTransaction;
                    // open connection
                    OpenConnection();
                    // execute query; without a transaction the connection closes together with the reader
                    System.Data.SqlClient.SqlDataReader oRetVal = _oTransaction == null ? SqlCmd.ExecuteReader(CommandBehavior.CloseConnection) : SqlCmd.ExecuteReader();

                    // With CloseConnection behaviour, closing the reader closes the connection
                    // when there is no transaction; inside a transaction the connection stays open
                    // for later commands.
                    return oRetVal;
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // If ExecuteReader fails, no reader exists to close the connection, so it is
                // closed here unless a transaction is open.
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message, sSPName));
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message, sSPName));
            }
        }

        /// <summary>
        /// Unlike the other executors, the caller chooses CommandType, so sCommand may be SQL text
        /// or a procedure name; Fill adds one DataTable per result set.
        /// </summary>
        public DataSet GetDataSet(string sCommand, List<DbParameter> ListSqlParams, CommandType eCommandType)
        {
            DataSet oDs = new DataSet();
            try
            {

                using (SqlCommand SqlCmd = new SqlCommand(sCommand, _oConnection))
                {
                    SqlCmd.CommandType = eCommandType;
                    // add all sql params to the command
                    if (ListSqlParams != null)
                        SqlCmd.Parameters.AddRange(ListSqlParams.ToArray());
                    // if there is an open transaction, set it to the command's
                    if (_oTransaction != null)
                        SqlCmd.Transaction = _oTransaction;
                    // open connection
                    OpenConnection();
                    // execute query
                    using (SqlDataAdapter sqlAdapt = new SqlDataAdapter(SqlCmd))
                    {
                        // Fill leaves an already open connection open, which is why
                        // CloseConnection is called explicitly next.
                        sqlAdapt.Fill(oDs);
                        CloseConnection();
                    }

                    return oDs;
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message, sCommand));
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message, sCommand));
            }

        }

        /// <summary>
        /// Opens the connection and keeps it open for the transaction's life, since CloseConnection
        /// skips closing while _oTransaction is set; a second call while one is open fails, because
        /// SqlConnection does not support parallel transactions.
        /// </summary>
        public void BeginTransaction()
        {
            try
            {
                OpenConnection();
                _oTransaction = _oConnection.BeginTransaction();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to begin the transaction." + Environment.NewLine + ex.Message, new object[0]));
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to begin the transaction." + Environment.NewLine + ex.Message, new object[0]));
            }
        }

        /// <summary>
        /// Requires BeginTransaction first; on a failed commit it rolls back, and if that rollback
        /// also fails, its exception is the one that propagates.
        /// </summary>
        public void CommitTransaction()
        {
            try
            {
                _oTransaction.Commit();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                RollBackTransaction();
                throw new Exception("An unexpected error occurred while trying to commit the transaction" + Environment.NewLine + ex.Message);
            }
            catch (Exception ex)
            {
                RollBackTransaction();
                throw new Exception("An unexpected error occurred while trying to commit the transaction" + Environment.NewLine + ex.Message);
            }
            finally
            {
                // The finally block clears _oTransaction in every outcome, so later commands stop
                // enlisting in it; the connection itself is not closed here and stays open until a
                // later CloseConnection or Dispose.
                if (_oTransaction != null)
                    _oTransaction.Dispose();
                _oTransaction = null;
            }
        }

        /// <summary>
        /// For example, "CREATE TABLE A(...)\nGO\nINSERT ..." yields two batches, and a trailing GO
        /// leaves an empty piece.
        /// </summary>
        public void ExecTextCommand(string sCommandText)
        {
            try
            {
                // Splits at lines holding only "GO", ignoring case and surrounding blanks, like a
                // script batch separator; the GO line itself is dropped.
                string[] arrCmds = Regex.Split(sCommandText, @"^[ \t]*GO[ \t]*\r?$", RegexOptions.IgnoreCase | RegexOptions.Multiline);

                // Batches run in order on one command; the first failure stops the rest, and
                // earlier batches stay applied unless a transaction is open and later rolled back.
                ExecArrayCommand(arrCmds);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("An unexpected error occurred while trying to Execute the text command {0}" + Environment.NewLine + ex.Message, sCommandText));
            }
        }

        /// <summary>
        /// Requires non-null lParams that include the returned parameter by name, because
        /// oParamToReturn itself is never added; the lookup uses oParamToReturn.ToString(), which
        /// for a SqlParameter is its ParameterName.
        /// </summary>
        public object GetRetValFromSP(string sSPName, List<DbParameter> lParams, DbParameter oParamToReturn)
        {
            try
            {
                object oRetVal;
                using (SqlCommand SqlCmd = new SqlCommand(sSPName, _oConnection))
                {
                    SqlCmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // add all sql params to the command
                    if (lParams != null)
                    {
                        // Exactly one parameter is forced to Output, so a lone @Count created as
                        // Input is still read back; with two or more, the caller must set the
                        // directions.
                        if (lParams.Count == 1)
                            lParams[0].Direction = ParameterDirection.Output;
                        SqlCmd.Parameters.AddRange(lParams.ToArray());
                    }
                    else
                        throw new Exception("GetRetValFromSP function must has at least 1 output parameter");
                    // if there is an open transaction, set it to the command's
                    if (_oTransaction != null)
                        SqlCmd.Transaction = _oTransaction;
                    // open connection
                    OpenConnection();
                    // execute query
                    SqlCmd.ExecuteNonQuery();
                    // SqlValue gives the provider type, such as SqlInt32, rather than a plain CLR
                    // value.
                    oRetVal = SqlCmd.Parameters[oParamToReturn.ToString()].SqlValue;
                    // close connection
                    CloseConnection();
                    return oRetVal;
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message, sSPName));
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message, sSPName));
            }
        }

        /// <summary>
        /// The database name is formatted into the quoted literal of the resource's SQL text, with
        /// its single quotes doubled.
        /// </summary>
        public bool IsExists(string sDBName)
        {
            try
            {
                // Runs as text, with the default CommandType; no transaction is enlisted here.
                using (SqlCommand SqlCmd = new SqlCommand(string.Format(libCalnoRixCommon.Properties.Resources.dbIsDataBaseExist, sDBName == null ? null : sDBName.Replace("'", "''")), _oConnection))
                {
                    // open connection
                    OpenConnection();
                    //execute query
                    int iRetVal = Convert.ToInt32(SqlCmd.ExecuteScalar());
                    // close connection
                    CloseConnection();
                    // When the query returns no row, ExecuteScalar yields null, Convert.ToInt32
                    // turns it into 0, and the result is false.
                    return iRetVal > 0;
                }
            }
            catch (SqlException sqlE)
            {
                CloseConnection();
                // Unlike the other methods, this one keeps the original exception as
                // InnerException.
                throw new Exception("An unexpected error occurred while trying to check if DataBase " + sDBName + " is exist", sqlE);
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception("An unexpected error occurred while trying to check if DataBase " + sDBName + " is exist", ex);
            }
        }

        /// <summary>
        /// Calls Open directly rather than through OpenConnection, and any exception yields false;
        /// a successful test leaves the connection open, and a later command's CloseConnection
        /// closes it.
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                _oConnection.Open();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void ExecArrayCommand(string[] arrCommand)
        {
            try
            {
                using (SqlCommand SqlCmd = new SqlCommand())
                {
                    // create the SqlCommand
                    SqlCmd.Connection = _oConnection;
                    // Opening happens before the transaction is attached; every entry then runs on
                    // this same command.
                    SqlCmd.CommandType = CommandType.Text;
                    // open connection
                    OpenConnection();
                    // if there is an open transaction, set it to the command's
                    if (_oTransaction != null)
                        SqlCmd.Transaction = _oTransaction;

                    foreach (string sCommand in arrCommand)
                    {
                        // Whitespace-only entries are skipped, which drops the empty pieces that
                        // Regex.Split in ExecTextCommand leaves around GO lines.
                        if (sCommand.Trim() == string.Empty)
                            continue;
                        SqlCmd.CommandText = sCommand;
                        // execute query
                        SqlCmd.ExecuteNonQuery();
                    }
                    // close connection
                    CloseConnection();
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                CloseConnection();
                throw new Exception("An unexpected error occurred while trying to execute the array command" + Environment.NewLine + ex.Message);
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception("An unexpected error occurred while trying to execute the array command" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Requires an open transaction; the finally block always disposes and clears it, so after
        /// any rollback attempt the instance is out of transaction.
        /// </summary>
        public void RollBackTransaction()
        {
            try
            {
                _oTransaction.Rollback();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // _oTransaction is still set at this point, so this CloseConnection leaves the
                // connection open.
                CloseConnection();
                throw new Exception("An unexpected error occurred while trying to RollBack the transaction." + Environment.NewLine + ex.Message);
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception("An unexpected error occurred while trying to RollBack the transaction." + Environment.NewLine + ex.Message);
            }
            finally
            {
                if (_oTransaction != null)
                    _oTransaction.Dispose();
                _oTransaction = null;
            }
        }

        /// <summary>
        /// Opens only when the state is not Open, so several calls in a row, as happen inside a
        /// transaction, are harmless.
        /// </summary>
        private void OpenConnection()
        {
            try
            {
                if (_oConnection.State != ConnectionState.Open)
                    _oConnection.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw new Exception("An unexpected error occurred while trying to open the connection, " + ex.Message + Environment.NewLine);
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to open the connection, " + ex.Message + Environment.NewLine);
            }
        }

        /// <summary>
        /// Closing a connection rolls back a pending transaction, so the connection is kept open
        /// whenever _oTransaction is set.
        /// </summary>
        private void CloseConnection()
        {
            try
            {
                // if there is no opened transaction
                if (_oTransaction == null)
                    // close the connection
                    if (_oConnection.State != ConnectionState.Closed)
                        _oConnection.Close();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw new Exception("An unexpected error occurred while trying to close the connection, " + ex.Message + Environment.NewLine);
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to close the connection, " + ex.Message + Environment.NewLine);
            }
        }

        /// <summary>
        /// Disposes the connection first, then any transaction still held.
        /// </summary>
        public void Dispose()
        {
            if (_oConnection != null)
                _oConnection.Dispose();
            if (_oTransaction != null)
                _oTransaction.Dispose();
        }

        /// <summary>
        /// Sets _eSqlDBType for CreateParam; any eDBFieldType value without its own case falls back
        /// to VarChar instead of failing.
        /// </summary>
        private void MatchDBType(eDBFieldType eDBType)
        {
            switch (eDBType)
            {
                case eDBFieldType.Boolean:
                    _eSqlDBType = SqlDbType.Bit;
                    break;
                case eDBFieldType.Char:
                    _eSqlDBType = SqlDbType.Char;
                    break;
                case eDBFieldType.DateTime:
                    _eSqlDBType = SqlDbType.DateTime;
                    break;
                case eDBFieldType.Decimal:
                    _eSqlDBType = SqlDbType.Decimal;
                    break;
                case eDBFieldType.Int:
                    _eSqlDBType = SqlDbType.Int;
                    break;
                case eDBFieldType.SmallInt:
                    _eSqlDBType = SqlDbType.SmallInt;
                    break;
                case eDBFieldType.TinyInt:
                    _eSqlDBType = SqlDbType.TinyInt;
                    break;
                case eDBFieldType.VarChar:
                    _eSqlDBType = SqlDbType.VarChar;
                    break;
                case eDBFieldType.Variant:
                    _eSqlDBType = SqlDbType.Variant;
                    break;
                case eDBFieldType.BigInt:
                    _eSqlDBType = SqlDbType.BigInt;
                    break;
                case eDBFieldType.UniqueIdentifier:
                    _eSqlDBType = SqlDbType.UniqueIdentifier;
                    break;
                case eDBFieldType.Image:
                    _eSqlDBType = SqlDbType.Image;
                    break;
                case eDBFieldType.XML:
                    _eSqlDBType = SqlDbType.Xml;
                    break;
                case eDBFieldType.VarBinary:
                    _eSqlDBType = SqlDbType.VarBinary;
                    break;
                default:
                    _eSqlDBType = SqlDbType.VarChar;
                    break;
            }
        }
        #endregion
    }
}
