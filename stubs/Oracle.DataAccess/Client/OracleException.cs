// Stand-in for Oracle.DataAccess.Client.OracleException, OracleError and OracleErrorCollection of the Oracle Data Provider for .NET: the
// errors of the PostgreSQL server the stand-in hands the work on to, as the Oracle driver (018) reads them.
using System;
using System.Collections.Generic;
using System.Data.Common;
using Npgsql;

namespace Oracle.DataAccess.Client
{
	/// <summary>
	/// The exception thrown when the database reports an error.
	/// </summary>
	[Serializable]
	public class OracleException : DbException
	{
		/// <summary>
		/// CTor, for the error of the PostgreSQL server or of Npgsql specified.
		/// </summary>
		/// <param name="innerException">The error of the server (a PostgresException) or of Npgsql.</param>
		internal OracleException(NpgsqlException innerException) : base(innerException.Message, innerException)
		{
			var serverError = innerException as PostgresException;
			var error = (serverError == null) ? new OracleError(0, innerException.Message, innerException.Source)
											  : new OracleError(ParseSqlState(serverError.SqlState), serverError.SqlState + ": " + serverError.MessageText, innerException.Source);
			this.Errors = new OracleErrorCollection(new List<OracleError> { error });
		}


		/// <summary>
		/// Gets the number of the SQLSTATE code specified, or 0 if the code isn't a number.
		/// </summary>
		private static int ParseSqlState(string sqlState)
		{
			int toReturn;
			return int.TryParse(sqlState, out toReturn) ? toReturn : 0;
		}


		/// <summary>
		/// Gets the errors the database reported.
		/// </summary>
		public OracleErrorCollection Errors { get; private set; }
	}


	/// <summary>
	/// An error reported by the database.
	/// </summary>
	[Serializable]
	public class OracleError
	{
		internal OracleError(int number, string message, string source)
		{
			this.Number = number;
			this.Message = message;
			this.Source = source;
		}


		/// <summary>
		/// Gets the number of the error: the SQLSTATE code of the PostgreSQL server, if it's a number, otherwise 0.
		/// </summary>
		public int Number { get; private set; }

		/// <summary>
		/// Gets the message of the error, with the SQLSTATE code of the server.
		/// </summary>
		public string Message { get; private set; }

		/// <summary>
		/// Gets the name of the provider which reported the error.
		/// </summary>
		public string Source { get; private set; }
	}


	/// <summary>
	/// The errors reported by the database.
	/// </summary>
	[Serializable]
	public class OracleErrorCollection
	{
		private readonly List<OracleError> _errors;

		internal OracleErrorCollection(List<OracleError> errors)
		{
			_errors = errors;
		}


		/// <summary>
		/// Gets the number of errors.
		/// </summary>
		public int Count
		{
			get { return _errors.Count; }
		}

		/// <summary>
		/// Gets the error at the index specified.
		/// </summary>
		public OracleError this[int index]
		{
			get { return _errors[index]; }
		}
	}
}
