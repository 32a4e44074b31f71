namespace Elrora.Windows.Forms.Wizard
{
	partial class Wizard
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._navPanel = new System.Windows.Forms.Panel();
			this._bugLabel = new System.Windows.Forms.Label();
			this._shadowText = new System.Windows.Forms.Label();
			this._help = new System.Windows.Forms.Button();
			this._back = new System.Windows.Forms.Button();
			this._next = new System.Windows.Forms.Button();
			this._cancel = new System.Windows.Forms.Button();
			this._bottomBevel = new Elrora.Windows.Forms.Line();
			this._headerPanel = new System.Windows.Forms.Panel();
			this._titlePanel = new System.Windows.Forms.Panel();
			this._logo = new System.Windows.Forms.PictureBox();
			this._subTitle = new System.Windows.Forms.Label();
			this._title = new System.Windows.Forms.Label();
			this._titleSpacer = new System.Windows.Forms.Panel();
			this._topBevel = new Elrora.Windows.Forms.Line();
			this._stepPanel = new System.Windows.Forms.Panel();
			this._stepContent = new System.Windows.Forms.Panel();
			this._splash = new System.Windows.Forms.PictureBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this._navPanel.SuspendLayout();
			this._headerPanel.SuspendLayout();
			this._titlePanel.SuspendLayout();
			this._stepPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _navPanel
			// 
			this._navPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this._bugLabel,
																					this._shadowText,
																					this._help,
																					this._back,
																					this._next,
																					this._cancel});
			this._navPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._navPanel.Location = new System.Drawing.Point(0, 366);
			this._navPanel.Name = "_navPanel";
			this._navPanel.Size = new System.Drawing.Size(548, 44);
			this._navPanel.TabIndex = 0;
			// 
			// _bugLabel
			// 
			this._bugLabel.Location = new System.Drawing.Point(8, 26);
			this._bugLabel.Name = "_bugLabel";
			this._bugLabel.Size = new System.Drawing.Size(160, 16);
			this._bugLabel.TabIndex = 5;
			// 
			// _shadowText
			// 
			this._shadowText.ForeColor = System.Drawing.SystemColors.ControlDark;
			this._shadowText.Location = new System.Drawing.Point(8, 4);
			this._shadowText.Name = "_shadowText";
			this._shadowText.Size = new System.Drawing.Size(160, 20);
			this._shadowText.TabIndex = 4;
			// 
			// _help
			// 
			this._help.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this._help.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._help.Location = new System.Drawing.Point(176, 10);
			this._help.Name = "_help";
			this._help.Size = new System.Drawing.Size(80, 24);
			this._help.TabIndex = 3;
			this._help.Text = "&Help";
			this._help.Visible = false;
			this._help.Click += new System.EventHandler(this._help_Click);
			// 
			// _back
			// 
			this._back.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this._back.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._back.Location = new System.Drawing.Point(272, 10);
			this._back.Name = "_back";
			this._back.Size = new System.Drawing.Size(80, 24);
			this._back.TabIndex = 1;
			this._back.Text = "<< &Back";
			this._back.Click += new System.EventHandler(this._back_Click);
			// 
			// _next
			// 
			this._next.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this._next.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._next.Location = new System.Drawing.Point(360, 10);
			this._next.Name = "_next";
			this._next.Size = new System.Drawing.Size(80, 24);
			this._next.TabIndex = 0;
			this._next.Text = "&Next >>";
			this._next.Click += new System.EventHandler(this._next_Click);
			// 
			// _cancel
			// 
			this._cancel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this._cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._cancel.Location = new System.Drawing.Point(456, 10);
			this._cancel.Name = "_cancel";
			this._cancel.Size = new System.Drawing.Size(80, 24);
			this._cancel.TabIndex = 2;
			this._cancel.Text = "Cancel";
			this._cancel.Click += new System.EventHandler(this._cancel_Click);
			// 
			// _bottomBevel
			// 
			this._bottomBevel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._bottomBevel.Location = new System.Drawing.Point(0, 364);
			this._bottomBevel.Name = "_bottomBevel";
			this._bottomBevel.Size = new System.Drawing.Size(548, 2);
			this._bottomBevel.TabIndex = 1;
			// 
			// _headerPanel
			// 
			this._headerPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this._titlePanel,
																					   this._titleSpacer,
																					   this._topBevel});
			this._headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._headerPanel.Name = "_headerPanel";
			this._headerPanel.Size = new System.Drawing.Size(548, 66);
			this._headerPanel.TabIndex = 2;
			// 
			// _titlePanel
			// 
			this._titlePanel.BackColor = System.Drawing.Color.White;
			this._titlePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this._subTitle,
																					  this._title,
																					  this._logo});
			this._titlePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._titlePanel.Name = "_titlePanel";
			this._titlePanel.Size = new System.Drawing.Size(548, 56);
			this._titlePanel.TabIndex = 0;
			// 
			// _logo
			// 
			this._logo.Dock = System.Windows.Forms.DockStyle.Right;
			this._logo.Location = new System.Drawing.Point(492, 0);
			this._logo.Name = "_logo";
			this._logo.Size = new System.Drawing.Size(56, 56);
			this._logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this._logo.TabIndex = 2;
			this._logo.TabStop = false;
			// 
			// _subTitle
			// 
			this._subTitle.Location = new System.Drawing.Point(24, 26);
			this._subTitle.Name = "_subTitle";
			this._subTitle.Size = new System.Drawing.Size(460, 28);
			this._subTitle.TabIndex = 1;
			// 
			// _title
			// 
			this._title.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._title.Location = new System.Drawing.Point(12, 6);
			this._title.Name = "_title";
			this._title.Size = new System.Drawing.Size(472, 20);
			this._title.TabIndex = 0;
			// 
			// _titleSpacer
			// 
			this._titleSpacer.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._titleSpacer.Location = new System.Drawing.Point(0, 56);
			this._titleSpacer.Name = "_titleSpacer";
			this._titleSpacer.Size = new System.Drawing.Size(548, 8);
			this._titleSpacer.TabIndex = 1;
			// 
			// _topBevel
			// 
			this._topBevel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._topBevel.Location = new System.Drawing.Point(0, 64);
			this._topBevel.Name = "_topBevel";
			this._topBevel.Size = new System.Drawing.Size(548, 2);
			this._topBevel.TabIndex = 2;
			// 
			// _stepPanel
			// 
			this._stepPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this._stepContent,
																					 this._splash});
			this._stepPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._stepPanel.Location = new System.Drawing.Point(0, 66);
			this._stepPanel.Name = "_stepPanel";
			this._stepPanel.Size = new System.Drawing.Size(548, 298);
			this._stepPanel.TabIndex = 3;
			// 
			// _stepContent
			// 
			this._stepContent.BackColor = System.Drawing.Color.White;
			this._stepContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this._stepContent.DockPadding.All = 8;
			this._stepContent.Location = new System.Drawing.Point(164, 0);
			this._stepContent.Name = "_stepContent";
			this._stepContent.Size = new System.Drawing.Size(384, 298);
			this._stepContent.TabIndex = 0;
			// 
			// _splash
			// 
			this._splash.BackColor = System.Drawing.Color.White;
			this._splash.Dock = System.Windows.Forms.DockStyle.Left;
			this._splash.Name = "_splash";
			this._splash.Size = new System.Drawing.Size(164, 298);
			this._splash.TabIndex = 1;
			this._splash.TabStop = false;
			this._splash.Visible = false;
			// 
			// Wizard
			// 
			this.AcceptButton = this._next;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(548, 410);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._stepPanel,
																		  this._headerPanel,
																		  this._bottomBevel,
																		  this._navPanel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Wizard";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Wizard";
			this._navPanel.ResumeLayout(false);
			this._headerPanel.ResumeLayout(false);
			this._titlePanel.ResumeLayout(false);
			this._stepPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
