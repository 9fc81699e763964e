/*
 * Code-behind for a page that merges a light or dark theme dictionary, binds a
 * RechtlichesViewModel, initializes it on appearing and clears the AppShell open flag on
 * disappearing. Size changes compute a device size that can raise the view model's image scale.
 */
using Microsoft.Maui.Controls.Xaml;

namespace VorbestellAPP.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class Rechtliches : ContentPage
{
	public ViewModels.RechtlichesViewModel viewmodel = new ViewModels.RechtlichesViewModel();
	double width = 0, height = 0;
	int orientation;
	private void ChangeTheme()
	{
		// Dropping the last merged dictionary first keeps only one theme dictionary stacked when
		// this runs again.
		if (this.Resources.MergedDictionaries.Count > 0)
			this.Resources.MergedDictionaries.Remove(this.Resources.MergedDictionaries.Last());

		switch (App.currentTheme)
		{
			case AppTheme.Light:
				this.Resources.MergedDictionaries.Add(new Themes.LightTheme());
				break;
			case AppTheme.Dark:
				this.Resources.MergedDictionaries.Add(new Themes.DarkTheme());
				break;
			default:
				this.Resources.MergedDictionaries.Add(new Themes.LightTheme());
				break;
		}
	}
	public Rechtliches()
	{
		InitializeComponent();
		ChangeTheme();
		BindingContext = viewmodel;
		// Read after ChangeTheme so the lookup can find the theme dictionary just merged.
		BackgroundColor = Helpers.DictionaryHelper.GetColor(this, "PageBackgroundColor");
	}

	protected override async void OnAppearing()
	{
		await viewmodel.Initialize();
		base.OnAppearing();
	}

	protected override void OnDisappearing()
	{
		AppShell.Rechtliches_IsOpen = false;
		base.OnDisappearing();
	}

	protected override void OnSizeAllocated(double width, double height)
	{
		base.OnSizeAllocated(width, height);

		orientation = width > height ? (int)App.DeviceOrientations.Landscape : (int)App.DeviceOrientations.Portrait;

		// iOS scales the allocated size by App.ScreenScale; other platforms use the stored screen
		// dimensions, swapped when landscape.
		var w = DeviceHelper.BSIsIOS() ? App.ScreenScale * width : orientation == (int)App.DeviceOrientations.Landscape ? App.ScreenHeight : App.ScreenWidth;
		var h = DeviceHelper.BSIsIOS() ? App.ScreenScale * height : orientation == (int)App.DeviceOrientations.Landscape ? App.ScreenWidth : App.ScreenHeight;


		if (w != this.width || h != this.height)
		{
			this.width = w;
			this.height = h;


			// Heights of 900 or more set ImgScale to "9"; smaller heights leave it unchanged.
			if (this.height >= 900)
			{
				viewmodel.ImgScale = "9";
			}
		}
	}
}
