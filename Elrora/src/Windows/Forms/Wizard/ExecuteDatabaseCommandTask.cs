/*
 * Runs one OLE DB command inside a connection and transaction that tasks share through the
 * wizard's shared data, keyed by the connection string, so tasks using the same string join one
 * transaction. The first such task to execute opens the connection, begins the transaction, stores
 * both and marks itself as their opener; later tasks reuse them. At commit or rollback only the
 * opener ends the transaction and disposes the connection, while every task disposes its own
 * command.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Globalization;

namespace Elrora.Windows.Forms.Wizard
{
	public class ExecuteDatabaseCommandTask : Task
	{
		private string _connectionString = null;
		private OleDbCommand _command = null;
		
		/// <summary>
		/// Set only by the task that created the shared connection, and decides whether this task
		/// ends the transaction and closes the connection.
		/// </summary>
		private bool _openedConnection = false;

		public ExecuteDatabaseCommandTask(string connectionString, OleDbCommand command) 
		{
			this.ConnectionString = connectionString;
			this.Command = command;
		}

		public string ConnectionString
		{
			get
			{
				return _connectionString;
			}
			set
			{
				_connectionString = value;
			}
		}

		public OleDbCommand Command
		{
			get
			{
				return _command;
			}
			set
			{
				_command = value;
			}
		}

		protected override bool Execute()
		{
			try
			{
				if (this.Command == null || this.ConnectionString == null || this.ConnectionString.Length == 0)
					return false;

				OleDbConnection cn = this.WizardData.SharedData[this.ConnectionString] as OleDbConnection;
				OleDbTransaction trans = this.WizardData.SharedData[this.ConnectionString + ".Transaction"] as OleDbTransaction;
				
				if (cn == null)
				{
					// A connection string with no provider clause anywhere, checked
					// case-insensitively, gets SQLOLEDB prepended: "Data Source=db;" becomes
					// "Provider=SQLOLEDB;Data Source=db;".
					int i = this.ConnectionString.ToLower(CultureInfo.InvariantCulture).IndexOf("provider");
					cn = new OleDbConnection((i == -1 ? "Provider=SQLOLEDB;" : "") + this.ConnectionString);
					cn.Open();

					trans = cn.BeginTransaction();

					this.WizardData.SharedData[this.ConnectionString] = cn;
					this.WizardData.SharedData[this.ConnectionString + ".Transaction"] = trans;

					this._openedConnection = true;
				}

				this.Command.Connection = cn;
				this.Command.Transaction = trans;

				this.Command.ExecuteNonQuery();

				return true;
			}
			catch (Exception ex)
			{
				// Any failure, including a failed open, is shown to the user and returned as false
				// rather than thrown.
				MessageBox.Show(WorkStep, string.Format(CultureInfo.InvariantCulture, "Could not execute command: {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
		}

		protected override bool RollBack()
		{		
			try
			{
				if (this.Command != null)
				{
					if (this._openedConnection)
					{
						this.Command.Transaction.Rollback();
						this.Command.Connection.Dispose();
					}
					this.Command.Dispose();
				}
					
				return true;
			}
			catch
			{
				return false;
			}
		}

		protected override bool Commit()
		{
			try
			{
				if (this.Command != null)
				{
					if (this._openedConnection)
					{
						this.Command.Transaction.Commit();
						this.Command.Connection.Dispose();
					}
					this.Command.Dispose();
				}

				return true;
			}
			catch
			{
				return false;
			}
		}

		public override string GetTaskDescription(bool presentTense) 
		{
			return string.Format("{0} database command", (presentTense ? "Executing" : "Execute"));
		}
	}
}
