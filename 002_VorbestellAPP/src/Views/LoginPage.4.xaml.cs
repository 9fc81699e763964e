using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using VorbestellAPP.ViewModels;

namespace VorbestellAPP.Views;

[QueryProperty("xBenutzername", "xBenutzername")]
[QueryProperty("Projektnr", "Projektnr")]
[QueryProperty("Staysigned", "Staysigned")]
public partial class LoginPage : ContentPage
{
	/// <summary>
	/// Builds the login layout in code. Every value and action comes by binding from a
	/// LoginViewModel set as the binding context, so property names must match it.
	/// </summary>
	private View BuildContent()
	{
		var background = new Image { Aspect = Aspect.AspectFill };
		background.SetBinding(Image.SourceProperty, nameof(LoginViewModel.BackgroundImage));
		var goToMainTap = new TapGestureRecognizer();
		goToMainTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(LoginViewModel.GoToMainCommand));
		// The "." path passes the binding context itself, the view model, as the command
		// parameter.
		goToMainTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
		background.GestureRecognizers.Add(goToMainTap);

		var backImage = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };
		backImage.SetBinding(VisualElement.ScaleProperty, nameof(LoginViewModel.ImgScale));
		var goBackTap = new TapGestureRecognizer();
		goBackTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(LoginViewModel.GoBackCommand));
		goBackTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
		backImage.GestureRecognizers.Add(goBackTap);

		var heading = new Label { HorizontalOptions = LayoutOptions.Center };
		heading.SetBinding(VisualElement.WidthRequestProperty, nameof(LoginViewModel.UebWidthRequest));
		heading.SetBinding(VisualElement.HeightRequestProperty, nameof(LoginViewModel.UebHightRequest));
		heading.SetBinding(Label.FontSizeProperty, nameof(LoginViewModel.UeberschriftFS));

		var content = new VerticalStackLayout();
		content.SetBinding(View.MarginProperty, nameof(LoginViewModel.MarginSLContent));

		var switchOffFrame = new Frame();
		switchOffFrame.SetBinding(VisualElement.IsVisibleProperty, nameof(LoginViewModel.Schalter_Off));
		var switchOffImage = new Image();
		switchOffImage.SetBinding(VisualElement.IsVisibleProperty, nameof(LoginViewModel.Schalter_Off));
		var switchOffLabel = new Label();
		switchOffLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(LoginViewModel.Schalter_Off));
		switchOffFrame.Content = new VerticalStackLayout { Children = { switchOffImage, switchOffLabel } };

		var switchOnFrame = new Frame();
		switchOnFrame.SetBinding(VisualElement.IsVisibleProperty, nameof(LoginViewModel.Schalter_On));
		var switchOnImage = new Image();
		switchOnImage.SetBinding(VisualElement.IsVisibleProperty, nameof(LoginViewModel.Schalter_On));
		var switchOnLabel = new Label();
		switchOnLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(LoginViewModel.Schalter_On));
		switchOnFrame.Content = new VerticalStackLayout { Children = { switchOnImage, switchOnLabel } };

		var projectNumberButton = new Button();
		projectNumberButton.SetBinding(VisualElement.IsVisibleProperty, nameof(LoginViewModel.SKNR_Button_OnOff));

		var entryFrame = new Frame();
		entryFrame.SetBinding(View.MarginProperty, nameof(LoginViewModel.MarginEntryFrame));

		var projectRow = new FlexLayout { Direction = FlexDirection.Row };
		// Both this row and its label are bound to the same flag, so the label is only shown when
		// the row is shown.
		projectRow.SetBinding(VisualElement.IsVisibleProperty, nameof(LoginViewModel.SKNR_Button_OnOff));
		var projectLabel = new Label();
		projectLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(LoginViewModel.SKNR_Button_OnOff));
		// This row holds the project number entry and the info button. Because it follows
		// Schalter_On, both disappear together with the on-frame.
		var switchOnRow = new FlexLayout { Direction = FlexDirection.Row };
		switchOnRow.SetBinding(VisualElement.IsVisibleProperty, nameof(LoginViewModel.Schalter_On));

		var projectEntry = new Entry();
		// The Basis bindings set how much of the row each child takes. Changing the entry's basis
		// without the info button's can make the row overflow or leave a gap.
		projectEntry.SetBinding(FlexLayout.BasisProperty, nameof(LoginViewModel.ProEntryBasis));
		projectEntry.SetBinding(Entry.TextProperty, nameof(LoginViewModel.Projektnummer));

		var infoButton = new ImageButton();
		infoButton.SetBinding(ImageButton.SourceProperty, nameof(LoginViewModel.ShowinfoImg));
		infoButton.SetBinding(FlexLayout.BasisProperty, nameof(LoginViewModel.ShowInfoBasis));
		infoButton.SetBinding(ImageButton.CommandProperty, nameof(LoginViewModel.ErklaerungLoginPageCommand));

		switchOnRow.Children.Add(projectEntry);
		switchOnRow.Children.Add(infoButton);
		projectRow.Children.Add(projectLabel);

		var userEntry = new Entry();
		userEntry.SetBinding(FlexLayout.BasisProperty, nameof(LoginViewModel.BenutzerBasis));
		userEntry.SetBinding(Entry.TextProperty, nameof(LoginViewModel.Benutzername));

		var passwordEntry = new Entry();
		// Ispassword switches masking on the same entry, so the typed text stays bound to Passwort
		// when shown or hidden.
		passwordEntry.SetBinding(Entry.IsPasswordProperty, nameof(LoginViewModel.Ispassword));
		passwordEntry.SetBinding(Entry.TextProperty, nameof(LoginViewModel.Passwort));

		var showPasswordButton = new ImageButton();
		showPasswordButton.SetBinding(ImageButton.SourceProperty, nameof(LoginViewModel.ShowpwImg));

		var switchImage = new Image();
		switchImage.SetBinding(Image.SourceProperty, nameof(LoginViewModel.SwitchIMG));

		// Row order here is the on-screen order. The project rows come first, so hiding them
		// through the switch or button flags leaves the user and password fields at the top.
		entryFrame.Content = new VerticalStackLayout
		{
			Children =
			{
				projectRow,
				switchOnRow,
				userEntry,
				new FlexLayout { Direction = FlexDirection.Row, Children = { passwordEntry, showPasswordButton } },
				switchImage
			}
		};

		var loginButton = new Button();
		loginButton.SetBinding(Button.TextProperty, nameof(LoginViewModel.TextAnmeldenbutton));
		loginButton.SetBinding(Button.CommandProperty, nameof(LoginViewModel.AnmeldenButtonCommand));
		loginButton.SetBinding(View.MarginProperty, nameof(LoginViewModel.MarginAnmelden_Button));
		// The login command is only reachable while EnableAnmeldebutton is true. Setting it false
		// blocks repeated sends from taps.
		loginButton.SetBinding(VisualElement.IsEnabledProperty, nameof(LoginViewModel.EnableAnmeldebutton));

		content.Children.Add(heading);
		content.Children.Add(switchOffFrame);
		content.Children.Add(switchOnFrame);
		content.Children.Add(projectNumberButton);
		content.Children.Add(entryFrame);
		content.Children.Add(loginButton);

		// Later children draw above earlier ones in a single Grid cell, so the back image must
		// come last to stay tappable over the scroll view, and the background must come first to
		// sit behind everything.
		return new Grid
		{
			Children =
			{
				background,
				new ScrollView { Content = content },
				backImage
			}
		};
	}
}
