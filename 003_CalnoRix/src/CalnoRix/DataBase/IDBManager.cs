using System;
using System.Collections.Generic;

using System.Data;  using System . Data . Common ;

namespace CalnoRix.DataBase {internal interface IDBManager:IDisposable {DbParameter CreateParam(string paramName,CalnoRix.DataBase.eDBFieldType fieldType,int size,ParameterDirection direction,object value);DbParameter CreateParam(string paramName,CalnoRix.DataBase.eDBFieldType fieldType,ParameterDirection direction,object value);int ExecSPNonQuery(string spName,List<DbParameter>ListParams);object ExecSPNonQuery(string spName,List<DbParameter>ListParams,DbParameter returnParam);object ExecSPScalar(string spName,List<DbParameter>ListParams);DbDataReader ExecSPDataReader(string spName,List<DbParameter>ListParams);DataSet GetDataSet(string commandText,List<DbParameter>ListParams,CommandType commandType);void BeginTransaction();void CommitTransaction();void ExecTextCommand(string commandText);object GetRetValFromSP(string spName,List<DbParameter>lParams,DbParameter returnParam);bool IsExists(string query);bool TestConnection();void ExecArrayCommand(string[]commands);void RollBackTransaction();}}
