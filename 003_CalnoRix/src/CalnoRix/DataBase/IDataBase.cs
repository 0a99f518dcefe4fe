/*
 * Declares a disposable data-access contract: typed parameter creation from eDBFieldType, stored
 * procedure calls returning a count, a returned parameter value, a scalar, a reader or a DataSet,
 * text and array command execution, database existence and connection checks, and begin, commit
 * and rollback of a transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;

namespace CalnoRix.DataBase
{
    interface IDataBase : IDisposable
    {
        DbParameter CreateParam(string sParamName, eDBFieldType eDBType, int iSize, ParameterDirection oParamDir, object oValue);

        DbParameter CreateParam(string sParamName, eDBFieldType eDBType, ParameterDirection oParamDir, object oValue);

        int ExecSPNonQuery(string sSPName, List<DbParameter> ListParams);

        object ExecSPNonQuery(string sSPName, List<DbParameter> ListParams, DbParameter RetParam);

        object ExecSPScalar(string sSPName, List<DbParameter> ListParams);

        DbDataReader ExecSPDataReader(string sSPName, List<DbParameter> ListParams);

        DataSet GetDataSet(string sSPName, List<DbParameter> ListParams, CommandType eCommandType);

        /// <summary>
        /// Pairs with CommitTransaction or RollBackTransaction, one of which must end it.
        /// </summary>
        void BeginTransaction();

        void CommitTransaction();

        void ExecTextCommand(string sCommandText);

        object GetRetValFromSP(string sSPName, List<DbParameter> lParams, DbParameter oParamToReturn);

        bool IsExists(string sDBName);

        bool TestConnection();

        void ExecArrayCommand(string[] arrCommand);

        void RollBackTransaction();

    }
}
