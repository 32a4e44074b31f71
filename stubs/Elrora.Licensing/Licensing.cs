/*
 * Stand-in for the maker's Elrora.Licensing assembly, which can't be had. It holds only the members
 * that Elrora calls, and it issues no licence: nothing here creates an ExtendedLicense, so
 * LicenseManager.Validate finds none and the About box shows N/A.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Elrora.Licensing
{
	/// <summary>A licence with the owner's details and, for a trial, its limit.</summary>
	public abstract class ExtendedLicense : License
	{
		public abstract bool IsTrial { get; }
		public abstract string User { get; }
		public abstract string Organization { get; }
		public abstract string SerialNumber { get; }
		public abstract TrialLimit GetTrialLimit();
	}

	/// <summary>How a trial licence offers its purchase.</summary>
	public class TrialLimit
	{
		private readonly bool _usePurchaseGui;
		private readonly string _purchaseUrl;

		public TrialLimit(bool usePurchaseGui, string purchaseUrl)
		{
			_usePurchaseGui = usePurchaseGui;
			_purchaseUrl = purchaseUrl;
		}

		public bool UsePurchaseGui { get { return _usePurchaseGui; } }
		public string PurchaseUrl { get { return _purchaseUrl; } }
	}

	/// <summary>The purchase dialog: it only names where the licence is bought.</summary>
	public class BuyNowForm : Form
	{
		public BuyNowForm(string url, ExtendedLicense license)
		{
			Text = "Buy Now";
			Controls.Add(new Label { Dock = DockStyle.Fill, Text = url });
		}
	}
}
