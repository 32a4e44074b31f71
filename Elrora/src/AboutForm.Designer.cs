namespace Elrora
{
	public partial class AboutForm
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._logo = new System.Windows.Forms.PictureBox();
			this._titleLabel = new System.Windows.Forms.Label();
			this._version = new System.Windows.Forms.Label();
			this._buyNow = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this._userLabel = new System.Windows.Forms.Label();
			this._organizationLabel = new System.Windows.Forms.Label();
			this._serialNumberLabel = new System.Windows.Forms.Label();
			this._elroraDotCom = new System.Windows.Forms.LinkLabel();
			this._supportAtElrora = new System.Windows.Forms.LinkLabel();
			this._checkUpdates = new System.Windows.Forms.LinkLabel();
			this._noteLabel = new System.Windows.Forms.Label();
			this._productImage = new System.Windows.Forms.PictureBox();
			this._assemblyList = new System.Windows.Forms.ListView();
			this._assemblyHeader = new System.Windows.Forms.ColumnHeader();
			this._versionHeader = new System.Windows.Forms.ColumnHeader();
			this._fileVersionHeader = new System.Windows.Forms.ColumnHeader();
			this._locationHeader = new System.Windows.Forms.ColumnHeader();
			this._moreLabel = new System.Windows.Forms.Label();
			this._more = new System.Windows.Forms.ComboBox();
			this._close = new System.Windows.Forms.Button();
			this._fadeTimer = new System.Windows.Forms.Timer(this.components);
			this._options = new System.Windows.Forms.ContextMenu();
			this._productsMenu = new System.Windows.Forms.MenuItem();
			this._samplesMenu = new System.Windows.Forms.MenuItem();
			this._documentationMenu = new System.Windows.Forms.MenuItem();
			this._supportMenu = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this._checkForUpdatesMenu = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this._closeMenu = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// _logo
			// 
			this._logo.Location = new System.Drawing.Point(12, 12);
			this._logo.Name = "_logo";
			this._logo.Size = new System.Drawing.Size(320, 64);
			this._logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this._logo.TabIndex = 17;
			this._logo.TabStop = false;
			this._logo.Visible = false;
			// 
			// _titleLabel
			// 
			this._titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._titleLabel.Location = new System.Drawing.Point(12, 12);
			this._titleLabel.Name = "_titleLabel";
			this._titleLabel.Size = new System.Drawing.Size(320, 64);
			this._titleLabel.TabIndex = 1;
			this._titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._titleLabel.Visible = false;
			// 
			// _version
			// 
			this._version.Location = new System.Drawing.Point(12, 80);
			this._version.Name = "_version";
			this._version.Size = new System.Drawing.Size(320, 16);
			this._version.TabIndex = 2;
			// 
			// _buyNow
			// 
			this._buyNow.Cursor = System.Windows.Forms.Cursors.Hand;
			this._buyNow.Location = new System.Drawing.Point(400, 12);
			this._buyNow.Name = "_buyNow";
			this._buyNow.Size = new System.Drawing.Size(100, 50);
			this._buyNow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this._buyNow.TabIndex = 3;
			this._buyNow.TabStop = false;
			this._buyNow.Visible = false;
			this._buyNow.Click += new System.EventHandler(this._buyNow_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 104);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 16);
			this.label1.TabIndex = 4;
			this.label1.Text = "This product is licensed to:";
			// 
			// _userLabel
			// 
			this._userLabel.Location = new System.Drawing.Point(24, 122);
			this._userLabel.Name = "_userLabel";
			this._userLabel.Size = new System.Drawing.Size(308, 16);
			this._userLabel.TabIndex = 5;
			this._userLabel.Text = "Checking license...";
			// 
			// _organizationLabel
			// 
			this._organizationLabel.Location = new System.Drawing.Point(24, 140);
			this._organizationLabel.Name = "_organizationLabel";
			this._organizationLabel.Size = new System.Drawing.Size(308, 16);
			this._organizationLabel.TabIndex = 6;
			// 
			// _serialNumberLabel
			// 
			this._serialNumberLabel.Location = new System.Drawing.Point(24, 158);
			this._serialNumberLabel.Name = "_serialNumberLabel";
			this._serialNumberLabel.Size = new System.Drawing.Size(308, 16);
			this._serialNumberLabel.TabIndex = 7;
			// 
			// _elroraDotCom
			// 
			this._elroraDotCom.Location = new System.Drawing.Point(340, 104);
			this._elroraDotCom.Name = "_elroraDotCom";
			this._elroraDotCom.Size = new System.Drawing.Size(160, 16);
			this._elroraDotCom.TabIndex = 8;
			this._elroraDotCom.TabStop = true;
			this._elroraDotCom.Text = "www.vendor.example";
			this._elroraDotCom.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._elroraDotCom_LinkClicked);
			// 
			// _supportAtElrora
			// 
			this._supportAtElrora.Location = new System.Drawing.Point(340, 122);
			this._supportAtElrora.Name = "_supportAtElrora";
			this._supportAtElrora.Size = new System.Drawing.Size(160, 16);
			this._supportAtElrora.TabIndex = 9;
			this._supportAtElrora.TabStop = true;
			this._supportAtElrora.Text = "support@vendor.example";
			this._supportAtElrora.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._supportAtElrora_LinkClicked);
			// 
			// _checkUpdates
			// 
			this._checkUpdates.Location = new System.Drawing.Point(340, 140);
			this._checkUpdates.Name = "_checkUpdates";
			this._checkUpdates.Size = new System.Drawing.Size(160, 16);
			this._checkUpdates.TabIndex = 10;
			this._checkUpdates.TabStop = true;
			this._checkUpdates.Text = "Check for updates";
			this._checkUpdates.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._checkUpdates_LinkClicked);
			// 
			// _noteLabel
			// 
			this._noteLabel.Location = new System.Drawing.Point(12, 184);
			this._noteLabel.Name = "_noteLabel";
			this._noteLabel.Size = new System.Drawing.Size(320, 100);
			this._noteLabel.TabIndex = 11;
			// 
			// _productImage
			// 
			this._productImage.Location = new System.Drawing.Point(340, 184);
			this._productImage.Name = "_productImage";
			this._productImage.Size = new System.Drawing.Size(160, 100);
			this._productImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this._productImage.TabIndex = 12;
			this._productImage.TabStop = false;
			this._productImage.Visible = false;
			this._productImage.Click += new System.EventHandler(this._productImage_Click);
			// 
			// _assemblyList
			// 
			this._assemblyList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this._assemblyHeader,
																							 this._versionHeader,
																							 this._fileVersionHeader,
																							 this._locationHeader});
			this._assemblyList.FullRowSelect = true;
			this._assemblyList.HideSelection = false;
			this._assemblyList.Location = new System.Drawing.Point(12, 292);
			this._assemblyList.MultiSelect = false;
			this._assemblyList.Name = "_assemblyList";
			this._assemblyList.Size = new System.Drawing.Size(488, 136);
			this._assemblyList.TabIndex = 13;
			this._assemblyList.View = System.Windows.Forms.View.Details;
			// 
			// _assemblyHeader
			// 
			this._assemblyHeader.Text = "Assembly";
			this._assemblyHeader.Width = 140;
			// 
			// _versionHeader
			// 
			this._versionHeader.Text = "Version";
			this._versionHeader.Width = 80;
			// 
			// _fileVersionHeader
			// 
			this._fileVersionHeader.Text = "File Version";
			this._fileVersionHeader.Width = 80;
			// 
			// _locationHeader
			// 
			this._locationHeader.Text = "Location";
			this._locationHeader.Width = 300;
			// 
			// _moreLabel
			// 
			this._moreLabel.Location = new System.Drawing.Point(12, 443);
			this._moreLabel.Name = "_moreLabel";
			this._moreLabel.Size = new System.Drawing.Size(100, 16);
			this._moreLabel.TabIndex = 14;
			this._moreLabel.Text = "More information:";
			// 
			// _more
			// 
			this._more.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._more.Items.AddRange(new object[] {
													   "Products",
													   "Samples",
													   "Documentation",
													   "Support"});
			this._more.Location = new System.Drawing.Point(116, 440);
			this._more.Name = "_more";
			this._more.Size = new System.Drawing.Size(160, 21);
			this._more.TabIndex = 15;
			this._more.SelectedIndexChanged += new System.EventHandler(this._more_SelectedIndexChanged);
			// 
			// _close
			// 
			this._close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._close.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._close.Location = new System.Drawing.Point(425, 439);
			this._close.Name = "_close";
			this._close.Size = new System.Drawing.Size(75, 23);
			this._close.TabIndex = 0;
			this._close.Text = "&Close";
			// 
			// _fadeTimer
			// 
			this._fadeTimer.Interval = 25;
			this._fadeTimer.Tick += new System.EventHandler(this._fadeTimer_Tick);
			// 
			// _options
			// 
			this._options.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this._productsMenu,
																					 this._samplesMenu,
																					 this._documentationMenu,
																					 this._supportMenu,
																					 this.menuItem7,
																					 this._checkForUpdatesMenu,
																					 this.menuItem8,
																					 this._closeMenu});
			// 
			// _productsMenu
			// 
			this._productsMenu.Index = 0;
			this._productsMenu.Text = "&Products";
			this._productsMenu.Click += new System.EventHandler(this._productsMenu_Click);
			// 
			// _samplesMenu
			// 
			this._samplesMenu.Index = 1;
			this._samplesMenu.Text = "&Samples";
			this._samplesMenu.Click += new System.EventHandler(this._samplesMenu_Click);
			// 
			// _documentationMenu
			// 
			this._documentationMenu.Index = 2;
			this._documentationMenu.Text = "&Documentation";
			this._documentationMenu.Click += new System.EventHandler(this._documentationMenu_Click);
			// 
			// _supportMenu
			// 
			this._supportMenu.Index = 3;
			this._supportMenu.Text = "S&upport";
			this._supportMenu.Click += new System.EventHandler(this._supportMenu_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 4;
			this.menuItem7.Text = "-";
			// 
			// _checkForUpdatesMenu
			// 
			this._checkForUpdatesMenu.Index = 5;
			this._checkForUpdatesMenu.Text = "Check for &Updates...";
			this._checkForUpdatesMenu.Click += new System.EventHandler(this._checkForUpdatesMenu_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 6;
			this.menuItem8.Text = "-";
			// 
			// _closeMenu
			// 
			this._closeMenu.Index = 7;
			this._closeMenu.Text = "&Close";
			this._closeMenu.Click += new System.EventHandler(this._closeMenu_Click);
			// 
			// AboutForm
			// 
			this.AcceptButton = this._close;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._close;
			this.ClientSize = new System.Drawing.Size(512, 474);
			this.ContextMenu = this._options;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._close,
																		  this._more,
																		  this._moreLabel,
																		  this._assemblyList,
																		  this._productImage,
																		  this._noteLabel,
																		  this._checkUpdates,
																		  this._supportAtElrora,
																		  this._elroraDotCom,
																		  this._serialNumberLabel,
																		  this._organizationLabel,
																		  this._userLabel,
																		  this.label1,
																		  this._buyNow,
																		  this._version,
																		  this._titleLabel,
																		  this._logo});
			this.Cursor = System.Windows.Forms.Cursors.AppStarting;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.Opacity = 0;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.Load += new System.EventHandler(this.AboutForm_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
