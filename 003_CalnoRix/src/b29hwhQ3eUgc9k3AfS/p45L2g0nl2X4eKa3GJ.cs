/*
 * Wraps an OLE DB connection behind the IDBManager interface, running stored procedures, text
 * queries and batches of SQL statements and returning row counts, scalars, output values, readers
 * or filled DataSets. Each command method builds a fresh OleDbCommand on the one shared connection
 * and enlists it in the pending transaction if there is one. It then opens the connection through
 * OpenConnection and closes it again through CloseConnection. While a transaction is pending
 * CloseConnection does nothing, so the connection stays open across calls until the transaction
 * ends, and BeginTransaction must come before CommitTransaction or RollBackTransaction. Most
 * failures are rethrown as a plain Exception whose message joins a fixed text, the inner message
 * and its stack trace.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace b29hwhQ3eUgc9k3AfS
{
    internal class p45L2g0nl2X4eKa3GJ : CalnoRix.DataBase.IDBManager, IDisposable
    {
        /// <summary>
        /// The single connection that all commands share; it is null when the parameterless
        /// constructor was used.
        /// </summary>
        private OleDbConnection connection;
        /// <summary>
        /// Scratch value that SetOleDbType writes and CreateParam reads straight after; it carries
        /// no meaning between calls.
        /// </summary>
        private OleDbType oleDbType;
        /// <summary>
        /// The transaction in progress, or null. When it is set, every command is enlisted in it
        /// and CloseConnection leaves the connection open.
        /// </summary>
        private OleDbTransaction transaction;

        /// <summary>
        /// Creates the connection from the given string but does not open it; the first open
        /// happens in OpenConnection or TestConnection. Construction errors, such as a malformed
        /// connection string, come back as a plain Exception carrying the original message and
        /// stack trace.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal p45L2g0nl2X4eKa3GJ(string connectionString)
        {
            VZ8F7Dm1HrbiYRKRqAf.gte0bNmEHMTW1irIZ5l.V7Jgd98zH10vo();
            try
            {
                this.connection = new OleDbConnection(connectionString);
            }
            catch (OleDbException oleDbException)
            {
                throw new Exception("Ошибка при формировании строки подключения к базе данных" + Environment.NewLine + oleDbException.Message + Environment.NewLine + oleDbException.StackTrace);
            }
            catch (Exception exception)
            {
                throw new Exception("Ошибка при формировании строки подключения к базе данных" + Environment.NewLine + exception.Message + Environment.NewLine + exception.StackTrace);
            }
        }

        /// <summary>
        /// Leaves the connection null. Dispose and CreateParam still work on such an instance,
        /// TestConnection returns false, and the methods that use the connection throw a wrapped
        /// exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal p45L2g0nl2X4eKa3GJ()
        {
            VZ8F7Dm1HrbiYRKRqAf.gte0bNmEHMTW1irIZ5l.V7Jgd98zH10vo();
        }

        /// <summary>
        /// Disposes the connection, which also closes it if it is still open, and then any pending
        /// transaction. The transaction field is not cleared here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            if (this.connection != null)
            {
                this.connection.Dispose();
            }
            if (this.transaction != null)
            {
                this.transaction.Dispose();
            }
        }

        /// <summary>
        /// Builds an OleDbParameter with an explicit Size of DataLength, for example 50 for a
        /// VarChar of up to 50 characters. The type travels through the oleDbType field, so
        /// SetOleDbType must run right before the constructor reads it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DbParameter CreateParam(string sName, CalnoRix.DataBase.eDBFieldType FieldTypeDB, int DataLength, ParameterDirection dir, object objValue)
        {
            this.SetOleDbType(FieldTypeDB);
            DbParameter oleDbParameter = new OleDbParameter(sName, this.oleDbType, DataLength)
            {
                Direction = dir,
                Value = objValue
            };
            return oleDbParameter;
        }

        /// <summary>
        /// Works like the overload above but leaves Size at zero, in which case ADO.NET derives the
        /// size of an input value from Value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DbParameter CreateParam(string sName, CalnoRix.DataBase.eDBFieldType FieldTypeDB, ParameterDirection dir, object objValue)
        {
            this.SetOleDbType(FieldTypeDB);
            DbParameter oleDbParameter = new OleDbParameter(sName, this.oleDbType)
            {
                Direction = dir,
                Value = objValue
            };
            return oleDbParameter;
        }

        /// <summary>
        /// Runs a stored procedure and returns what ExecuteNonQuery reports: the number of rows
        /// affected, or -1 when the provider reports none.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecSPNonQuery(string procedureName, List<DbParameter> ListParams)
        {
            int num;
            try
            {
                int num1 = 0;
                using (OleDbCommand oleDbCommand = new OleDbCommand(procedureName, this.connection))
                {
                    oleDbCommand.CommandType = CommandType.StoredProcedure;
                    if (ListParams != null)
                    {
                        // A parameter object can belong to only one command's collection, and
                        // disposing the command does not release it. Passing the same parameter
                        // objects to a second call therefore makes AddRange throw, which comes
                        // back as the wrapped exception.
                        oleDbCommand.Parameters.AddRange(ListParams.ToArray());
                    }
                    // OLE DB rejects a command on a connection with a pending local transaction
                    // unless the command carries that transaction, so this step is required
                    // whenever one is open.
                    if (this.transaction != null)
                    {
                        oleDbCommand.Transaction = this.transaction;
                    }
                    this.OpenConnection();
                    num1 = oleDbCommand.ExecuteNonQuery();
                    this.CloseConnection();
                }
                num = num1;
            }
            catch (OleDbException oleDbException)
            {
                // On failure the connection is closed so that it is not left open. Inside a
                // transaction it stays open, and the caller must still commit or roll back.
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка выполнения хранимой процедуры", Environment.NewLine, oleDbException.Message, Environment.NewLine, oleDbException.StackTrace), procedureName));
            }
            catch (Exception exception)
            {
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка выполнения хранимой процедуры", Environment.NewLine, exception.Message, Environment.NewLine, exception.StackTrace), procedureName));
            }
            return num;
        }

        /// <summary>
        /// Returns the value of the output parameter after execution, looked up by its
        /// ParameterName. The output parameter is added to the command when ListParams does not
        /// already hold it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ExecSPNonQuery(string procedureName, List<DbParameter> ListParams, DbParameter output)
        {
            // Stays null until the output value is read after execution.
            object value = null;
            object obj;
            try
            {
                using (OleDbCommand oleDbCommand = new OleDbCommand(procedureName, this.connection))
                {
                    oleDbCommand.CommandType = CommandType.StoredProcedure;
                    if (ListParams != null)
                    {
                        oleDbCommand.Parameters.AddRange(ListParams.ToArray());
                    }
                    // Contains checks by name. When ListParams already holds a parameter with that
                    // name, output itself is not added, and the returned value comes from the
                    // listed parameter instead; for example, a listed "@Id" wins over a separate
                    // output object also named "@Id".
                    if (output != null && !oleDbCommand.Parameters.Contains(output.ParameterName))
                    {
                        oleDbCommand.Parameters.Add(output);
                    }
                    if (this.transaction != null)
                    {
                        oleDbCommand.Transaction = this.transaction;
                    }
                    this.OpenConnection();
                    oleDbCommand.ExecuteNonQuery();
                    // output must not be null here. A null output skips the check above but fails
                    // on this lookup, and that failure comes back as the wrapped exception.
                    value = oleDbCommand.Parameters[output.ParameterName].Value;
                    this.CloseConnection();
                }
                obj = value;
            }
            catch (OleDbException oleDbException)
            {
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка выполнения хранимой процедуры", Environment.NewLine, oleDbException.Message, Environment.NewLine, oleDbException.StackTrace), procedureName));
            }
            catch (Exception exception)
            {
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка выполнения хранимой процедуры", Environment.NewLine, exception.Message, Environment.NewLine, exception.StackTrace), procedureName));
            }
            return obj;
        }

        /// <summary>
        /// Returns the first column of the first row, null when there is no row, or DBNull when
        /// that cell holds a database null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ExecSPScalar(string procedureName, List<DbParameter> ListParams)
        {
            object obj;
            try
            {
                using (OleDbCommand oleDbCommand = new OleDbCommand(procedureName, this.connection))
                {
                    oleDbCommand.CommandType = CommandType.StoredProcedure;
                    if (ListParams != null)
                    {
                        oleDbCommand.Parameters.AddRange(ListParams.ToArray());
                    }
                    if (this.transaction != null)
                    {
                        oleDbCommand.Transaction = this.transaction;
                    }
                    this.OpenConnection();
                    object value = oleDbCommand.ExecuteScalar();
                    this.CloseConnection();
                    obj = value;
                }
            }
            catch (OleDbException oleDbException)
            {
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка выполнения хранимой процедуры", Environment.NewLine, oleDbException.Message, Environment.NewLine, oleDbException.StackTrace), procedureName));
            }
            catch (Exception exception)
            {
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка выполнения хранимой процедуры", Environment.NewLine, exception.Message, Environment.NewLine, exception.StackTrace), procedureName));
            }
            return obj;
        }

        /// <summary>
        /// Runs a stored procedure and hands back its rows as a forward-only reader that the caller
        /// owns and must close or dispose.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DbDataReader ExecSPDataReader(string procedureName, List<DbParameter> ListParams)
        {
            DbDataReader oleDbDataReader;
            try
            {
                using (OleDbCommand oleDbCommand = new OleDbCommand(procedureName, this.connection))
                {
                    oleDbCommand.CommandType = CommandType.StoredProcedure;
                    if (ListParams != null)
                    {
                        oleDbCommand.Parameters.AddRange(ListParams.ToArray());
                    }
                    if (this.transaction != null)
                    {
                        oleDbCommand.Transaction = this.transaction;
                    }
                    this.OpenConnection();
                    // The reader is returned after the command is disposed. Outside a transaction
                    // the connection stays open until the caller closes the reader, which then
                    // closes the connection.
                    oleDbDataReader = oleDbCommand.ExecuteReader(this.transaction == null ? CommandBehavior.CloseConnection : CommandBehavior.Default);
                }
            }
            catch (OleDbException oleDbException)
            {
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка выполнения хранимой процедуры", Environment.NewLine, oleDbException.Message, Environment.NewLine, oleDbException.StackTrace), procedureName));
            }
            catch (Exception exception)
            {
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка выполнения хранимой процедуры", Environment.NewLine, exception.Message, Environment.NewLine, exception.StackTrace), procedureName));
            }
            return oleDbDataReader;
        }

        /// <summary>
        /// Runs query as text, as a stored procedure or as a table name, depending on cType. It
        /// fills a new DataSet with one table per result set, named Table, Table1 and so on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet GetDataSet(string query, List<DbParameter> ListParams, CommandType cType)
        {
            DataSet dataSet;
            DataSet dataSet2 = new DataSet();
            try
            {
                using (OleDbCommand oleDbCommand = new OleDbCommand(query, this.connection))
                {
                    oleDbCommand.CommandType = cType;
                    if (ListParams != null)
                    {
                        oleDbCommand.Parameters.AddRange(ListParams.ToArray());
                    }
                    if (this.transaction != null)
                    {
                        oleDbCommand.Transaction = this.transaction;
                    }
                    // Opening the connection before Fill makes the adapter use the open connection
                    // and leave it open, so closing stays with CloseConnection and its transaction
                    // rule.
                    this.OpenConnection();
                    using (OleDbDataAdapter oleDbDataAdapter = new OleDbDataAdapter(oleDbCommand))
                    {
                        oleDbDataAdapter.Fill(dataSet2);
                        this.CloseConnection();
                    }
                    dataSet = dataSet2;
                }
            }
            catch (OleDbException oleDbException)
            {
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка запроса", Environment.NewLine, oleDbException.Message, Environment.NewLine, oleDbException.StackTrace), query));
            }
            catch (Exception exception)
            {
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка запроса", Environment.NewLine, exception.Message, Environment.NewLine, exception.StackTrace), query));
            }
            return dataSet;
        }

        /// <summary>
        /// Opens the connection and starts a local transaction that every later command joins until
        /// CommitTransaction or RollBackTransaction. The connection stays open for the whole
        /// transaction because CloseConnection skips closing while the field is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BeginTransaction()
        {
            try
            {
                this.OpenConnection();
                this.transaction = this.connection.BeginTransaction();
            }
            catch (OleDbException oleDbException)
            {
                // If starting fails and no earlier transaction is pending, the field is still
                // null, so this call really does close the connection.
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка при старте транзакции", Environment.NewLine, oleDbException.Message, Environment.NewLine, oleDbException.StackTrace), new object[0]));
            }
            catch (Exception exception)
            {
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка при старте транзакции", Environment.NewLine, exception.Message, Environment.NewLine, exception.StackTrace), new object[0]));
            }
        }

        /// <summary>
        /// Commits the pending transaction. If the commit fails, it rolls back and then throws.
        /// Either way the finally disposes the transaction and clears the field, so later commands
        /// run without one. The connection is not closed here; it stays open until the next
        /// CloseConnection outside a transaction or until Dispose.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CommitTransaction()
        {
            try
            {
                try
                {
                    // With no pending transaction this throws a NullReferenceException, which
                    // leads into RollBackTransaction. That rollback fails as well, and its own
                    // wrapped exception is the one that escapes.
                    this.transaction.Commit();
                }
                catch (OleDbException oleDbException)
                {
                    this.RollBackTransaction();
                    throw new Exception(string.Concat("Ошибка при подтверждении транзакции", Environment.NewLine, oleDbException.Message, Environment.NewLine, oleDbException.StackTrace));
                }
                catch (Exception exception)
                {
                    this.RollBackTransaction();
                    throw new Exception(string.Concat("Ошибка при подтверждении транзакции", Environment.NewLine, exception.Message, Environment.NewLine, exception.StackTrace));
                }
            }
            finally
            {
                if (this.transaction != null)
                {
                    this.transaction.Dispose();
                }
                this.transaction = null;
            }
        }

        /// <summary>
        /// Splits a script into statements with a regular expression in Multiline and IgnoreCase
        /// mode and runs the pieces in order through ExecArrayCommand. Errors from ExecArrayCommand
        /// arrive already wrapped and are wrapped a second time here, with the script as the format
        /// argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExecTextCommand(string sqlCommand)
        {
            try
            {
                string[] strArrays = Regex.Split(sqlCommand, Hy6SbMamP76DyiwXac0.R8F2vu40TDV3sybUK7b, RegexOptions.Multiline | RegexOptions.IgnoreCase);
                this.ExecArrayCommand(strArrays);
            }
            catch (OleDbException oleDbException)
            {
                throw new Exception(string.Format(string.Concat("Ошибка выполнения команд", Environment.NewLine, oleDbException.Message, Environment.NewLine, oleDbException.StackTrace), sqlCommand));
            }
            catch (Exception exception)
            {
                throw new Exception(string.Format(string.Concat("Ошибка выполнения команд", Environment.NewLine, exception.Message, Environment.NewLine, exception.StackTrace), sqlCommand));
            }
        }

        /// <summary>
        /// Runs a stored procedure and returns the value of the parameter that output names. Unlike
        /// the ExecSPNonQuery overload, it never adds output itself, so that parameter must already
        /// be in lParams, and lParams must not be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetRetValFromSP(string storedProcName, List<DbParameter> lParams, DbParameter output)
        {
            object value;
            try
            {
                using (OleDbCommand oleDbCommand = new OleDbCommand(storedProcName, this.connection))
                {
                    oleDbCommand.CommandType = CommandType.StoredProcedure;
                    if (lParams == null)
                    {
                        throw new Exception("Список параметров не инициализирован");
                    }
                    oleDbCommand.Parameters.AddRange(lParams.ToArray());
                    if (this.transaction != null)
                    {
                        oleDbCommand.Transaction = this.transaction;
                    }
                    this.OpenConnection();
                    oleDbCommand.ExecuteNonQuery();
                    // For an OleDbParameter, ToString returns ParameterName, so this lookup works
                    // by name. If no parameter with that name is in lParams, the indexer throws
                    // and the error comes back wrapped.
                    value = oleDbCommand.Parameters[output.ToString()].Value;
                    this.CloseConnection();
                }
            }
            catch (OleDbException oleDbException)
            {
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка выполнения хранимой процедуры", Environment.NewLine, oleDbException.Message, Environment.NewLine, oleDbException.StackTrace), storedProcName));
            }
            catch (Exception exception)
            {
                this.CloseConnection();
                throw new Exception(string.Format(string.Concat("Ошибка выполнения хранимой процедуры", Environment.NewLine, exception.Message, Environment.NewLine, exception.StackTrace), storedProcName));
            }
            return value;
        }

        /// <summary>
        /// Formats the dbIsDataBaseExist resource query with the name as its first argument, runs
        /// it as text and reads back a single scalar. Any value above zero means the database
        /// exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsExists(string sDBName)
        {
            bool flag;
            try
            {
                // Single quotes are doubled so the name can sit inside a quoted SQL literal; for
                // example, a'b becomes a''b. A null name stays null.
                string safeDBName = sDBName == null ? null : sDBName.Replace("'", "''");
                using (OleDbCommand oleDbCommand = new OleDbCommand(string.Format(libCalnoRixCommon.Properties.Resources.dbIsDataBaseExist, safeDBName), this.connection))
                {
                    this.OpenConnection();
                    // Convert.ToInt32 turns a null result, meaning no row, into 0, so a missing
                    // row reads as not existing. A DBNull result makes it throw instead.
                    int num = Convert.ToInt32(oleDbCommand.ExecuteScalar());
                    this.CloseConnection();
                    flag = num > 0;
                }
            }
            catch (Exception exception)
            {
                this.CloseConnection();
                // Unlike the other methods, this one keeps the original exception as
                // InnerException and names the database in the message.
                throw new Exception("Ошибка при проверки существования базы данных \"" + sDBName + "\"", exception);
            }
            return flag;
        }

        /// <summary>
        /// Reports whether the connection opens, returning false on any exception instead of
        /// throwing. On success the connection is left open, and the next CloseConnection outside a
        /// transaction closes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TestConnection()
        {
            bool flag;
            try
            {
                this.connection.Open();
                flag = true;
            }
            catch
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Runs each string as a separate text command on one reused OleDbCommand, opening the
        /// connection once for the whole batch. It stops at the first failing statement; any
        /// statement already run can only be undone by rolling back a pending transaction.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExecArrayCommand(string[] asqlCommand)
        {
            try
            {
                using (OleDbCommand oleDbCommand = new OleDbCommand())
                {
                    oleDbCommand.Connection = this.connection;
                    oleDbCommand.CommandType = CommandType.Text;
                    this.OpenConnection();
                    // The command is reused for every statement, so enlisting it once covers the
                    // whole batch.
                    if (this.transaction != null)
                    {
                        oleDbCommand.Transaction = this.transaction;
                    }
                    string[] strArrays = asqlCommand;
                    for (int i = 0; i < strArrays.Length; i++)
                    {
                        string str = strArrays[i];
                        // Blank or whitespace-only entries are skipped, so {"A", " ", "B"} runs
                        // only A and B. A null entry makes Trim throw, which stops the batch with
                        // a wrapped exception.
                        if (!(str.Trim() == string.Empty))
                        {
                            oleDbCommand.CommandText = str;
                            oleDbCommand.ExecuteNonQuery();
                        }
                    }
                    this.CloseConnection();
                }
            }
            catch (OleDbException oleDbException)
            {
                this.CloseConnection();
                throw new Exception(string.Concat("Ошибка выполнения команд", Environment.NewLine, oleDbException.Message, Environment.NewLine, oleDbException.StackTrace));
            }
            catch (Exception exception)
            {
                this.CloseConnection();
                throw new Exception(string.Concat("Ошибка выполнения команд", Environment.NewLine, exception.Message, Environment.NewLine, exception.StackTrace));
            }
        }

        /// <summary>
        /// Rolls back the pending transaction and, in the finally, disposes it and clears the
        /// field. With no pending transaction, Rollback throws a NullReferenceException that is
        /// rethrown wrapped, and the field still ends up null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RollBackTransaction()
        {
            try
            {
                try
                {
                    this.transaction.Rollback();
                }
                catch (OleDbException oleDbException)
                {
                    this.CloseConnection();
                    throw new Exception(string.Concat("Ошибка при откате транзакции", Environment.NewLine, oleDbException.Message, Environment.NewLine, oleDbException.StackTrace));
                }
                catch (Exception exception)
                {
                    this.CloseConnection();
                    throw new Exception(string.Concat("Ошибка при откате транзакции", Environment.NewLine, exception.Message, Environment.NewLine, exception.StackTrace));
                }
            }
            finally
            {
                if (this.transaction != null)
                {
                    this.transaction.Dispose();
                }
                this.transaction = null;
            }
        }

        /// <summary>
        /// Opens the connection only when its state is not Open, so repeated calls within a
        /// transaction or a batch do nothing extra.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenConnection()
        {
            try
            {
                if (this.connection.State != ConnectionState.Open)
                {
                    this.connection.Open();
                }
            }
            catch (OleDbException oleDbException)
            {
                throw new Exception("Ошибка при открытии подключения к БД" + oleDbException.Message + Environment.NewLine + oleDbException.StackTrace);
            }
            catch (Exception exception)
            {
                throw new Exception("Ошибка при открытии подключения к БД" + exception.Message + Environment.NewLine + exception.StackTrace);
            }
        }

        /// <summary>
        /// Closes the connection only when no transaction is pending and it is not already closed.
        /// While a transaction is set it does nothing, which keeps open the connection that the
        /// transaction lives on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseConnection()
        {
            try
            {
                if ((this.transaction != null ? false : this.connection.State != ConnectionState.Closed))
                {
                    this.connection.Close();
                }
            }
            catch (OleDbException oleDbException)
            {
                throw new Exception("Ошибка при закрытии подключения к БД" + oleDbException.Message + Environment.NewLine + oleDbException.StackTrace);
            }
            catch (Exception exception)
            {
                throw new Exception("Ошибка при закрытии подключения к БД" + exception.Message + Environment.NewLine + exception.StackTrace);
            }
        }

        /// <summary>
        /// Maps the application field type onto an OleDbType. DateTime maps to Date, which
        /// carries both the date and the time of day. Any enum value not listed falls back to VarChar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetOleDbType(CalnoRix.DataBase.eDBFieldType DataBaseFieldType)
        {
            switch (DataBaseFieldType)
            {
                case CalnoRix.DataBase.eDBFieldType.Boolean:
                    this.oleDbType = OleDbType.Boolean;
                    return;

                case CalnoRix.DataBase.eDBFieldType.Char:
                    this.oleDbType = OleDbType.Char;
                    return;

                case CalnoRix.DataBase.eDBFieldType.DateTime:
                    this.oleDbType = OleDbType.Date;
                    return;

                case CalnoRix.DataBase.eDBFieldType.Decimal:
                    this.oleDbType = OleDbType.Decimal;
                    return;

                // Int maps to the 32-bit signed Integer, SmallInt to the 16-bit SmallInt, TinyInt
                // to the 8-bit signed TinyInt, and BigInt further down to the 64-bit BigInt.
                case CalnoRix.DataBase.eDBFieldType.Int:
                    this.oleDbType = OleDbType.Integer;
                    return;

                case CalnoRix.DataBase.eDBFieldType.SmallInt:
                    this.oleDbType = OleDbType.SmallInt;
                    return;

                case CalnoRix.DataBase.eDBFieldType.TinyInt:
                    this.oleDbType = OleDbType.TinyInt;
                    return;

                case CalnoRix.DataBase.eDBFieldType.VarChar:
                    this.oleDbType = OleDbType.VarChar;
                    return;

                case CalnoRix.DataBase.eDBFieldType.Variant:
                    this.oleDbType = OleDbType.Variant;
                    return;

                case CalnoRix.DataBase.eDBFieldType.BigInt:
                    this.oleDbType = OleDbType.BigInt;
                    return;
            }
            this.oleDbType = OleDbType.VarChar;
        }
    }
}
