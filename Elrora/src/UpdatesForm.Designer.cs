namespace Elrora
{
	public partial class UpdatesForm
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this._label = new System.Windows.Forms.Label();
			this._progressLabel = new System.Windows.Forms.Label();
			this._progress = new System.Windows.Forms.ProgressBar();
			this._downloadInstall = new System.Windows.Forms.Button();
			this._cancel = new System.Windows.Forms.Button();
			this._progressTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(12, 12);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(48, 48);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// _label
			// 
			this._label.Location = new System.Drawing.Point(72, 12);
			this._label.Name = "_label";
			this._label.Size = new System.Drawing.Size(340, 32);
			this._label.TabIndex = 1;
			this._label.Text = "Checking the web for updates to this product. This may take a few moments.";
			// 
			// _progressLabel
			// 
			this._progressLabel.Location = new System.Drawing.Point(72, 52);
			this._progressLabel.Name = "_progressLabel";
			this._progressLabel.Size = new System.Drawing.Size(340, 16);
			this._progressLabel.TabIndex = 2;
			this._progressLabel.Text = "Checking for updates...";
			// 
			// _progress
			// 
			this._progress.Location = new System.Drawing.Point(72, 72);
			this._progress.Name = "_progress";
			this._progress.Size = new System.Drawing.Size(340, 20);
			this._progress.TabIndex = 3;
			// 
			// _downloadInstall
			// 
			this._downloadInstall.Enabled = false;
			this._downloadInstall.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._downloadInstall.Location = new System.Drawing.Point(256, 108);
			this._downloadInstall.Name = "_downloadInstall";
			this._downloadInstall.Size = new System.Drawing.Size(75, 23);
			this._downloadInstall.TabIndex = 4;
			this._downloadInstall.Text = "&Download";
			this._downloadInstall.Click += new System.EventHandler(this._downloadInstall_Click);
			// 
			// _cancel
			// 
			this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._cancel.Location = new System.Drawing.Point(337, 108);
			this._cancel.Name = "_cancel";
			this._cancel.Size = new System.Drawing.Size(75, 23);
			this._cancel.TabIndex = 5;
			this._cancel.Text = "&Cancel";
			// 
			// _progressTimer
			// 
			this._progressTimer.Enabled = true;
			this._progressTimer.Interval = 100;
			this._progressTimer.Tick += new System.EventHandler(this._progressTimer_Tick);
			// 
			// UpdatesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._cancel;
			this.ClientSize = new System.Drawing.Size(424, 143);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._cancel,
																		  this._downloadInstall,
																		  this._progress,
																		  this._progressLabel,
																		  this._label,
																		  this.pictureBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdatesForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Check for Updates";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
