using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data.Common;

namespace CalnoRix.DataBase.MSSQL
{
    /// <summary>
    /// Provides CalnoRix functionallity for calling MS SQL Stored Procedures,
    /// Fill DataSets and DataTables with Queries.
    /// </summary>
    internal class dbSmartXMSSQL : dbCalnoRixBaseClass, IDisposable
    {

        #region Fields

        /// <summary>
        /// This property keeps an instance of <see cref="SqlConnection"/> class used to interact with
        /// the Microsoft Sql Server database.
        /// </summary>
        private SqlConnection oSqlConn;

        /// <summary>
        /// This property keeps an instance of <see cref="SqlTransaction"/> class which keeps track of the database transactions.
        /// </summary>
        private SqlTransaction SqlTrans;

        /// <summary>
        /// <see cref="SqlDbType"/> enumeration value. This value is set by <see cref="SetSqlDbType"/> method.
        /// </summary>
        private SqlDbType _DBParameterType;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="dbSmartXMSSQL"/> class. It uses a valid connection string to create a new
        /// <see cref="SqlConnection"/> instance store it in <see cref="oSqlConn"/> property for future actions.
        /// </summary>
        /// <param name="sConnection">
        /// A connection string is used to generate the <see cref="SqlConnection"/> instance.
        /// </param>
        public dbSmartXMSSQL(string sConnection)
            : base()
        {
            try
            {
                // Creating the connection object does not open it, so this step fails only on a
                // malformed connection string and not on an unreachable server.
                oSqlConn = new SqlConnection(sConnection);
            }
            catch (SqlException ex)
            {
                // Both handlers throw a plain Exception with the inner message joined on, so the
                // original exception type and stack trace do not reach the caller.
                throw new Exception("Cannot connect to the database!" + Environment.NewLine + ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot Create Connection Object!" + Environment.NewLine + ex.Message);
            }
        }
        /// <summary>
        /// Creates a new instance of <see cref="dbSmartXMSSQL"/> class. 
        /// </summary>
        public dbSmartXMSSQL()
            : base()
        {
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Creates a new <see cref="DbParameter"/> instance using given parameters.
        /// This function is useful for calling store procedures through <see cref="dbSmartXMSSQL"/> class functions.
        /// </summary>
        /// <param name="ParameterName">
        /// A string value presenting the parameter name.
        /// </param>
        /// <param name="ParameterType">
        /// An <see cref="CalnoRix.DataBase.eDBFieldType"/> value indication the desired parameter's database 
        /// <see cref="CalnoRix.DataBase.eDBFieldType"/>. 
        /// </param>
        /// <param name="ParameterDBSize">
        /// A Integer value for the size/length of the database field.
        /// This value is only applicable for database fields con types such as
        /// <see cref="eDBFieldType.Char"/> and <see cref="eDBFieldType.VarChar"/>, etc.
        /// </param>
        /// <param name="ParameterDirectionType">
        /// A <see cref="ParameterDirection"/> enumeration value indicating the direction of the data flow.
        /// </param>
        /// <param name="ParameterValue">
        /// value that can be sent/retrived in/from the Store Procedure Parameters.
        /// </param>
        /// <returns>
        /// Returns a <see cref="SqlParameter"/> instance-type of a <see cref="DbParameter"/> instance.
        /// </returns>
        public DbParameter CreateParam(string ParameterName, eDBFieldType ParameterType, int ParameterDBSize, ParameterDirection ParameterDirectionType, object ParameterValue)
        {
            // The mapped type is kept in a shared field between these two steps, so two threads
            // building parameters on one instance at once could swap types.
            SetSqlDbType(ParameterType);
            // The size matters for types such as Char and VarChar; the overload below leaves the
            // size to SqlClient.
            SqlParameter p = new SqlParameter(ParameterName, _DBParameterType, ParameterDBSize);
            p.Direction = ParameterDirectionType;
            // A null value is assigned as is; SqlClient sends a parameter with a null Value as a
            // default rather than as SQL NULL, so pass DBNull.Value for NULL.
            p.Value = ParameterValue;
            return p;
        }

        /// <summary>
        /// Creates a new <see cref="DbParameter"/> instance using given parameters.
        /// This function is useful for calling store procedures through <see cref="dbSmartXMSSQL"/> class functions.
        /// </summary>
        /// <param name="ParameterName">
        /// A string value presenting the parameter name.
        /// </param>
        /// <param name="ParameterType">
        /// An <see cref="CalnoRix.DataBase.eDBFieldType"/> value indication the desired parameter's database field type. 
        /// </param>
        /// <param name="ParameterDirectionType">
        /// A <see cref="ParameterDirection"/> enumeration value indicating the direction of the data flow.
        /// </param>
        /// <param name="ParameterValue">
        /// value can be sent/retrived in/from the Store Procedure Parameters.
        /// </param>
        /// <returns>
        /// Returns a <see cref="SqlParameter"/> instance-type of a <see cref="DbParameter"/> instance.
        /// </returns>
        public DbParameter CreateParam(string ParameterName, eDBFieldType ParameterType, ParameterDirection ParameterDirectionType, object ParameterValue)
        {
            SetSqlDbType(ParameterType);
            SqlParameter p = new SqlParameter(ParameterName, _DBParameterType);
            p.Direction = ParameterDirectionType;
            p.Value = ParameterValue;
            return p;
        }

        /// <summary>
        /// Executes the <paramref name="spName"/> StoreProcedure and returns the number of affected
        /// rows in the database.
        /// </summary>
        /// <param name="spName">
        /// <see cref="string"/> - The name of the Store Procedure command.
        /// </param>
        /// <param name="ListSqlParams">
        /// The <see cref="SqlParameter"/> instances list which are the parameters to be passed to the Stored Procedure.
        /// </param>
        /// <returns>
        /// Returns <see cref="int"/> which shows the number of rows affected by Stored Procedure Execution.
        /// </returns>
        /// <exception cref="System.Exception">
        /// Throws exceptions of type <see cref="System.Exception"/> if any of the following conditions do occure:
        /// (1) There is a problem executing SQL query for any reason.
        /// </exception>
        public int ExecSPNonQuery(string spName, List<DbParameter> ListSqlParams)
        {
            
            int iReturnRowCount = 0;
            try
            {
                using (SqlCommand cmd = new SqlCommand(spName, oSqlConn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    if (ListSqlParams != null)
                        cmd.Parameters.AddRange(ListSqlParams.ToArray());
                    // Once a transaction is open the command must be enlisted in it, or SQL Server
                    // rejects the call on that connection.
                    if (SqlTrans != null)
                        cmd.Transaction = SqlTrans;

                    OpenConn();
                    // This is the row count reported by SQL Server; it is -1 when the procedure
                    // has SET NOCOUNT ON.
                    iReturnRowCount = cmd.ExecuteNonQuery();

                    // CloseConn keeps the connection open while a transaction is pending, so calls
                    // inside a transaction share one open connection.
                    CloseConn();
                }
                return iReturnRowCount;
            }
            catch (SqlException ex)
            {
                CloseConn();
                // Only the exception message text is passed on, so the caller loses the original
                // SqlException and its error number.
                throw new Exception(string.Format("SqlException exception from ExecSPNonQuery(string spName)" + Environment.NewLine + ex.Message, spName));
            }
            catch (Exception ex)
            {
                CloseConn();
                throw new Exception(string.Format("Exception exception from ExecSPNonQuery(string spName)" + Environment.NewLine + ex.Message, spName));
            }
        }
        /// <summary>
        /// Executes the given stored procedure and returns the value of the given
        /// output parameter.
        /// </summary>
        /// <param name="spName">
        /// <see cref="string"/> - The name of the store procedure.
        /// </param>
        /// <param name="ListSqlParams">
        /// A list of input parameters which will be passed to the Store Procedure.
        /// </param>
        /// <param name="sqlOutParam">
        /// A <see cref="SqlParameter "/> instance which represents the output parameter and will be used to retrieve the operation's result.
        /// </param>
        /// <returns>
        /// Returns the value of sqlOutParam as a .Net <see cref="object"/> instance.
        /// </returns>
        /// <exception cref="System.Exception">
        /// Can throw exceptions of type <see cref="System.Exception"/> if:
        /// (1) Can not establish connection with database.
        /// </exception>
        public object ExecSPNonQuery(string spName, List<DbParameter> ListSqlParams, DbParameter sqlOutParam)
        {
            object oReturnValue = null;
            
            try
            {
                using (SqlCommand cmd = new SqlCommand(spName, oSqlConn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    if (ListSqlParams != null)
                        cmd.Parameters.AddRange(ListSqlParams.ToArray());
                    if (sqlOutParam != null && !cmd.Parameters.Contains(sqlOutParam.ParameterName))
                        cmd.Parameters.Add(sqlOutParam);
                    if (SqlTrans != null)
                        cmd.Transaction = SqlTrans;
                    OpenConn();
                    cmd.ExecuteNonQuery();
                    // The output value is read back by name from the command's own collection, so
                    // sqlOutParam is added to it when ListSqlParams does not already hold it.
                    oReturnValue = cmd.Parameters[sqlOutParam.ParameterName].Value;
                    CloseConn();

                }
                return oReturnValue;
            }
            catch (SqlException ex)
            {
                CloseConn();
                throw new Exception(string.Format("SqlException exception from ExecSPNonQuery(string '{0}' )" + Environment.NewLine + ex.Message, spName));
            }
            catch (Exception ex)
            {
                CloseConn();
                throw new Exception(string.Format("Exception exception from ExecSPNonQuery(string '{0}' )" + Environment.NewLine + ex.Message, spName));

            }
        }






        /// <summary>
        /// Executes the given stored procedure and returns an instance of <see cref="object"/> to the catching function.
        /// </summary>
        /// <param name="spName">
        /// <see cref="System.String"/> - The name of the Store Procedure.
        /// </param>
        /// <param name="ListParams">
        /// <see cref="System.Collections.Generic.List{T}"/> - A List of <see cref="SqlParameter"/> okjects to be
        /// passed to the Stored Procedure.
        /// </param>
        /// <returns>
        /// Returns an instance of <see cref="Object"/> which contains the first column of the first row in the
        /// result set. If the result-set is empty, it will return null.
        /// </returns>
        /// <exception cref="System.Exception">
        /// Can throw exceptions of type <see cref="System.Exception"/> if:
        /// (1) Can not establish connection with database.
        /// </exception>
        public object ExecSPScalar(string spName, List<DbParameter> ListParams)
        {
            
            try
            {
                using (SqlCommand oSqlCmd = new SqlCommand(spName, oSqlConn))
                {
                    oSqlCmd.CommandType = CommandType.StoredProcedure;
                    if (ListParams != null)
                        oSqlCmd.Parameters.AddRange(ListParams.ToArray());
                    if (SqlTrans != null)
                        oSqlCmd.Transaction = SqlTrans;
                    OpenConn();
                    // This returns the first column of the first row, or null when the result set
                    // is empty; a database NULL comes back as DBNull.Value.
                    object oReturnValue = oSqlCmd.ExecuteScalar();
                    CloseConn();
                    return oReturnValue;
                }
            }
            catch (SqlException ex)
            {
                CloseConn();
                throw new Exception(string.Format("SqlException exception from ExecSPScalar(string '{0}' )" + Environment.NewLine + ex.Message, spName));
            }
            catch (Exception ex)
            {
                CloseConn();
                throw new Exception(string.Format("Exception exception from ExecSPScalar(string '{0}' )" + Environment.NewLine + ex.Message, spName));
            }

        }



        /// <summary>
        /// Executes the given stored procedure and returns the SqlReshordReader
        /// containing the result set of the query.
        /// </summary>
        /// <param name="spName">
        /// <see cref="string"/> - The name of the store procedure.
        /// </param>
        /// <param name="ListParams">
        /// A list of input parameters which will be passed to the Store Procedure.
        /// </param>
        /// <returns>
        /// Returns the value of the execution of the SP as <see cref="DbDataReader"/> instance.
        /// </returns>
        /// <exception cref="System.Exception">
        /// Can throw exceptions of type <see cref="System.Exception"/> if:
        /// (1) Can not establish connection with database.
        /// </exception>
        public DbDataReader ExecSPDataReader(string spName, List<DbParameter> ListParams)
        {
            
            try
            {
                using (SqlCommand oSqlCmd = new SqlCommand(spName, oSqlConn))
                {
                    oSqlCmd.CommandType = CommandType.StoredProcedure;
                    if (ListParams != null)
                        oSqlCmd.Parameters.AddRange(ListParams.ToArray());
                    if (SqlTrans != null)
                        oSqlCmd.Transaction = SqlTrans;
                    OpenConn();
                    // Without a transaction the reader owns the connection and closes it when
                    // disposed, so the caller must dispose the reader. Inside a transaction the
                    // connection stays open for later commands.
                    SqlDataReader oReturnValue = oSqlCmd.ExecuteReader(SqlTrans == null ? CommandBehavior.CloseConnection : CommandBehavior.Default);
                    // The using block disposes only the command; the reader stays usable, and the
                    // connection is not closed here.
                    return oReturnValue;
                    
                }
            }
            catch (SqlException ex)
            {
                CloseConn();
                throw new Exception(string.Format("SqlException exception from ExecSPScalar(string '{0}' )" + Environment.NewLine + ex.Message, spName));
            }
            catch (Exception ex)
            {
                CloseConn();
                throw new Exception(string.Format("Exception exception from ExecSPScalar(string '{0}' )" + Environment.NewLine + ex.Message, spName));
            }
        }





        /// <summary>
        /// Executes the given stored procedure and returns a Dataset which is the result of the executed
        /// Stored Procedure.
        /// </summary>
        /// <param name="spName">
        /// <see cref="string"/> - The name of the Store Procedure.
        /// </param>
        /// <param name="ListSqlParams">
        /// <see cref="List{SqlParameter}"/> - A list of input paramters to pass to the Stored Procedure.
        /// </param>
        /// <param name="UseCase">
        /// An <see cref="CommandType"/> value to indicate how the string " spName" is meant to be executed
        /// on database.
        /// </param>
        /// <returns>
        /// Returns an instance of <see cref="DataSet"/> type which represents the order, structure and data of
        /// the result set of te executed SP.
        /// </returns>
        /// <exception cref="System.Exception">
        /// Can throw exceptions of type <see cref="System.Exception"/> if:
        /// (1) There is an issue connecting to the database.
        /// </exception>
        public DataSet GetDataSet(string spName, List<DbParameter> ListSqlParams, CommandType UseCase)
        {
            DataSet oReturnValue = new DataSet();
            try
            {
                using (SqlCommand oCmd = new SqlCommand(spName, oSqlConn))
                {
                    // UseCase lets one method run either a stored procedure name or plain SQL
                    // text, which is why parameters are optional.
                    oCmd.CommandType = UseCase;
                    if (ListSqlParams != null)
                        oCmd.Parameters.AddRange(ListSqlParams.ToArray());
                    if (SqlTrans != null)
                        oCmd.Transaction = SqlTrans;
                    OpenConn();
                    using (SqlDataAdapter oSqlAdapter = new SqlDataAdapter(oCmd))
                    {
                        // Fill adds one table for each result set, in the order the batch returns
                        // them.
                        oSqlAdapter.Fill(oReturnValue);
                        CloseConn();
                        
                    }
                    return oReturnValue;
                }
            }
            catch (SqlException ex)
            {
                CloseConn();
                throw new Exception(string.Format("SqlException exception from ExecSPScalar(string '{0}' )" + Environment.NewLine + ex.Message, spName));
            }
            catch (Exception ex)
            {
                CloseConn();
                throw new Exception(string.Format("Exception exception from ExecSPScalar(string '{0}' )" + Environment.NewLine + ex.Message, spName));
            }
        }

        /// <summary>
        /// Starts a Database Transaction. All operations that you perform after calling this method will be considered
        /// as a whole for being successful or unsuccessful.
        /// </summary>
        /// <exception cref="System.Exception">
        /// Can throw exceptions of type <see cref="System.Exception"/> if:
        /// (1) A network problem prevents the class from establishing a connection with database.
        /// </exception>
        public void BeginTransaction()
        {
            try
            {
                OpenConn();
                // The connection is opened first and then stays open, because CloseConn skips the
                // close while SqlTrans is set.
                SqlTrans = oSqlConn.BeginTransaction();
            }
            catch (SqlException sex)
            {
                CloseConn();
                throw new Exception(string.Format("Unable to start Transaction.{0}{1}", Environment.NewLine, sex.Message));
            }
            catch (Exception ex)
            {
                CloseConn();
                throw new Exception(string.Format("Unable to start transaction.{0}{1}", Environment.NewLine, ex.Message));
            }

            return;
        }


        /// <summary>
        /// Commits the Database Transaction and saves changes to the database.
        /// </summary>
        /// <exception cref="System.Exception">
        /// Can throw exceptions of type <see cref="System.Exception"/> if:
        /// (1) Any IO problem while committin the database transaction.
        /// </exception>
        public void CommitTransaction()
        {
            try
            {
                // Calling this with no open transaction throws a NullReferenceException, which is
                // then turned into the commit failure below.
                SqlTrans.Commit();                
            }
            catch (SqlException ex)
            {
                // On a failed commit a rollback is tried first; if it throws, its exception
                // replaces the commit error.
                RollBackTransaction();
                throw new Exception("Unable to commit transaction!" + Environment.NewLine + ex.Message);
            }
            catch (Exception ex)
            {
                RollBackTransaction();
                throw new Exception("Unable to commit transaction!" + Environment.NewLine + ex.Message);
            }
            finally
            {
                // The transaction is always released, so BeginTransaction must run again before
                // the next transactional call.
                if (SqlTrans != null)
                {
                    SqlTrans.Dispose();
                    SqlTrans = null;
                }
            }
            return;
        }

        /// <summary>
        /// Splits the given command text into separate commands and executes them on the SQL Server database
        /// through <see cref="ExecArrayCommand"/>.
        /// </summary>
        /// <param name="sCommandText">
        /// <see cref="System.String"/> - The command text to be split and executed.
        /// </param>
        /// <exception cref="System.Exception">
        /// Can throw exceptions of type <see cref="System.Exception"/> if any of the commands can not be executed.
        /// </exception>
        public void ExecTextCommand(string sCommandText)
        {
            try
            {
                // The text is split on the literal marker, ignoring case, so the marker must not
                // appear inside any statement text.
                string[] arrCommand = Regex.Split(sCommandText, "BATCH_SEPARATOR", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                ExecArrayCommand(arrCommand);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Can not execute text command '{0}'." + Environment.NewLine + ex.Message, sCommandText));
            }
        }

        /// <summary>
        /// Executes the given command array on the SQL Server database.
        /// </summary>
        /// <param name="arrCommand">
        /// <see cref="System.String"/> Array - An array of string to be executed on the SQL Server 2005.
        /// </param>
        /// <remarks>
        /// This method uses the SqlCommand object to execute each command in the array one by one.
        /// The number of elements of the string array can not be more than the maximum number allowed
        /// for a string array. This function doesn't create a Transaction automatically. If you want to 
        /// make the execute of passed SQL commands as one unit (all OK or all fail) then you must create
        /// the Transaction by yourself and also commit it on success or rollback it on failure of all 
        /// commands in the array.
        /// </remarks>
        /// <exception cref="System.Exception">
        /// Can throw exceptions of type <see cref="System.Exception"/> if:
        /// (1) Failed to connect to database.
        /// </exception>
        public void ExecArrayCommand(string[] arrCommand)
        {
            try
            {
                using (SqlCommand oSqlCmd = new SqlCommand())
                {
                    oSqlCmd.Connection = oSqlConn;
                    oSqlCmd.CommandType = CommandType.Text;
                    // The connection is opened once for the whole array, not once per command.
                    OpenConn();
                    if (SqlTrans != null)
                        oSqlCmd.Transaction = SqlTrans;
                    foreach (string sCommand in arrCommand)
                    {
                        // Parts that hold only whitespace, such as text around a trailing marker,
                        // are skipped so they are never sent as empty commands.
                        if (sCommand.Trim() == String.Empty)
                            continue;
                        oSqlCmd.CommandText = sCommand;
                        // Commands run in array order on one command object. A failure stops the
                        // loop, and without a transaction the earlier commands stay applied.
                        oSqlCmd.ExecuteNonQuery();
                    }
                    CloseConn();
                }
            }
            catch (SqlException ex)
            {
                CloseConn();
                throw new Exception("Can not execute SQL Server commands. Connection cannot be established!" + Environment.NewLine + ex.Message);
            }
            catch (Exception ex)
            {
                CloseConn();
                throw new Exception("Can not execute SQL Server commands. Connection cannot be established!" + Environment.NewLine + ex.Message);
            }
           
        }

        /// <summary>
        /// Rollbacks the database transaction.
        /// </summary>
        /// <exception cref="System.Exception">
        /// Can throw exceptions of type <see cref="System.Exception"/> if:
        /// (1) Any issue rollbacking the database transaction.
        /// </exception>
        public void RollBackTransaction()
        {
            try
            {
                // After a successful rollback the connection is not closed here, because SqlTrans
                // is still set until the finally block clears it.
                SqlTrans.Rollback();
            }
            catch (SqlException ex)
            {
                // The catch blocks run while SqlTrans is still set, so CloseConn leaves the
                // connection open on a rollback failure.
                CloseConn();
                throw new Exception("Unable to rollback transaction!" + Environment.NewLine + ex.Message);
            }
            catch (Exception ex)
            {
                CloseConn();
                throw new Exception("Unable to rollback transaction!" + Environment.NewLine + ex.Message);
            }
            finally
            {
                if (SqlTrans != null)
                {
                    SqlTrans.Dispose();
                    SqlTrans = null;
                }
            }
            return;
        }


        #endregion

        #region Private Functions
        /// <summary>
        /// This function tries to open <see cref="SqlConnection"/> if it is not already in open state.
        /// In case the function catches any exception, then it will throw it back to the calling function. 
        /// </summary>
        private void OpenConn()
        {
            try
            {
                // The check lets nested calls and calls inside a transaction reuse an open
                // connection without opening it again.
                if (oSqlConn.State != ConnectionState.Open)
                    oSqlConn.Open();
            }
            catch (SqlException ex)
            {
                throw new Exception("A problem occured while trying to open Database connection! " + ex.Message + Environment.NewLine);
            }
            catch (Exception ex)
            {
                throw new Exception("A problem occured while trying to open Database connection! " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// This function tries to close <see cref="SqlConnection"/> if it isn't in closed state and there is 
        /// no database transaction in progress. In case the function catches any exception, then it will throw it 
        /// back to the calling function. 
        /// </summary>
        private void CloseConn()
        {
            try
            {
                // While a transaction is pending the connection must stay open; closing it would
                // end the transaction.
                if (SqlTrans == null && oSqlConn.State != ConnectionState.Closed)
                    oSqlConn.Close();
            }
            catch (SqlException ex)
            {
                throw new Exception("A problem occured while trying to close Database connection! " + ex.Message + Environment.NewLine);
            }
            catch (Exception ex)
            {
                throw new Exception("A problem occured while trying to close Database connection! " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Includes the resources that should be disposed when the <see cref="dbSmartXMSSQL"/> class instance is disposes.
        /// In this function, the <see cref="SqlConnection"/> instance is disposed of.
        /// </summary>
        public void Dispose()
        {
            // The connection is disposed before the transaction.
            if (oSqlConn != null)
                oSqlConn.Dispose();
            if (SqlTrans != null)
                SqlTrans.Dispose();
        }

        #region SqlParameterDataType Setting Function
        /// <summary>
        /// This function is used to set the <see cref="_DBParameterType"/> field according to the given ParameterType value.
        /// </summary>
        /// <param name="ParameterType">
        /// An <see cref="eDBFieldType"/> for which the <see cref="SqlDbType"/> enumeration value should be set to
        /// <see cref="_DBParameterType"/> field.
        /// </param>
        private void SetSqlDbType(eDBFieldType ParameterType)
        {
            // Any field type not listed here falls back to VarChar without an error.
            switch (ParameterType)
            {
                case (eDBFieldType.Boolean):
                    _DBParameterType = SqlDbType.Bit;
                    break;
                case (eDBFieldType.Char):
                    _DBParameterType = SqlDbType.Char;
                    break;
                case (eDBFieldType.DateTime):
                    _DBParameterType = SqlDbType.DateTime;
                    break;
                case (eDBFieldType.Decimal):
                    _DBParameterType = SqlDbType.Decimal;
                    break;
                case (eDBFieldType.Int):
                    _DBParameterType = SqlDbType.Int;
                    break;
                case (eDBFieldType.SmallInt):
                    _DBParameterType = SqlDbType.SmallInt;
                    break;
                case (eDBFieldType.TinyInt):
                    _DBParameterType = SqlDbType.TinyInt;
                    break;
                case (eDBFieldType.VarChar):
                    _DBParameterType = SqlDbType.VarChar;
                    break;
                case (eDBFieldType.Variant):
                    _DBParameterType = SqlDbType.Variant;
                    break;
                case (eDBFieldType.BigInt):
                    _DBParameterType = SqlDbType.BigInt;
                    break;
                case (eDBFieldType.UniqueIdentifier):
                    _DBParameterType = SqlDbType.UniqueIdentifier;
                    break;
                case (eDBFieldType.Image):
                    _DBParameterType = SqlDbType.Image;
                    break;
                case(eDBFieldType.XML):
                    _DBParameterType = SqlDbType.Xml;
                    break;
                case (eDBFieldType.VarBinary):
                    _DBParameterType = SqlDbType.VarBinary;
                    break;
                default:
                    _DBParameterType = SqlDbType.VarChar;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Returns an object value from the SP return value.
        /// </summary>
        /// <param name="spName">A <see cref="String"/> instance which presents the SP name to be executed.</param>
        /// <param name="lParams">A list of <see cref="SqlParameter"/> which will be passed to the SP for execution.</param>
        /// <param name="oReturnValueParameter">A <see cref="SqlParameter"/> instance which will be returned to the user once the SP execution is completed.</param>
        /// <returns>Returns an instance of <see cref="System.Object"/> type.</returns>
        /// <remarks>If the list holds exactly one parameter, that parameter is used as out parameter.
        /// If the list is null, function will throw an exception of type <see cref="System.Exception"/>.
        /// </remarks>
        public object GetRetValFromSP(string spName, List<DbParameter> lParams, DbParameter oReturnValueParameter)
        {
            object ret;
            try
            {
                using (SqlCommand cmd = new SqlCommand(spName, oSqlConn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    if (lParams != null)                                                // Check the List for being null
                    {
                        // A list with exactly one parameter is switched to Output on the caller's
                        // own parameter object, so that change stays after the call.
                        if (lParams.Count == 1)                                         // Check the List for having a single Param
                        {
                            lParams[0].Direction = ParameterDirection.Output;           // Set the return value parameter direction to output
                        }
                        cmd.Parameters.AddRange(lParams.ToArray());
                    }
                    else
                        throw new Exception("List of SqlParameters cannot be null!"); // Throw an exception if list is null
                    if (SqlTrans != null)                                               // Check if there is a transaction pending 
                        cmd.Transaction = SqlTrans;
                    OpenConn();
                    cmd.ExecuteNonQuery();                                              // Execute the given SP
                    // The lookup uses ToString, which gives the parameter's name. The value is the
                    // provider-typed SqlValue, so a database NULL shows up as a Sql type null
                    // rather than DBNull.
                    ret = cmd.Parameters[oReturnValueParameter.ToString()].SqlValue;     // Retrieve the return value from the SqlParameter object
                    CloseConn();

                    return ret;                                                         // return the retrieved value to the user.
                }
            }
            catch (SqlException ex)
            {
                CloseConn();
                throw new Exception(string.Format("SqlException exception from GetRetValFromSP(string '{0}' )" + Environment.NewLine + ex.Message, spName));
            }
            catch (Exception ex)
            {
                CloseConn();
                throw new Exception(string.Format("Exception exception from GetRetValFromSP(string '{0}' )" + Environment.NewLine + ex.Message, spName));
            }
        }

        /// <summary>
        /// Returns True if database <paramref name="DatabaseName"/> on the object's connection string exists.
        /// </summary>
        /// <param name="DatabaseName">
        /// A string value representing the database name of which should be tested its existance.
        /// </param>
        /// <returns>
        /// Returns a boolean value indicating that YES if <paramref name="DatabaseName"/> exists on the 
        /// <see cref="CalnoRix.DataBase.MSSQL.dbSmartXMSSQL"/> instance's connection and NO if it does not exist
        /// on the current connection.
        /// </returns>
        public bool IsExists(string DatabaseName)
        {
            try
            {
                // The database name is placed into the query text from resources, with single
                // quotes doubled so the name stays inside a quoted literal; a null name becomes an
                // empty string.
                using (SqlCommand cmdDBCount = new SqlCommand(String.Format(libCalnoRixCommon.Properties.Resources.dbIsDataBaseExist, (DatabaseName ?? String.Empty).Replace("'", "''")), oSqlConn))
                {
                    OpenConn();
                    // The query is expected to return a count, so any value above zero means the
                    // database exists.
                    int DBCount = Convert.ToInt32(cmdDBCount.ExecuteScalar());
                    CloseConn();
                    return (DBCount > 0);
                }
            }
            catch (Exception ex)
            {
                CloseConn();
                // Unlike the other methods, this one keeps the original exception as the inner
                // exception.
                throw new Exception("Exception checking existence of " + DatabaseName + " database.", ex);
            }
        }
        /// <summary>
        /// Tries to connect to database with this instance's connection and returns the connection's
        /// connectivity result as a <see cref="Boolean"/> value. 
        /// </summary>
        /// <returns>
        /// Returns a boolean value indicating that YES if the instance's connection is OK 
        /// and NO if the connection fails and throws exception.
        /// </returns>
        public bool TestConnection()
        {
            try
            {
                // A successful test leaves the connection open, and the next CloseConn call closes
                // it.
                if (oSqlConn.State != ConnectionState.Open)
                    oSqlConn.Open();
                return true;
            }
            catch
            {
                // Every failure is reported as false, so the cause of the failure is lost.
                return false;
            }
        }
        #endregion

    }
}
