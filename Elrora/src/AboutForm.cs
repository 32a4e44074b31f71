/*
 * Shows an About dialog for the assembly that declares a given type. Construction lists every
 * assembly loaded in the app domain with its name, version, file version and location. It picks
 * the highest version string for the product, loads optional embedded logo and product images, and
 * takes the title and description from assembly attributes. License validation then runs on a
 * background thread, which creates an instance of the type if none was supplied and hands the
 * results to the UI thread through SetLicenseData. A timer raises opacity for a fade-in and also
 * applies the license data if that has not happened yet.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Threading;
using Elrora.Licensing;

namespace Elrora
{
	public partial class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView _assemblyList;
		private System.Windows.Forms.ColumnHeader _assemblyHeader;
		private System.Windows.Forms.ColumnHeader _versionHeader;
		private System.Windows.Forms.ColumnHeader _locationHeader;
		private System.Windows.Forms.PictureBox _logo;
		private System.Windows.Forms.PictureBox _buyNow;
		private System.Windows.Forms.Button _close;
		private System.Windows.Forms.Label _userLabel;
		private System.Windows.Forms.LinkLabel _elroraDotCom;
		private System.Windows.Forms.Label _organizationLabel;
		private System.Windows.Forms.Label _serialNumberLabel;
		private System.Windows.Forms.Label _noteLabel;
		private System.Windows.Forms.ComboBox _more;
		private System.Windows.Forms.PictureBox _productImage;
		private System.Windows.Forms.ColumnHeader _fileVersionHeader;
		private System.Windows.Forms.Label _version;
		private System.Windows.Forms.Timer _fadeTimer;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label _moreLabel;
		private System.Windows.Forms.LinkLabel _supportAtElrora;
		private System.Windows.Forms.LinkLabel _checkUpdates;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ContextMenu _options;
		private System.Windows.Forms.MenuItem _closeMenu;
		private System.Windows.Forms.MenuItem _productsMenu;
		private System.Windows.Forms.MenuItem _supportMenu;
		private System.Windows.Forms.MenuItem _samplesMenu;
		private System.Windows.Forms.MenuItem _checkForUpdatesMenu;
		private System.Windows.Forms.MenuItem _documentationMenu;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.Label _titleLabel;

		/// <summary>
		/// Type whose assembly supplies the description, product name, images, version and license;
		/// set once in InitForm.
		/// </summary>
		Type _type = null;
		/// <summary>
		/// Written by the background thread in CheckLicense and read on the UI thread; it stays
		/// null when validation fails.
		/// </summary>
		ExtendedLicense _license = null;
		object _instance = null;
		/// <summary>
		/// Runs CheckLicense so that the dialog can appear before validation finishes.
		/// </summary>
		Thread _licenseThread = null;
		/// <summary>
		/// Set when SetLicenseData has run on the UI thread, so the fade timer stops applying the
		/// license data again.
		/// </summary>
		bool _licenseChecked = false;

		public AboutForm(Type aboutType)
		{
			InitForm(aboutType, null);
		}

		public AboutForm(Type aboutType, object instance)
		{
			InitForm(aboutType, instance);
		}

		/// <summary>
		/// Both constructors come here; InitializeComponent has to run first because every later
		/// step writes to controls that the designer creates.
		/// </summary>
		private void InitForm(Type aboutType, object instance)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_type = aboutType;
			_instance = instance;
			InitAssemblies();
			InitVersion(aboutType.Assembly);
			// Images are looked up among the resources of _type; when the logo is not found it
			// stays hidden, and further down the product name is shown as text in its place.
			_logo.Image = ResourceUtility.GetEmbeddedImage("aboutlogo.gif", _type);
			if( _logo.Image != null )
			{
				_logo.Visible = true;
			}

			_productImage.Image = ResourceUtility.GetEmbeddedImage("productshot.gif", _type);
			if( _productImage.Image != null )
			{
				_productImage.Visible = true;
			}
			else
			{
				// Without a product shot, the note label widens to 488 pixels to fill the space
				// the picture would take.
				_noteLabel.Width = 488;
			}
			
			AssemblyDescriptionAttribute attr = Attribute.GetCustomAttribute(
				aboutType.Assembly, typeof(AssemblyDescriptionAttribute), true) as AssemblyDescriptionAttribute;
			_noteLabel.Text = attr != null ? attr.Description : "";
			AssemblyProductAttribute productAttr = Attribute.GetCustomAttribute(
				aboutType.Assembly, typeof(AssemblyProductAttribute), true) as AssemblyProductAttribute;
			string product = productAttr != null ? productAttr.Product : aboutType.Assembly.GetName().Name;
			Text = "About " + product;
			
			if( !_logo.Visible && _logo.Image == null )
			{
				_titleLabel.Visible = true;
				_titleLabel.Text = product;
			}
			
			// Validation can be slow and may construct the component, so it runs off the UI
			// thread; the licence labels are filled in later by SetLicenseData.
			_licenseThread = new Thread(new ThreadStart(CheckLicense));
			_licenseThread.Start();
		}

		private void InitAssemblies()
		{
			// Each assembly has its own try block, so one that throws while being read is left out
			// and the rest are still listed.
			foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				try
				{
					// Subitems are added in the order assembly version, file version, location
					// after the name.
					ListViewItem item = _assemblyList.Items.Add(assembly.GetName().Name, 0);
					item.SubItems.Add(assembly.GetName().Version.ToString());
					try
					{
						FileVersionInfo info = null;
						// Emitted assemblies have no file behind them; only code bases whose first
						// four characters are "file", compared case-insensitively, are read from
						// disk.
						if( !(assembly is System.Reflection.Emit.AssemblyBuilder) &&  string.Compare("file", assembly.CodeBase.Substring(0, 4), true) == 0 )
						{
							info = FileVersionInfo.GetVersionInfo(new Uri(assembly.CodeBase).LocalPath);
							if( info != null )
							{
								item.SubItems.Add(info.FileVersion);
							}
						}
						// When no file could be read, the file version falls back to the
						// AssemblyFileVersion attribute, then to AssemblyInformationalVersion, and
						// last to the assembly version itself.
						if ( info == null )
						{
							AssemblyFileVersionAttribute fileVersion = Attribute.GetCustomAttribute(
								assembly, typeof(AssemblyFileVersionAttribute), true) as AssemblyFileVersionAttribute;
							if( fileVersion != null )
							{
								item.SubItems.Add(fileVersion.Version.ToString());
							}
							else
							{
								AssemblyInformationalVersionAttribute infoVersion = Attribute.GetCustomAttribute(assembly, 
									                                                                 typeof(AssemblyInformationalVersionAttribute),
									                                                                 true) as AssemblyInformationalVersionAttribute;
								if( infoVersion != null )
								{
									item.SubItems.Add(infoVersion.InformationalVersion);
								}
								else
								{
									item.SubItems.Add(assembly.GetName().Version.ToString());
								}
							}
						}
					}
					catch {}
					// The location column shows the code base, or "Dynamic" for emitted
					// assemblies.
					if ( !(assembly is System.Reflection.Emit.AssemblyBuilder) )
					{
						item.SubItems.Add(assembly.CodeBase);
					}
					else
					{
						item.SubItems.Add("Dynamic");
					}
				}
				catch{}
			}
		}

		private void InitVersion(Assembly aboutAssembly)
		{
			Version version = aboutAssembly.GetName().Version;

			try
			{
				FileVersionInfo info = null;
				if( !(aboutAssembly is System.Reflection.Emit.AssemblyBuilder) &&  string.Compare("file", aboutAssembly.CodeBase.Substring(0, 4), true) == 0 )
				{
					info = FileVersionInfo.GetVersionInfo(new Uri(aboutAssembly.CodeBase).LocalPath);
					if( info != null )
					{
						try
						{
							Version infoVersion = new Version(info.FileVersion);
							if( infoVersion > version ) 
							{
								version = infoVersion;
							}
						}
						catch
						{
							_version.Text = info.FileVersion;
							return;
						}
					}
				}
				// Attributes are consulted only when no file information was read.
				if ( info == null )
				{
					AssemblyFileVersionAttribute fileVersion = Attribute.GetCustomAttribute(
						aboutAssembly, typeof(AssemblyFileVersionAttribute), true) as AssemblyFileVersionAttribute;
					if( fileVersion == null )
					{
						AssemblyInformationalVersionAttribute infoVersion = Attribute.GetCustomAttribute(aboutAssembly, 
							                                                                   typeof(AssemblyInformationalVersionAttribute),
							                                                                   true) as AssemblyInformationalVersionAttribute;
						try
						{
							Version tmpVersion = new Version(infoVersion.InformationalVersion);
							if( tmpVersion > version )
							{
								version = tmpVersion;
							}
						}
						catch
						{
							_version.Text = infoVersion.InformationalVersion;
							return;
						}
					}
					else
					{
						try
						{
							Version tmpVersion = new Version(fileVersion.Version);
							if( tmpVersion > version ) 
							{
								version = tmpVersion;
							}
 						}
						catch
						{
							_version.Text = fileVersion.Version;
							return;
						}
					}
				}
			}
			catch{}
			
			// Reached after a successful comparison or after any other failure, which falls back
			// to the assembly version.
			_version.Text = version.ToString();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Besides the designer components, this releases the license that the background
			// thread obtained.
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
				if( _license != null )
				{
					_license.Dispose();
					_license = null;
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Runs on _licenseThread. When no instance was supplied, one is created with the type's
		/// default constructor so it can be validated. A failure at any step leaves _license null,
		/// and the labels then read "N/A". SetLicenseData runs whether or not validation succeeded.
		/// </summary>
		private void CheckLicense()
		{
			try
			{
				object instance = _instance != null ? _instance : Activator.CreateInstance(_type);
				_license = LicenseManager.Validate(_type, instance) as ExtendedLicense;
				_instance = instance;
			}
			catch {}
			SetLicenseData();
		}

		private void SetLicenseData()
		{
			// Called from the worker thread, it re-enters itself on the UI thread through Invoke,
			// which blocks the worker until the labels are set.
			if ( InvokeRequired )
			{
				Invoke(new MethodInvoker(SetLicenseData));
				return;
			}
			
			_licenseChecked = true;
			try
			{
				if( _license == null )
				{
					_userLabel.Text = "N/A";
					_organizationLabel.Text = "N/A";
					_serialNumberLabel.Text = "N/A";
				}
				else
				{
					// The purchase picture is shown only for trial licenses.
					if( _license.IsTrial )
					{
						_buyNow.Visible = true;
					}
				
					// Null or empty license fields are shown as "N/A".
					_userLabel.Text = _license.User == null || _license.User.Length == 0 ? "N/A" : _license.User; 
					_organizationLabel.Text = _license.Organization == null || _license.Organization.Length == 0 ? "N/A" : _license.Organization;
					_serialNumberLabel.Text = _license.SerialNumber == null || _license.SerialNumber.Length == 0 ? "N/A" : _license.SerialNumber;
				}
			}
			catch
			{
				_userLabel.Text = "N/A";
				_organizationLabel.Text = "N/A";
				_serialNumberLabel.Text = "N/A";
			}
		}

		private void _elroraDotCom_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("http://www.vendor.example");
		}

		private void _supportAtElrora_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("mailto:support@vendor.example");
		}

		/// <summary>
		/// Opens a page chosen by the combo box's text; for Samples and Documentation, the product
		/// assembly's name is passed as a query value.
		/// </summary>
		private void _more_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch( _more.Text )
			{
				case "Products":
					Process.Start("http://www.vendor.example/products/");
					break;
				case "Samples":
					Process.Start("http://www.vendor.example/About.aspx?topic=Samples&assembly=" + _type.Assembly.GetName().Name);
					break;
				case "Documentation":
					Process.Start("http://www.vendor.example/About.aspx?topic=Documentation&assembly=" + _type.Assembly.GetName().Name);
					break;
				case "Support":
					Process.Start("http://www.vendor.example/support/");
					break;
			}
		}

		/// <summary>
		/// The button is made visible only when a trial license was found, and that license decides
		/// whether to use the built-in purchase dialog or to open the purchase address in the
		/// shell.
		/// </summary>
		private void _buyNow_Click(object sender, System.EventArgs e)
		{
			TrialLimit limit = _license.GetTrialLimit();
			if( limit.UsePurchaseGui )
			{
				using( BuyNowForm buy = new BuyNowForm(limit.PurchaseUrl, _license) )
				{
					buy.ShowDialog(this);
				}
			}
			else
			{
				Process.Start(limit.PurchaseUrl);
			}
		}

		private void _fadeTimer_Tick(object sender, System.EventArgs e)
		{
			// Each tick adds 0.05, so a fade from zero opacity takes 20 ticks; at full opacity the
			// timer is stopped and disposed.
			Opacity += 0.05;
			if( Opacity >= 1.0 )
			{
				_fadeTimer.Enabled = false;
				_fadeTimer.Dispose();
				Cursor = System.Windows.Forms.Cursors.Default;
			}
			// Applies the license data if a license exists but the labels have not been filled
			// yet.
			if( _license != null && !_licenseChecked )
			{
				SetLicenseData();
			}
		}

		private void AboutForm_Load(object sender, System.EventArgs e)
		{
			_fadeTimer.Enabled = true;
		}

		private void _productImage_Click(object sender, System.EventArgs e)
		{
		}

		private void _checkUpdates_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The updates dialog is modal and is disposed when it closes; the menu item below does
			// the same.
			using( UpdatesForm form = new UpdatesForm(_type.Assembly) )
			{
				form.ShowDialog(this);
			}
		}

		private void _closeMenu_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void _checkForUpdatesMenu_Click(object sender, System.EventArgs e)
		{
			using( UpdatesForm form = new UpdatesForm(_type.Assembly) )
			{
				form.ShowDialog(this);
			}
		}

		private void _supportMenu_Click(object sender, System.EventArgs e)
		{
			Process.Start("http://www.vendor.example/support/");
		}

		private void _documentationMenu_Click(object sender, System.EventArgs e)
		{
			Process.Start("http://www.vendor.example/About.aspx?topic=Documentation&assembly=" + _type.Assembly.GetName().Name);
		}

		private void _samplesMenu_Click(object sender, System.EventArgs e)
		{
			Process.Start("http://www.vendor.example/About.aspx?topic=Samples&assembly=" + _type.Assembly.GetName().Name);
		}

		private void _productsMenu_Click(object sender, System.EventArgs e)
		{
			Process.Start("http://www.vendor.example/products/");
		}
	}
}
