/*
 * Lets a user enter an email address and a new password twice, then opens the platform mail
 * composer with a fixed HTML message addressed to that email. The XAML part supplies the named
 * elements SLUebNewPW, UebForgotPWCode and TxTForgotPWCode, and the input controls are built in
 * code. OnSizeAllocated works out the effective screen size and orientation and rebuilds the
 * controls only when that size changes. UpdateLayout then picks the landscape or portrait builder.
 * Each rebuild clears SLUebNewPW and creates new controls, so the public control fields point at
 * the latest set and any text typed before is gone.
 */
using Microsoft.Maui.ApplicationModel.Communication;
using VorbestellAPP.Resources;

namespace VorbestellAPP.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ForgotPW : ContentPage
{
    /// <summary>
    /// The ebody_ fragments are joined in SendPWToEmail_Clicked in this order: head, tablestyle,
    /// text, row1, row2, row3, rest. Together they form one HTML document whose table closes in
    /// ebody_rest, so a new row must go between row3 and rest.
    /// </summary>
    private readonly string ebody_head = "<!DOCTYPE HTML>" + "<html>" + "<head>" + "<title>Passwort ändern</title>" + "<style>table, td { border: 1px solid; border-collapse: collapse;}</style>" + "</head>" + "<body>";
    private readonly string ebody_tablestyle = "<table style = \"border: 2px solid;" + "; background-color: #FFFFFF; " + "border-color: #FF0000; " + "width:600px; " + "height:150px; " + "\" >";
    private readonly string ebody_text = "<p>" + "Hallo &bdquo; Mustermann&ldquo;" + "<div>" + "Du hast uns eine Anforderung zur Passwort &Auml;nderung gesendet." + "</div>" + "<div>" + "Unter dieser Mailadresse sind uns folgende Zug&auml;nge bekannt:" + "</div>" + "</p>" + "";
    private readonly string ebody_row1 = "<tr style=\"width:33%; height: 33%\">" + "<td>Standort Nr</td>" + "<td>Schule</td>" + "<td>Name</td>" + "<td>Passwort &auml;ndern</td>" + "</tr>";
    private readonly string ebody_row2 = "<tr style = \"width:33%;" + "height: 33%" + "\">" + "<td>3BVXLH7U</td>" + "<td>Musterschule</td>" + "<td>Max Mustermann</td>" + "<td><a href=\"https://www.apple.com/de/\">Passwort &auml;ndern</a></td>" + "</tr>";
    private readonly string ebody_row3 = "<tr style = \"width:34%;" + "height: 33%" + "\">" + "<td>4D3HGM8I</td>" + "<td>Bildungszentrum Musterstadt</td>" + "<td>Erika Mustermann</td>" + "<td><a href=\"https://www.android-hilfe.de/\"> Passwort &auml;ndern</a></td>" + "</tr>";
    private readonly string ebody_rest = "</table>" + "</body>" +
                            "</html>";

    /// <summary>
    /// These public controls stay null until the first layout build and are replaced by new
    /// instances on every later rebuild.
    /// </summary>
    public Label UebNewPW = null;
	public Entry YourEmail = null; 
	public Entry NewPW1 = null;
	public Entry NewPW2 = null; 
	public Button SendPWToEmail = null; 
	/// <summary>
	/// Holds an App.DeviceOrientations value cast to int. The width and height fields hold the last
	/// effective size, which OnSizeAllocated compares against to skip needless rebuilds.
	/// </summary>
	private int orientation;
    private double width;
	private double height;
	private readonly string subject;

    public ForgotPW()
	{
		InitializeComponent();
		// At this point the width and height fields still hold 0, so width > height is false and
		// orientation always starts as Portrait until OnSizeAllocated runs.
		orientation = (width > height) ? (int)App.DeviceOrientations.Landscape : (int)App.DeviceOrientations.Portrait;
		var isPad = DeviceHelper.DeviceIsTablet();
		// The page text and the email subject come from the resource strings, and the subject is
		// fixed for the life of the page.
		UebForgotPWCode.Text = VorbestellAPPRes.passw_ueb;
		TxTForgotPWCode.Text = "";
		subject = VorbestellAPPRes.passw_bestaetigen;
    }

	protected override void OnSizeAllocated(double width, double height)
	{
		try 
		{
            base.OnSizeAllocated(width, height);
            // The parameters shadow the fields here. Orientation comes from the allocated size,
            // and the this.width and this.height fields are the stored values.
            orientation = (width > height) ? (int)App.DeviceOrientations.Landscape : (int)App.DeviceOrientations.Portrait;
			// On iOS the effective size is the allocated size times App.ScreenScale. For example,
			// 400 x 800 at scale 2 gives 800 x 1600. Elsewhere the stored App screen dimensions
			// are used, swapped by orientation, so landscape takes App.ScreenHeight as the width.
			var tmpwidth = (DeviceHelper.BSIsIOS()) ? (App.ScreenScale * width) : ((orientation == (int)App.DeviceOrientations.Landscape) ? App.ScreenHeight : App.ScreenWidth);
			var tmpheight = (DeviceHelper.BSIsIOS()) ? (App.ScreenScale * height) : ((orientation == (int)App.DeviceOrientations.Landscape) ? App.ScreenWidth : App.ScreenHeight);
			// The layout is rebuilt only when the size changes. Rebuilding on every allocation
			// would throw away what the user has typed each time.
			if (tmpwidth != this.width || tmpheight != this.height)
			{
				this.width = tmpwidth;
                this.height = tmpheight;
                UpdateLayout();
			}
        }
		catch (Exception exception)
        {
            // Any exception during measuring or rebuilding is reported through ErrorLogger and the
            // page keeps its previous controls.
            ErrorLogger.ShowErrorLog(true, exception.Message, "OnSizeAllocated", "ForgotPW"); 
        }
    }

	private void UpdateLayout()
	{
        if (this.orientation == (int)App.DeviceOrientations.Landscape)
        {
            this.SetupLandscapeLayout();
        }
        else
        {
            this.SetupPortraitLayout();
        }
	}

	private void SetupLandscapeLayout()
	{
		// Hoehe is used as the HeightRequest of the entries and the send button: 120 on tablets,
		// 50 otherwise.
		var Hoehe = (DeviceHelper.DeviceIsTablet()) ? 120 : 50;
		// The container is cleared first so a rebuild replaces the earlier controls instead of
		// adding a second set below them.
		SLUebNewPW.Children.Clear();
        string IconFontFamily = App.IconFontFamily;
		UebNewPW = new Label {Text = VorbestellAPPRes.passw_uebnewpw, FontAttributes = FontAttributes.Bold, FontSize = (DeviceHelper.DeviceIsTablet()) ? 24 : 12, TextColor = App.Black, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Start};
		SLUebNewPW.Children.Add(UebNewPW);

        YourEmail = new Entry
        {
            Placeholder = VorbestellAPPRes.passw_mailadresse,
            Text = "",
            PlaceholderColor = Colors.LightGray,
            MaxLength = 500,
            Keyboard = Keyboard.Default,
            IsPassword = false,
            ReturnType = ReturnType.Next,
            HeightRequest = Hoehe,
            TextColor = App.Black,
            FontAttributes = FontAttributes.Italic,
            FontSize = (DeviceHelper.DeviceIsTablet()) ? 28 : 12,
        };
        // Both Completed and Unfocused run OnEntryCompleted, so the text color is reset either
        // when the user confirms or when focus leaves the entry.
        YourEmail.Completed += OnEntryCompleted;
		YourEmail.Unfocused += OnEntryCompleted;
		SLUebNewPW.Children.Add(YourEmail);

        // In landscape both password entries and their two toggle buttons share this one
        // horizontal row.
        var SLNewPW1 = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 10,
        };

		NewPW1 = new Entry
		{
			Placeholder = VorbestellAPPRes.passw_newpw,
			PlaceholderColor = Colors.LightGray,
			MaxLength = 100,
			Keyboard = Keyboard.Default,
			IsPassword = true,
			ReturnType = ReturnType.Next,
			HeightRequest = Hoehe,
			FontAttributes = FontAttributes.Italic,
			FontSize = (DeviceHelper.DeviceIsTablet()) ? 28 : 12,
			HorizontalOptions = LayoutOptions.Fill,
		};

		NewPW1.Completed += OnEntryCompleted;
		NewPW1.Unfocused += OnEntryCompleted;
		SLNewPW1.Children.Add(NewPW1);

		// \uE92F     = "Icon" für sichtbar
		var PW1_Sichtbar_Button = new Button
		{
			Text = "\ue92f",
			FontFamily = IconFontFamily,
			FontSize = (DeviceHelper.DeviceIsTablet()) ? 68 : 34,
			BackgroundColor = Colors.White,
			TextColor = App.Black,
            BorderWidth  = 0,
            BorderColor = Colors.White,
			Padding = new Thickness(0),
			IsVisible = true
        };
		// Tapping the toggle flips NewPW1 between masked and plain text.
		PW1_Sichtbar_Button.Clicked += PW1_Sichtbar_Clicked;
		SLNewPW1.Children.Add(PW1_Sichtbar_Button);

        NewPW2 = new Entry
        {
            Placeholder = VorbestellAPPRes.passw_wiederholen,
            PlaceholderColor = Colors.LightGray,
            MaxLength = 100,
            Keyboard = Keyboard.Default,
            IsPassword = true,
            ReturnType = ReturnType.Next,
            HeightRequest = Hoehe,
			FontAttributes = FontAttributes.Italic,
			FontSize = (DeviceHelper.DeviceIsTablet()) ? 28 : 12,
            HorizontalOptions = LayoutOptions.Fill,
        };

        NewPW2.Completed += OnEntryCompleted;
        NewPW2.Unfocused += OnEntryCompleted;
        SLNewPW1.Children.Add(NewPW2);

        var PW2_Sichtbar_Button = new Button
        {
            Text = "\ue92f",
            FontFamily = IconFontFamily,
            FontSize = (DeviceHelper.DeviceIsTablet()) ? 68 : 34,
            BackgroundColor = Colors.White,
            TextColor = App.Black,
            BorderWidth = 0,
            BorderColor = Colors.White,
            Padding = new Thickness(0),
            IsVisible = true
        };
        PW2_Sichtbar_Button.Clicked += PW2_Sichtbar_Clicked;
        SLNewPW1.Children.Add(PW2_Sichtbar_Button);

		SLUebNewPW.Children.Add(SLNewPW1);

		// The send button sits below the password row and starts SendPWToEmail_Clicked.
		SendPWToEmail = new Button
		{
			Text = VorbestellAPPRes.passw_send_email,
			FontFamily = "Arial",
			FontSize = (DeviceHelper.DeviceIsTablet()) ? 17 : 14,
			BackgroundColor = App.RennoLioGruen,
			TextColor = Colors.White,
			BorderWidth = 0.5,
			BorderColor = App.DefaultBorderColor,
			VerticalOptions = LayoutOptions.Center,
			HeightRequest = Hoehe,
		};
		SendPWToEmail.Clicked += SendPWToEmail_Clicked;
		SLUebNewPW.Children.Add(SendPWToEmail);
	}

	/// <summary>
	/// Builds the same controls as SetupLandscapeLayout with the same settings. The difference is
	/// that each password entry gets its own horizontal row with its toggle button, giving two rows
	/// instead of one.
	/// </summary>
	private void SetupPortraitLayout()
	{
		var Hoehe = (DeviceHelper.DeviceIsTablet()) ? 120 : 50;
		SLUebNewPW.Children.Clear();
        string IconFontFamily = App.IconFontFamily;
        UebNewPW = new Label { Text = VorbestellAPPRes.passw_uebnewpw, FontAttributes = FontAttributes.Bold, FontSize = (DeviceHelper.DeviceIsTablet()) ? 24 : 12, TextColor = App.Black, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Start };
        SLUebNewPW.Children.Add(UebNewPW);

        YourEmail = new Entry
        {
            Placeholder = VorbestellAPPRes.passw_mailadresse,
            Text = "",
            PlaceholderColor = Colors.LightGray,
            MaxLength = 500,
            Keyboard = Keyboard.Default,
            IsPassword = false,
            ReturnType = ReturnType.Next,
            HeightRequest = Hoehe,
			TextColor = App.Black,
            FontAttributes = FontAttributes.Italic,
			FontSize = (DeviceHelper.DeviceIsTablet()) ? 28 : 12,
        };

        YourEmail.Completed += OnEntryCompleted;
        YourEmail.Unfocused += OnEntryCompleted;
        SLUebNewPW.Children.Add(YourEmail);

        var SLNewPW1 = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 10,
        };

        NewPW1 = new Entry
        {
            Placeholder = VorbestellAPPRes.passw_newpw,
            PlaceholderColor = Colors.LightGray,
            MaxLength = 100,
            Keyboard = Keyboard.Default,
            IsPassword = true,
            ReturnType = ReturnType.Next,
            HeightRequest = Hoehe,
			FontAttributes = FontAttributes.Italic,
			FontSize = (DeviceHelper.DeviceIsTablet()) ? 28 : 12,
			HorizontalOptions = LayoutOptions.Fill,
        };

        NewPW1.Completed += OnEntryCompleted;
        NewPW1.Unfocused += OnEntryCompleted;
        SLNewPW1.Children.Add(NewPW1);

        var PW1_Sichtbar_Button = new Button
        {
            Text = "\ue92f",
            FontFamily = IconFontFamily,
            FontSize = (DeviceHelper.DeviceIsTablet()) ? 68 : 34,
            BackgroundColor = Colors.White,
            TextColor = App.Black,
            BorderWidth = 0,
            BorderColor = Colors.White,
            Padding = new Thickness(0),
            IsVisible = true
        };
        PW1_Sichtbar_Button.Clicked += PW1_Sichtbar_Clicked;
        SLNewPW1.Children.Add(PW1_Sichtbar_Button);

        // The first password row is added before NewPW2 is created, so the order on screen is
        // email, first password, second password, button.
        SLUebNewPW.Children.Add(SLNewPW1);

        NewPW2 = new Entry
        {
            Placeholder = VorbestellAPPRes.passw_wiederholen,
            PlaceholderColor = Colors.LightGray,
            MaxLength = 100,
            Keyboard = Keyboard.Default,
            IsPassword = true,
            ReturnType = ReturnType.Next,
            HeightRequest = Hoehe,
			FontAttributes = FontAttributes.Italic,
			FontSize = (DeviceHelper.DeviceIsTablet()) ? 28 : 12,
            HorizontalOptions = LayoutOptions.Fill,
        };

        var SLNewPW2 = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 10,
        };

        NewPW2.Completed += OnEntryCompleted;
        NewPW2.Unfocused += OnEntryCompleted;
        SLNewPW2.Children.Add(NewPW2);

        var PW2_Sichtbar_Button = new Button
        {
            Text = "\ue92f",
            FontFamily = IconFontFamily,
            FontSize = (DeviceHelper.DeviceIsTablet()) ? 68 : 34,
            BackgroundColor = Colors.White,
            TextColor = App.Black,
            BorderWidth = 0,
            BorderColor = Colors.White,
            Padding = new Thickness(0),
            IsVisible = true
        };
        PW2_Sichtbar_Button.Clicked += PW2_Sichtbar_Clicked;
        SLNewPW2.Children.Add(PW2_Sichtbar_Button);

		SLUebNewPW.Children.Add(SLNewPW2);

        SendPWToEmail = new Button
        {
            Text = VorbestellAPPRes.passw_send_email,
            FontFamily = "Arial",
            FontSize = (DeviceHelper.DeviceIsTablet()) ? 17 : 14,
            BackgroundColor = App.RennoLioGruen,
            TextColor = Colors.White,
            BorderWidth = 0.5,
            BorderColor = App.DefaultBorderColor,
            VerticalOptions = LayoutOptions.Center,
            HeightRequest = Hoehe,
        };
        SendPWToEmail.Clicked += SendPWToEmail_Clicked;
        SLUebNewPW.Children.Add(SendPWToEmail);
    }

    /// <summary>
    /// These toggles act on whatever entries the fields hold at click time, which after a rebuild
    /// are the newly created ones.
    /// </summary>
    void PW1_Sichtbar_Clicked(object sender, EventArgs e)
    {
		NewPW1.IsPassword = !NewPW1.IsPassword;
    }
    void PW2_Sichtbar_Clicked(object sender, EventArgs e)
    {
        NewPW2.IsPassword = !NewPW2.IsPassword;
    }

    async void SendPWToEmail_Clicked(object sender, EventArgs e)
	{
		try
		{
			// The check uses an ordinal, case-sensitive string comparison. If the two entries
			// differ, an alert is shown and no mail is composed.
			if (!NewPW1.Text.Equals(NewPW2.Text))
			{
                await Application.Current.MainPage.DisplayAlert("Info", VorbestellAPPRes.error_unterschiedPw1Pw2, "OK");
				return;
			}
			// The body is built only from the fixed fragment fields, so neither entered password
			// nor the email address appears in it.
			var ebody = ebody_head + ebody_tablestyle + ebody_text + ebody_row1 + ebody_row2 + ebody_row3 + ebody_rest;
			// The single recipient is whatever is in the email entry, with no format check before
			// composing.
			List<string> recepient = new List<string>
			{
				YourEmail.Text,
			};

			EmailMessage message = new EmailMessage
			{
				Subject = subject,
				Body = ebody,
				To = recepient,
				BodyFormat = EmailBodyFormat.Html
			};

			// Email.ComposeAsync opens the device mail app with the message prefilled, and the
			// user still has to send it there. It throws FeatureNotSupportedException when the
			// device offers no email support.
			await Email.ComposeAsync(message);
        }
		catch (FeatureNotSupportedException fnsEx)
		{
            // Both catch branches report through ErrorLogger in the same way, so an unsupported
            // mail feature and any other failure look alike to the user.
            ErrorLogger.ShowErrorLog(true, fnsEx.Message, "SendPWToEmail_Clicked", "ForgotPW");
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "SendPWToEmail_Clicked", "ForgotPW");
        }
    }

    /// <summary>
    /// Passed as the activated callback of the toolbar item in GotoLoginPage. Its body is empty, so
    /// activating that item runs no code here.
    /// </summary>
    public void ToolbarAction()
	{
	}

	/// <summary>
	/// Replaces the flyout detail with a new navigation page that holds a LoginPage and carries a
	/// close toolbar item.
	/// </summary>
	public void GotoLoginPage()
	{
		var NavPage = PageUtils.CreateNP(new LoginPage());
		// The icon is named without an extension on iOS and with .png on other platforms.
		var toolbarItem = new ToolbarItem(name: "LoginPage", icon: DeviceHelper.BSIsIOS() ? "close_bl" : "close_bl.png", activated: ToolbarAction, order: ToolbarItemOrder.Primary, priority: 0);
		NavPage.ToolbarItems.Add(toolbarItem);
		(Application.Current.MainPage as FlyoutPage).Detail = NavPage;
    }

    /// <summary>
    /// Shared handler for the Completed and Unfocused events of all three entries. It sets the
    /// entry text back to App.Black, which matters for the password entries because they are
    /// created without a TextColor.
    /// </summary>
    public void OnEntryCompleted(object sender, EventArgs e)
    {
		try
		{
			((Entry)sender).TextColor = App.Black;
        }
		catch (Exception)
		{
		}
    }
}
