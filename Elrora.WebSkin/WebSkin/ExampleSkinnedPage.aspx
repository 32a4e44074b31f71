<%@ Page Language="C#" %>
<%@ Register TagPrefix="webskin" Namespace="Elrora.WebSkin.WebControls" Assembly="Elrora.WebSkin" %>
<script runat="server">
	void NameServerValidate(object source, ServerValidateEventArgs args)
	{
		args.IsValid = args.Value.Trim().Length > 0;
	}

	void SubmitClick(object sender, EventArgs e)
	{
		if (IsValid)
		{
			Result.Text = "The form is valid.";
		}
	}
</script>
<html>
<head>
	<title>Example Skinned Page</title>
</head>
<body>
	<form id="ExampleForm" runat="server">
		<webskin:Target ID="Top" runat="server" />
		<webskin:Target ID="Main" runat="server" />

		<webskin:Content ID="Second" runat="server" Target="Top" Priority="-10"><p>Second on Top (priority -10).</p></webskin:Content>
		<webskin:Content ID="First" runat="server" Target="Top" Priority="10"><p>First on Top (priority 10).</p></webskin:Content>
		<webskin:Generic ID="Greeting" runat="server" Target="Main" ControlSource="ExampleSkinnedPage.xml" />

		<webskin:Form ID="Order" runat="server">
			<p>
				<asp:Label ID="NameLabel" runat="server" AssociatedControlID="Name" Text="Name" />
				<asp:TextBox ID="Name" runat="server" />
				<webskin:CustomValidator ID="NameValidator" runat="server" ControlToValidate="Name" ControlToValidateLabel="NameLabel"
					OnServerValidate="NameServerValidate" ErrorMessage="Please enter your name." />
			</p>
			<p>
				<asp:Label ID="CardLabel" runat="server" AssociatedControlID="Card" Text="Card number" />
				<asp:TextBox ID="Card" runat="server" />
				<webskin:CreditCardValidator ID="CardValidator" runat="server" ControlToValidate="Card" ControlToValidateLabel="CardLabel"
					ErrorMessage="Please enter a valid card number." />
			</p>
			<p>
				<asp:Label ID="EmailLabel" runat="server" AssociatedControlID="Email" Text="E-mail" />
				<asp:TextBox ID="Email" runat="server" />
				<asp:Label ID="ConfirmLabel" runat="server" AssociatedControlID="Confirm" Text="Confirm e-mail" />
				<asp:TextBox ID="Confirm" runat="server" />
				<webskin:CompareValidator ID="ConfirmValidator" runat="server" ControlToValidate="Confirm" ControlToValidateLabel="ConfirmLabel"
					ControlToCompare="Email" ControlToCompareLabel="EmailLabel" ErrorMessage="The e-mail addresses differ." />
			</p>
			<asp:Button ID="Submit" runat="server" Text="Submit" OnClick="SubmitClick" />
			<asp:Label ID="Result" runat="server" EnableViewState="false" />
		</webskin:Form>
	</form>
</body>
</html>
