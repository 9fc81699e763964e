using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using VorbestellAPP.Helpers;
using VorbestellAPP.Pages.PopUp;
using VorbestellAPP.Services;
using VorbestellAPP.ViewModels;

namespace VorbestellAPP.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CreateCalendarPage : ContentPage
{
	public CreateCalendarPage()
	{
		InitializeComponent();

		setPosition();

        DependencyService.Register<CreateCalendarViewModel>();
		this.BindingContext = DependencyService.Get<CreateCalendarViewModel>();

#if ANDROID
        var StatusBarColor = (Microsoft.Maui.Graphics.Color)Application.Current.Resources["HeaderBackground_2"];
        StatusBarHelper.SetStatusBarColor(StatusBarColor);
        StatusBarHelper.SetStatusBarTextColor(StatusBarTextColor.White);
#endif

    }

    private void setPosition()
    {
        if (this.BindingContext == null)
        {
            this.BindingContext = new CreateCalendarViewModel();
        }
    }
}
