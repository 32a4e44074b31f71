using System;

namespace Elrora
{
	public class SqlUtility
	{
		protected SqlUtility()
		{
		}

		/// <summary>
		/// Converts a "Search string" to a valid Sql Like statement.
		/// </summary>
		/// <param name="query">The string to convert</param>
		/// <returns>Returns a string suitable for use in a Sql literal</returns>
		public static string RewriteSearch(string query)
		{
			return EscapeValue(query.Replace("_", "\\_").Replace("%", "\\%").Replace('?', '_').Replace('*', '%'));
		}

		/// <summary>
		/// Checks if a Sql expresion includes comments, then replaces single quotes with 2 single quotes.
		/// </summary>
		/// <param name="sqlCode">The expression you want to use in a Sql literal</param>
		/// <returns>Returns a string suitable for use in a Sql literal</returns>
		public static string EscapeValue(string sqlCode)
		{
			return EscapeExpression(sqlCode).Replace("'", "''");
		}

		/// <summary>
		/// Checks to see if a Sql expression includes comments (currently checks for -- and /*).
		/// </summary>
		/// <param name="sqlCode">The expression to check.</param>
		/// <returns>Returns the string if no security infiltrations are detected.</returns>
		public static string EscapeExpression(string sqlCode)
		{
			string tmp = sqlCode;

			if (tmp.IndexOf("--") != -1)
			{
				throw new ElroraException("Invalid query", "SQL Query included a comment, possible security compromise.");
			}

			if (tmp.IndexOf("/*") != -1)
			{
				throw new ElroraException("Invalid query", "SQL Query included a comment, possible security compromise.");
			}

			return tmp;
		}

		public static object SaveString(string source)
		{
			if (source == null) return System.DBNull.Value;

			return source;
		}
	}
}
