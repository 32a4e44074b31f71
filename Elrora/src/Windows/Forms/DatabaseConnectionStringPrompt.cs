/*
 * Asks the user for an OLE DB connection string through the COM data link dialog. It works
 * entirely by late binding: the DataLinks and ADODB.Connection classes are looked up by ProgID,
 * and their members are called through InvokeMember. A non-blank input string is loaded into a
 * connection object that the dialog edits in place. A blank one opens a fresh dialog that returns
 * its own connection object. Either way the result is read from that object's ConnectionString,
 * and null means the user cancelled.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace Elrora.Windows.Forms
{
	/// <summary>
	/// A class that displays the Microsoft Data Link prompt form and
	/// returns the resulting ADO database connection string.
	/// </summary>
	public class DatabaseConnectionStringPrompt
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DatabaseConnectionStringPrompt"/> class.
		/// </summary>
		public DatabaseConnectionStringPrompt()
		{
		}

		/// <summary>
		/// Shows the connection dialog enabling the user to change existing connection
		/// string settings.
		/// </summary>
		/// <param name="owner">The owner of the prompt dialog (can be <see langword="null"/>).</param>
		/// <param name="connectionString">The current connection string to be modified.</param>
		/// <returns>The updated connection string  or <see langword="null"/> if the
		/// dialog was cancelled.
		/// </returns>
		public static string ShowDialog(IWin32Window owner, string connectionString)
		{
			// Passing true makes a missing registration throw instead of returning null, so the
			// calls below never see a null type.
			Type datalinkType = Type.GetTypeFromProgID("DataLinks", true);
			Type connectionType = Type.GetTypeFromProgID("ADODB.Connection", true);

			object datalink = Activator.CreateInstance(datalinkType);
			object promptResult;

			if (owner != null)
			{
				datalinkType.InvokeMember("hWnd", BindingFlags.SetProperty, null, datalink, new object[] {owner.Handle.ToInt32()});
			}

			if (connectionString != null && connectionString.Trim().Length > 0)
			{
				// Lowercasing makes the check case-insensitive. For example, "Data
				// Source=srv;Initial Catalog=db" has no provider and becomes
				// "Provider=SQLOLEDB;Data Source=srv;Initial Catalog=db".
				if (connectionString.ToLower(CultureInfo.InvariantCulture).IndexOf("provider") == -1)
				{
					// if no provider was specified default to SQL Server OLE-DB
					connectionString = "Provider=SQLOLEDB;" + connectionString;
				}

				// assume ADO.NET style connection string and convert to ADO connection string
				object conn = Activator.CreateInstance(connectionType);
				connectionType.InvokeMember("ConnectionString", BindingFlags.SetProperty, null, conn, new object[] {connectionString});

				promptResult = datalinkType.InvokeMember("PromptEdit", BindingFlags.InvokeMethod, null, datalink, new object[] {conn});
				// PromptEdit changes conn in place, so on acceptance the result is read back from
				// conn rather than from promptResult.
				if (promptResult != null && (bool)promptResult)
				{
					return connectionType.InvokeMember("ConnectionString", BindingFlags.GetProperty, null, conn, new Object[] {}) as string;
				}
				else
				{
					return null;
				}
			}
			else
			{
				promptResult = datalinkType.InvokeMember("PromptNew", BindingFlags.InvokeMethod, null, datalink, new object[] {});
				if (promptResult != null)
				{
					return connectionType.InvokeMember("ConnectionString", BindingFlags.GetProperty, null, promptResult, new Object[] {}) as string;
				}
				else
				{
					return null;
				}
			}
		}
	}
}
