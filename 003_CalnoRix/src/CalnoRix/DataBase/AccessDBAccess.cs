using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text.RegularExpressions;


namespace CalnoRix.DataBase
{
    // This class handles all the database activities.
    internal class AccessDBAccess : IDataBase, IDisposable
    {
        #region Members
        OleDbConnection _oConnection;
        OleDbType _eOleDbType;
        OleDbTransaction _oTransaction;
        #endregion


        #region Cst
        // Constructor that creates the connection object - AccessDBAccess
        internal AccessDBAccess(string sConnectionString)
        {
            try
            {
                _oConnection = new OleDbConnection(sConnectionString);
            }
            catch (OleDbException ex)
            {
                // The original exception becomes text only, not an InnerException, so callers
                // cannot catch the provider error by its type.
                throw new Exception("An unexpected error occurred while trying to create AccessDBAccess object." + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to create AccessDBAccess object." + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// This leaves the connection null, so every method that touches it throws, wrapped as a
        /// general Exception.
        /// </summary>
        internal AccessDBAccess()
        {
        }
        #endregion


        #region Methods
        // The DISPOSE method to release all the resources
        public void Dispose()
        {
            // The connection is disposed before the transaction. A pending transaction is
            // discarded on the server side when its connection closes.
            if (_oConnection != null)
                _oConnection.Dispose();

            if (_oTransaction != null)
                _oTransaction.Dispose();
        }


        /// <summary>
        /// Adds New Parameter to Execute SP
        /// </summary>
        /// <param name="sParamName"> Name of the parameter</param>
        /// <param name="eDBFieldType">enum eDBFieldType that mapped to field DB type</param>
        /// <param name="iSize">The length of the parameter value.</param>
        /// <param name="oParamDir">The direction of the parameter - Input, output, inputoutput</param>
        /// <param name="oValue">The value of the parameter</param>
        /// <returns>DBParameter</returns>
        public DbParameter CreateParam(string sParamName, eDBFieldType eDBFieldType, int iSize, ParameterDirection oParamDir, object oValue)
        {
            // MatchDBType writes a shared field that the next line reads, so two threads building
            // parameters on one instance can get each other's types.
            MatchDBType(eDBFieldType);
            OleDbParameter oParam = new OleDbParameter(sParamName, _eOleDbType, iSize);
            oParam.Direction = oParamDir;
            oParam.Value = oValue;
            return oParam;
        }

        /// <summary>
        /// Adds New Parameter to Execute SP
        /// </summary>
        /// <param name="sParamName"> Name of the parameter</param>
        /// <param name="eDBFieldType">enum eDBFieldType that mapped to field DB type</param>
        /// <param name="oParamDir">The direction of the parameter - Input, output, inputoutput.</param>
        /// <param name="oValue">The value of the parameter</param>
        /// <returns>DBParameter</returns>
        public DbParameter CreateParam(string sParamName, eDBFieldType eDBFieldType, ParameterDirection oParamDir, object oValue)
        {
            MatchDBType(eDBFieldType);
            // Without a size, the provider infers it from the value. For VarChar or Char output
            // parameters, the first overload should be used so a buffer size is set.
            OleDbParameter oParam = new OleDbParameter(sParamName, _eOleDbType);
            oParam.Direction = oParamDir;
            oParam.Value = oValue;
            return oParam;
        }


        // This method is for Insert, Update or Delete SP
        public int ExecSPNonQuery(string sSPName, List<DbParameter> ListParams)
        {
            try
            {
                int iRowEfected = 0;
                using (OleDbCommand oCommand = new OleDbCommand(sSPName, _oConnection)) // Create command object with SPNAME
                {
                    oCommand.CommandType = CommandType.StoredProcedure;     // Set the command to see it as a SP
                    // The parameter objects are added to this command and cannot be added to
                    // another command until this one is disposed. A list reused across calls
                    // therefore depends on the using block disposing the command.
                    if (ListParams != null)
                        oCommand.Parameters.AddRange(ListParams.ToArray()); // Adds all the parameters that was passed

                    if (_oTransaction != null)
                        oCommand.Transaction = _oTransaction;

                    OpenConnection();                                       // Open the connection to the DB
                    // The count may be -1 when the provider does not report affected rows.
                    iRowEfected = oCommand.ExecuteNonQuery();               // Execute the SP
                    CloseConnection();                                      // Close the connection with DB
                }
                return iRowEfected;
            }
            catch (OleDbException ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sSPName));
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sSPName));
            }
        }

        /// <summary>Get Any return value, like output</summary>
        /// <param name="sSPName">stored procedure name - string</param>
        /// <param name="ListParams">parameters to pass to stored procedure - List of DbParameter</param>
        /// <param name="RetParam">The value to return - DbParameter</param>
        /// <returns>object</returns>
        public object ExecSPNonQuery(string sSPName, List<DbParameter> ListParams, DbParameter RetParam)
        {
            object oResult = null;

            try
            {
                using (OleDbCommand oCommand = new OleDbCommand(sSPName, _oConnection)) // Create command object with SPNAME
                {
                    oCommand.CommandType = CommandType.StoredProcedure;     // Set the command to see it as a SP
                    if (ListParams != null)
                        oCommand.Parameters.AddRange(ListParams.ToArray()); // Adds all the parameters that was passed
                    if (RetParam != null && !oCommand.Parameters.Contains(RetParam.ParameterName))
                        oCommand.Parameters.Add(RetParam);

                    if (_oTransaction != null)
                        oCommand.Transaction = _oTransaction;

                    OpenConnection();                                       // Open the connection to the DB
                    oCommand.ExecuteNonQuery();                             // Execute the SP
                    // The value is looked up by name in the command's own parameters, to which
                    // RetParam is added when ListParams does not already hold it. It is created
                    // with an Output, InputOutput or ReturnValue direction.
                    oResult = oCommand.Parameters[RetParam.ParameterName].Value;
                    CloseConnection();                                      // Close the connection with DB
                }
                return oResult;
            }
            catch (OleDbException ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sSPName));
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sSPName));
            }
        }

        // This method returns the first value of the SP result
        public object ExecSPScalar(string sSPName, List<DbParameter> ListParams)
        {
            try
            {
                object oReturn;
                using (OleDbCommand oCommand = new OleDbCommand(sSPName, _oConnection)) // Create command object with SPNAME
                {
                    oCommand.CommandType = CommandType.StoredProcedure;  // Set the command to see it as a SP
                    if (ListParams != null)
                        oCommand.Parameters.AddRange(ListParams.ToArray()); // Adds all the parameters that was passed

                    if (_oTransaction != null)
                        oCommand.Transaction = _oTransaction;

                    OpenConnection();                                    // Open the connection to the DB
                    // Returns the first column of the first row, or null when there are no rows.
                    oReturn = oCommand.ExecuteScalar();                     // Execute the SP
                    CloseConnection();                                      // Close the connection with DB
                    return oReturn;
                }
            }
            catch (OleDbException ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sSPName));
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sSPName));
            }
        }

        // This method gets the results from the DB
        public DbDataReader ExecSPDataReader(string sSPName, List<DbParameter> ListParams)
        {
            try
            {
                OleDbDataReader dr;
                using (OleDbCommand oCommand = new OleDbCommand(sSPName, _oConnection)) // Create command object with SPNAME
                {
                    oCommand.CommandType = CommandType.StoredProcedure; // Set the command to see it as a SP
                    if (ListParams != null)
                        oCommand.Parameters.AddRange(ListParams.ToArray()); // Adds all the parameters that was passed

                    if (_oTransaction != null)
                        oCommand.Transaction = _oTransaction;

                    OpenConnection();                                   // Open the connection to the DB
                    // The connection is closed together with the reader when there is no active transaction
                    dr = oCommand.ExecuteReader(_oTransaction == null ? CommandBehavior.CloseConnection : CommandBehavior.Default); // Execute the SP
                    // The command is disposed on return, but the open reader keeps working. The
                    // caller must dispose the reader, or the connection stays open.
                    return dr;
                }
            }
            catch (OleDbException ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sSPName));
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sSPName));
            }
        }

        /// <summary>Fill and Return a DataSet </summary>
        /// <param name="sCommand">command to fill the dataset</param>
        /// <param name="ListParams">parameter to pass to dataset</param>
        /// <param name="eCommandType">Command type - Text/SP</param>
        /// <returns>DataSet</returns>
        public DataSet GetDataSet(string sCommand, List<DbParameter> ListParams, CommandType eCommandType)
        {
            DataSet oDataSet = new DataSet();
            try
            {
                using (OleDbCommand oCommand = new OleDbCommand(sCommand, _oConnection)) // Create command object with the command text
                {
                    oCommand.CommandType = eCommandType; // Set the command type that was passed
                    if (ListParams != null)
                        oCommand.Parameters.AddRange(ListParams.ToArray()); // Adds all the parameters that was passed

                    if (_oTransaction != null)
                        oCommand.Transaction = _oTransaction;

                    // Fill opens a closed connection and closes it again, but it leaves an open
                    // connection open. Opening it here lets the adapter use the transaction's
                    // connection.
                    OpenConnection();                                  // Open the connection to the DB
                    using (OleDbDataAdapter oDataAdaptor = new OleDbDataAdapter(oCommand))
                    {
                        // Each result set becomes its own table, named Table, Table1 and so on.
                        oDataAdaptor.Fill(oDataSet);
                        CloseConnection();                             // Close the connection with DB
                    }
                    return oDataSet;
                }
            }
            catch (OleDbException ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sCommand));
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sCommand));
            }
        }


        /// <summary>
        /// Initiates a transaction
        /// </summary>
        public void BeginTransaction()
        {
            try
            {
                // The connection has to be open before BeginTransaction, and from here on
                // CloseConnection leaves it open until the transaction ends.
                OpenConnection();
                _oTransaction = _oConnection.BeginTransaction();
            }
            catch (OleDbException ex)
            {
                CloseConnection();  // If were unable to begin the session, close the connection.
                throw new Exception(string.Format("An unexpected error occurred while trying to begin the transaction." + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace));
            }
            catch (Exception ex)
            {
                CloseConnection();  // If were unable to begin the session, close the connection.
                throw new Exception(string.Format("An unexpected error occurred while trying to begin the transaction." + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace));
            }
        }


        /// <summary>
        /// commits a transaction
        /// </summary>
        public void CommitTransaction()
        {
            try
            {
                _oTransaction.Commit();
            }
            catch (OleDbException ex)
            {
                // A failed commit rolls back here. If the rollback also throws, that exception
                // replaces this one and the commit error is lost.
                RollBackTransaction();  // For any special reason if were unable to commit the transactions, lets rollback/undo the operations.
                throw new Exception("An unexpected error occurred while trying to commit the transaction"+ Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            catch (Exception ex)
            {
                RollBackTransaction();  // For any special reason if were unable to commit the transactions, lets rollback/undo the operations.
                throw new Exception("An unexpected error occurred while trying to commit the transaction" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                // The transaction is cleared on both success and failure, so the next
                // CloseConnection can close the connection.
                if (_oTransaction != null)
                    _oTransaction.Dispose();
                // After this, a second Commit or RollBack without a new BeginTransaction throws a
                // NullReferenceException, which is caught and wrapped.
                _oTransaction = null;
            }
        }

        public void ExecTextCommand(string sCommandText)
        {
            try
            {
                // Multiline makes ^ match at the start of every line, so each line beginning with
                // GO (in any case) ends a batch. For example "A\nGO\nB" gives "A\n", "\nB". Text
                // left on the GO line stays at the front of the next piece, and a line starting
                // with a word such as GOTO is split as well.
                string[] sCommandArr = Regex.Split(sCommandText, "^GO", RegexOptions.IgnoreCase | RegexOptions.Multiline); // divided the string to array string(each element is a command text);
                ExecArrayCommand(sCommandArr);
            }
            catch (OleDbException ex)
            {
                throw new Exception(string.Format("An unexpected error occurred while trying to Execute the text command {0}"
                                                  + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sCommandText));
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("An unexpected error occurred while trying to Execute the text command {0}"
                                                  + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sCommandText));
            }
        }

        /// <summary>Get Any return value, like output</summary>
        /// <param name="sSPName">stored procedure name - string</param>
        /// <param name="lParams">parameters to pass to stored procedure - List of DbParameter</param>
        /// <param name="oParamToReturn">The value to return - DbParameter</param>
        /// <returns>object</returns>
        public object GetRetValFromSP(string sSPName, List<DbParameter> lParams, DbParameter oParamToReturn)
        {
            object oResult;
            try
            {
                using (OleDbCommand dbCommand = new OleDbCommand(sSPName, _oConnection))
                {
                    dbCommand.CommandType = CommandType.StoredProcedure;
                    // A null list throws before any database work, and the catch below wraps that
                    // message.
                    if (lParams != null)
                        dbCommand.Parameters.AddRange(lParams.ToArray());
                    else
                        throw new Exception("GetRetValFromSP function must has at least 1 output parameter");

                    if (_oTransaction != null)
                        dbCommand.Transaction = _oTransaction;

                    OpenConnection();
                    dbCommand.ExecuteNonQuery();
                    // The lookup uses ToString(), which returns the parameter name, so
                    // oParamToReturn must match by name one of lParams.
                    oResult = dbCommand.Parameters[oParamToReturn.ToString()].Value;
                    CloseConnection();

                    return oResult;
                }
            }
            catch (OleDbException ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sSPName));
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}," + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, sSPName));
            }
        }

        public bool IsExists(string sDBName)
        {
            try
            {
                // Single quotes are doubled so the name can be placed inside a quoted literal in
                // the resource query text. A null name formats as an empty string.
                string sSafeDBName = sDBName == null ? null : sDBName.Replace("'", "''");
                // The resource string must contain a {0} placeholder, and braces anywhere else in
                // it must be doubled for string.Format.
                using (OleDbCommand dbCommand = new OleDbCommand(string.Format(libCalnoRixCommon.Properties.Resources.dbIsDataBaseExist, sSafeDBName), _oConnection))
                {
                    OpenConnection();
                    int count = Convert.ToInt32(dbCommand.ExecuteScalar());
                    CloseConnection();

                    // A null or DBNull scalar converts to 0, so it reads as not existing.
                    return count > 0 ? true : false;
                }
            }
            catch(Exception eEx)
            {
                CloseConnection();
                throw new Exception("An unexpected error occurred while trying to check if DataBase " + sDBName + " is exist", eEx);
            }
        }

        public bool TestConnection()
        {
            try
            {
                // On success the connection is left open. Later calls see it as open, and
                // OpenConnection then skips opening it.
                _oConnection.Open();
                return true;
            }
            catch
            {
                // Any failure, including a null connection from the parameterless constructor,
                // reports false instead of throwing.
                return false;
            }
        }
        #endregion

        #region Private Methods
        // This method executes an array of command texts
        public void ExecArrayCommand(string[] arrCommand)
        {
            try
            {
                using (OleDbCommand oCommand = new OleDbCommand()) // Create command object
                {
                    oCommand.Connection = _oConnection;
                    oCommand.CommandType = CommandType.Text;            // Set the command to see it as a text command
                    OpenConnection();                                   // Open the connection to the DB

                    if (_oTransaction != null)
                        oCommand.Transaction = _oTransaction;

                    // The batches run in order on one command. A failure stops the loop, and
                    // batches already run are not undone unless a transaction is active.
                    foreach (string command in arrCommand)  // running all over the command to execute them 
                    {
                        // Splitting leaves empty or whitespace-only pieces, such as a leading
                        // piece when the text starts with GO. These are skipped so they are not
                        // sent as commands.
                        if (command.Trim() == string.Empty)
                            continue;
                        oCommand.CommandText = command;
                        oCommand.ExecuteNonQuery();                         // Execute the command
                    }
                    CloseConnection();                                      // Close the connection with DB
                }
            }
            catch (OleDbException ex)
            {
                CloseConnection();
                throw new Exception("An unexpected error occurred while trying to execute the array command" + Environment.NewLine
                                    + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception("An unexpected error occurred while trying to execute the array command" + Environment.NewLine
                                     + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        // This method should RollBack the the transaction. 
        public void RollBackTransaction()
        {
            try
            {
                // This throws if no transaction was begun. The catch then closes the connection,
                // because the field is still null at that point.
                _oTransaction.Rollback();
            }
            catch (OleDbException ex)
            {
                CloseConnection();
                throw new Exception("An unexpected error occurred while trying to RollBack the transaction." + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            catch (Exception ex)
            {
                CloseConnection();
                throw new Exception("An unexpected error occurred while trying to RollBack the transaction." + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                if (_oTransaction != null)
                    _oTransaction.Dispose();
                _oTransaction = null;
            }
        }

        // This method should open the connection, before executing the SP/Query
        private void OpenConnection()
        {
            try
            {
                // Already-open connections are reused, which keeps one connection alive across the
                // calls of a transaction.
                if (_oConnection.State != ConnectionState.Open)
                    _oConnection.Open(); // Open the connection only connection isn;t already open
            }
            catch (OleDbException oEx)
            {
                throw new Exception("An unexpected error occurred while trying to open the connection, " + oEx.Message + Environment.NewLine + oEx.StackTrace);
            }
            catch (Exception eEx)
            {
                throw new Exception("An unexpected error occurred while trying to open the connection, " + eEx.Message + Environment.NewLine + eEx.StackTrace);
            }
        }

        // This method should close the connection, after executing the SP/Query
        private void CloseConnection()
        {
            try
            {
                // The connection stays open while a transaction is active, so every call inside
                // BeginTransaction/Commit or RollBack shares one open connection. It is closed
                // only after the transaction field has been cleared, which Commit and RollBack do
                // in their finally blocks without closing it themselves.
                if (_oTransaction == null && _oConnection.State != ConnectionState.Closed)
                    _oConnection.Close();   // Close the connection only if it isn't already closed, also close only if there is no active transaction.
            }
            catch (OleDbException oEx)
            {
                throw new Exception("An unexpected error occurred while trying to close the connection, " + oEx.Message + Environment.NewLine + oEx.StackTrace);
            }
            catch (Exception eEx)
            {
                throw new Exception("An unexpected error occurred while trying to close the connection, " + eEx.Message + Environment.NewLine + eEx.StackTrace);
            }
        }

        //This method serve to convert eDbFieldType to OleDbType at run-time
        private void MatchDBType(eDBFieldType eDBType)
        {
            switch (eDBType)
            {
                case eDBFieldType.Boolean:
                    _eOleDbType = OleDbType.Boolean;
                    break;
                case eDBFieldType.Char:
                    _eOleDbType = OleDbType.Char;
                    break;
                case eDBFieldType.DateTime:
                    // DateTime maps to Date, which carries both the date and the time of day.
                    _eOleDbType = OleDbType.Date;
                    break;
                case eDBFieldType.Decimal:
                    _eOleDbType = OleDbType.Decimal;
                    break;
                case eDBFieldType.Int:
                    _eOleDbType = OleDbType.Integer;
                    break;
                case eDBFieldType.SmallInt:
                    _eOleDbType = OleDbType.SmallInt;
                    break;
                case eDBFieldType.TinyInt:
                    _eOleDbType = OleDbType.TinyInt;
                    break;
                case eDBFieldType.VarChar:
                    _eOleDbType = OleDbType.VarChar;
                    break;
                case eDBFieldType.Variant:
                    _eOleDbType = OleDbType.Variant;
                    break;
                case eDBFieldType.BigInt:
                    _eOleDbType = OleDbType.BigInt;
                    break;
                default:
                    // Values not listed fall back to VarChar, so a new eDBFieldType member
                    // silently maps to text until a case is added here.
                    _eOleDbType = OleDbType.VarChar;
                    break;
            }
        }
        #endregion
    }
}
