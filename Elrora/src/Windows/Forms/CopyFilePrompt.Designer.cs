namespace Elrora.Windows.Forms
{
	public partial class CopyFilePrompt
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// The existing file in the destination folder (Destination, shown in _oldFile) is listed
		/// first, under "replace the existing file", and the file being copied (Source, shown in
		/// _newFile) second, under "with this one".
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this._message = new System.Windows.Forms.Label();
			this._existingLabel = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this._newFile = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this._oldFile = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this._line = new Elrora.Windows.Forms.Line();
			this._yes = new System.Windows.Forms.Button();
			this._yesToAll = new System.Windows.Forms.Button();
			this._no = new System.Windows.Forms.Button();
			this._noToAll = new System.Windows.Forms.Button();
			this._cancel = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(12, 12);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// _message
			// 
			this._message.Location = new System.Drawing.Point(56, 12);
			this._message.Name = "_message";
			this._message.Size = new System.Drawing.Size(372, 44);
			this._message.TabIndex = 1;
			this._message.Text = "The destination folder already contains a file with this name.";
			// 
			// _existingLabel
			// 
			this._existingLabel.Location = new System.Drawing.Point(56, 64);
			this._existingLabel.Name = "_existingLabel";
			this._existingLabel.Size = new System.Drawing.Size(372, 16);
			this._existingLabel.TabIndex = 2;
			this._existingLabel.Text = "Would you like to replace the existing file";
			// 
			// pictureBox2
			// 
			this.pictureBox2.Location = new System.Drawing.Point(56, 84);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(32, 32);
			this.pictureBox2.TabIndex = 3;
			this.pictureBox2.TabStop = false;
			// 
			// _newFile
			// 
			this._newFile.Location = new System.Drawing.Point(96, 144);
			this._newFile.Name = "_newFile";
			this._newFile.Size = new System.Drawing.Size(332, 32);
			this._newFile.TabIndex = 7;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(56, 124);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(372, 16);
			this.label1.TabIndex = 5;
			this.label1.Text = "with this one?";
			// 
			// pictureBox3
			// 
			this.pictureBox3.Location = new System.Drawing.Point(56, 144);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(32, 32);
			this.pictureBox3.TabIndex = 6;
			this.pictureBox3.TabStop = false;
			// 
			// _oldFile
			// 
			this._oldFile.Location = new System.Drawing.Point(96, 84);
			this._oldFile.Name = "_oldFile";
			this._oldFile.Size = new System.Drawing.Size(332, 32);
			this._oldFile.TabIndex = 4;
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this._cancel,
																				 this._noToAll,
																				 this._no,
																				 this._yesToAll,
																				 this._yes,
																				 this._line});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 188);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(440, 44);
			this.panel1.TabIndex = 8;
			// 
			// _line
			// 
			this._line.Dock = System.Windows.Forms.DockStyle.Top;
			this._line.Location = new System.Drawing.Point(0, 0);
			this._line.Name = "_line";
			this._line.Size = new System.Drawing.Size(440, 2);
			this._line.TabIndex = 5;
			this._line.TabStop = false;
			// 
			// _yes
			// 
			this._yes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._yes.Location = new System.Drawing.Point(29, 11);
			this._yes.Name = "_yes";
			this._yes.Size = new System.Drawing.Size(75, 23);
			this._yes.TabIndex = 0;
			this._yes.Text = "&Yes";
			this._yes.Click += new System.EventHandler(this._yes_Click);
			// 
			// _yesToAll
			// 
			this._yesToAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._yesToAll.Location = new System.Drawing.Point(110, 11);
			this._yesToAll.Name = "_yesToAll";
			this._yesToAll.Size = new System.Drawing.Size(75, 23);
			this._yesToAll.TabIndex = 1;
			this._yesToAll.Text = "Yes to &All";
			this._yesToAll.Click += new System.EventHandler(this._yesToAll_Click);
			// 
			// _no
			// 
			this._no.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._no.Location = new System.Drawing.Point(191, 11);
			this._no.Name = "_no";
			this._no.Size = new System.Drawing.Size(75, 23);
			this._no.TabIndex = 2;
			this._no.Text = "&No";
			this._no.Click += new System.EventHandler(this._no_Click);
			// 
			// _noToAll
			// 
			this._noToAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._noToAll.Location = new System.Drawing.Point(272, 11);
			this._noToAll.Name = "_noToAll";
			this._noToAll.Size = new System.Drawing.Size(75, 23);
			this._noToAll.TabIndex = 3;
			this._noToAll.Text = "No to A&ll";
			this._noToAll.Click += new System.EventHandler(this._noToAll_Click);
			// 
			// _cancel
			// 
			this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._cancel.Location = new System.Drawing.Point(353, 11);
			this._cancel.Name = "_cancel";
			this._cancel.Size = new System.Drawing.Size(75, 23);
			this._cancel.TabIndex = 4;
			this._cancel.Text = "Cancel";
			this._cancel.Click += new System.EventHandler(this._cancel_Click);
			// 
			// CopyFilePrompt
			// 
			this.AcceptButton = this._yes;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._cancel;
			this.ClientSize = new System.Drawing.Size(440, 232);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._oldFile,
																		  this.pictureBox3,
																		  this.label1,
																		  this._newFile,
																		  this.pictureBox2,
																		  this._existingLabel,
																		  this._message,
																		  this.pictureBox1,
																		  this.panel1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CopyFilePrompt";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Confirm File Replace";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
