/*
 * Builds the app's start menu in code. The menu has four buttons and a logo/version block inside
 * MainGrid, and it is rebuilt whenever the device orientation flips. The constructor swaps in the
 * theme dictionary, binds the view model and creates the button commands. OnSizeAllocated detects
 * the first layout and any orientation change, swaps App.ScreenWidth and App.ScreenHeight, and
 * stores device-dependent sizes. UpdateLayout then clears the grid, calls the landscape or
 * portrait setup and starts the camera permission check. Each command navigates through Shell,
 * guarded by the AppShell open flags; the log button instead uploads the log files while every
 * button is disabled.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using System.Windows.Input;
using VorbestellAPP.Helpers;
using VorbestellAPP.ViewModels;
using VorbestellAPP.Resources;
using System.Linq;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace VorbestellAPP.Views;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// Setter raises OnPropertyChanged only when the command actually changes, so assigning the
    /// same instance again triggers no binding update; the constructor assigns it once.
    /// </summary>
    public ICommand? MensaOrder_Clicked_Command
    {
        get => _MensaOrder_Clicked_Command;
        private set
        {
            if (Equals(value, _MensaOrder_Clicked_Command))
                return;
            _MensaOrder_Clicked_Command = value;
            OnPropertyChanged(nameof(MensaOrder_Clicked_Command));
        }
    }
    /// <summary>
    /// Same change-guarded pattern as MensaOrder_Clicked_Command.
    /// </summary>
    public ICommand? Rechtliches_Clicked_Command
    {
        get => _Rechtliches_Clicked_Command;
        private set
        {
            if (Equals(value, _Rechtliches_Clicked_Command))
                return;
            _Rechtliches_Clicked_Command = value;
            OnPropertyChanged(nameof(Rechtliches_Clicked_Command));
        }
    }

    /// <summary>
    /// Same change-guarded pattern; the command sends the log files.
    /// </summary>
    public ICommand? Lockdaten_Clicked_Command
    {
        get => _Lockdaten_Clicked_Command;
        private set
        {
            if (Equals(value, _Lockdaten_Clicked_Command))
                return;
            _Lockdaten_Clicked_Command = value;
            OnPropertyChanged(nameof(Lockdaten_Clicked_Command));
        }
    }
    /// <summary>
    /// Same change-guarded pattern; the command opens the login page for editing.
    /// </summary>
    public ICommand? TeilnehmerBearbeiten_Clicked_Command
    {
        get => _TeilnehmerBearbeiten_Clicked_Command;
        private set
        {
            if (Equals(value, _TeilnehmerBearbeiten_Clicked_Command))
                return;
            _TeilnehmerBearbeiten_Clicked_Command = value;
            OnPropertyChanged(nameof(TeilnehmerBearbeiten_Clicked_Command));
        }
    }
    public ICommand? TeilnehmerEinstellungen_Clicked_Command
    {
        get => _TeilnehmerEinstellungen_Clicked_Command;
        private set
        {
            if (Equals(value, _TeilnehmerEinstellungen_Clicked_Command))
                return;
            _TeilnehmerEinstellungen_Clicked_Command = value;
            OnPropertyChanged(nameof(TeilnehmerEinstellungen_Clicked_Command));
        }
    }

    #region Fields
    // Neue Felder zur Steuerung des ScrollView
    private bool firstround = true;
    /// <summary>
    /// After the first layout these hold iOS page size times App.ScreenScale, or
    /// App.ScreenWidth/ScreenHeight elsewhere, so thresholds such as 480, 1000 and 1300 compare
    /// against these values.
    /// </summary>
    private double width;
    private double height;
    /// <summary>
    /// Holds an App.DeviceOrientations value cast to int; every comparison in this class casts the
    /// enum the same way.
    /// </summary>
    private int orientation;             //0=Portrait // 1=Landscape
    /// <summary>
    /// OnSizeAllocated sets this equal to orientation on its first call, so the first layout never
    /// counts as a change.
    /// </summary>
    private int last_orientation;        // Startwert sollte immer entgegen gesetzt der Anzeige aktuellen Rotation sein, wird in Konstr überprüft
    /// <summary>
    /// Sticky flag: once set true it stays true until the rebuild branch in OnSizeAllocated resets
    /// it.
    /// </summary>
    private bool orientation_changed;
    /// <summary>
    /// Set in the constructor and used by every button and by the version label.
    /// </summary>
    private string Fontfamily; 

	private ICommand? _MensaOrder_Clicked_Command;
	private ICommand? _Rechtliches_Clicked_Command;
	private ICommand? _Lockdaten_Clicked_Command;
    private ICommand? _TeilnehmerBearbeiten_Clicked_Command;
    private ICommand? _TeilnehmerEinstellungen_Clicked_Command;
	/// <summary>
	/// Buttons are kept as fields so Lockdaten_Clicked can disable and re-enable them; each layout
	/// rebuild replaces them with new instances.
	/// </summary>
	public Button? bt_LockdatenSenden;
    public Button? bt_GotoStartBildschirm;
    public Button? bt_GotoTeilnehmerBearbeiten;
    public Button? bt_GotoRechtliches;
	public MainViewModel? vm;
    #endregion

    public MainPage(MainViewModel viewmodel)
    {
		try
		{
			// Must run first so that MContent, MainGrid and the other named elements used below
			// exist.
			InitializeComponent();

			// Theme integration based on current preferences

			if (Resources.MergedDictionaries.Count > 0)
				Resources.MergedDictionaries.Remove(Resources.MergedDictionaries.Last());

			// Together with the removal above, this replaces the last merged dictionary instead of
			// stacking a second one; Unspecified falls back to the light theme.
			switch (App.currentTheme)
            {
                case AppTheme.Light:
                    Resources.MergedDictionaries.Add(new Themes.LightTheme());
                    break;
                case AppTheme.Dark:
                    Resources.MergedDictionaries.Add(new Themes.DarkTheme());
                    break;
                case AppTheme.Unspecified:
                    Resources.MergedDictionaries.Add(new Themes.LightTheme());
                    break;
            }
			
            // Kept in a field so OnSizeAllocated can set ImgScale later.
            vm = viewmodel; 
			BindingContext = viewmodel;
            viewmodel.BackgroundImage = App.BackGImage;

            Fontfamily = "Nexa_Bold";

            // Read before any layout has run, so these values are provisional; the first
            // OnSizeAllocated call overwrites them.
            width = this.Width;
			height = this.Height;

            // content page
            MContent.Title = "zurück";
            // The iOS image name has no extension; the other platforms use the .png file name.
            MContent.IconImageSource = DeviceHelper.BSIsIOS() ? "dotts_bl" : "dotts_blr.png";
            MContent.BackgroundColor = Colors.Transparent;

            MensaOrder_Clicked_Command = new Command(MensaOrder_Clicked);
            Rechtliches_Clicked_Command = new Command(Rechtliches_Clicked);
            Lockdaten_Clicked_Command = new Command(Lockdaten_Clicked);
            TeilnehmerBearbeiten_Clicked_Command = new Command(TeilnehmerBearbeiten_Clicked);

            // Read after the theme dictionary has been added, so the color comes from the theme
            // that is now active.
            BackgroundColor = DictionaryHelper.GetColor(this, "PageBackgroundColor");
        }
		catch (Exception ex)
		{
            // If an exception occurs, the page is still returned, but fields set after the failing
            // step (for example the commands) stay unset.
            ErrorLogger.ShowErrorLog(true, ex.Message, "MainPage", "Konstruktor");
        }

	}

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        // Example: 844 x 390 gives Landscape, while 390 x 844 gives Portrait; equal sides also
        // give Portrait.
        orientation = width > height ? (int)App.DeviceOrientations.Landscape : (int)App.DeviceOrientations.Portrait;
        if (firstround) { last_orientation = orientation; }
        // Only ever sets the flag, so a change seen in one call survives until it is handled.
        if (!orientation_changed) { orientation_changed = orientation != last_orientation; }

        double w, h;

        if (orientation_changed)
        {
            // Assumes the stored screen size still matches the previous orientation. Example: 1080
            // x 2400 becomes 2400 x 1080 after turning to landscape.
            float temp = App.ScreenWidth;
            App.ScreenWidth = App.ScreenHeight; App.ScreenHeight = temp;
            last_orientation = orientation;
        }

        // iOS scales the allocated page size, for example 390 * 3 = 1170; the other platforms
        // ignore the passed size and use the stored screen dimensions.
        w = DeviceHelper.BSIsIOS() ? App.ScreenScale * width : App.ScreenWidth;
        h = DeviceHelper.BSIsIOS() ? App.ScreenScale * height : App.ScreenHeight;
        // The grid is rebuilt only on the first call or after a flip; resizes within the same
        // orientation keep the existing layout.
        if (orientation_changed || firstround)
        {
            orientation_changed = false; firstround = false;
            this.width = w; this.height = h;

            // Example: iOS height 844 * 3 = 2532 reaches this threshold and sets ImgScale to "9";
            // a smaller height leaves it unchanged.
            if (this.height >= 900) { vm!.ImgScale = "9"; }

            UpdateLayout();
        }
    }

    private void UpdateLayout()
    {
        // Rows, columns and children are all cleared so each setup method starts from an empty
        // grid and never duplicates buttons.
        MainGrid!.RowDefinitions.Clear();
        MainGrid.ColumnDefinitions.Clear();
        MainGrid.Children.Clear();

        if (orientation == (int)App.DeviceOrientations.Landscape) SetupLandscapeLayout();
        else SetupPortraitLayout();

        // Runs on every rebuild; CheckCameraPermission is async void, so layout continues without
        // waiting for the permission result.
        CheckCameraPermission();
    }

    /// <summary>
    /// Every factory in this group builds a fresh button with the shared translucent background and
    /// a theme border; only the text and command differ.
    /// </summary>
    private Button bt_StartBildschirm(double _fontsize, double _borderWidth)
    {
        return new Button
        {
            Text = $"  {VorbestellAPPRes.meine_konten.ToUpper()}  ",
            FontFamily = Fontfamily,
            FontSize = _fontsize,
            TextColor = Colors.White,
            BackgroundColor = Color.FromArgb("#B39f8060"),
            BorderColor = DictionaryHelper.GetColor(this, "DefaultBorderColor"),
            BorderWidth = _borderWidth,
            Command = MensaOrder_Clicked_Command
        };
    }
    private Button bt_TeilnehmerBearbeiten(double _fontsize, double _borderWidth)
    {
        return new Button
        {
            Text = $"  {VorbestellAPPRes.main_teilnehmerbearbeiten.ToUpper()}  ",
            FontFamily = Fontfamily,
            FontSize = _fontsize,
            TextColor = Colors.White,
            BackgroundColor = Color.FromArgb("#B39f8060"),
            BorderColor = DictionaryHelper.GetColor(this, "DefaultBorderColor"),
            BorderWidth = _borderWidth,
            Command = TeilnehmerBearbeiten_Clicked_Command
        };
    }
    private Button bt_Rechtliches(double _fontsize, double _borderWidth)
    {
        return new Button
        {
            Text = $"  {VorbestellAPPRes.main_rechtliches.ToUpper()}  ",
            FontFamily = Fontfamily,
            FontSize = _fontsize,
            TextColor = Colors.White,
            BackgroundColor = Color.FromArgb("#B39f8060"),
            BorderColor = DictionaryHelper.GetColor(this, "DefaultBorderColor"),
            BorderWidth = _borderWidth,
            Command = Rechtliches_Clicked_Command
        };
    }
    /// <summary>
    /// Visibility is decided by CheckForLogfiles when the button is created, so each layout rebuild
    /// checks again for log files.
    /// </summary>
    private Button bt_Lockdaten(double _fontsize, double _borderWidth)
    {
        return new Button()
        {
            Text = $"  {VorbestellAPPRes.main_fehlerprotokoll.ToUpper()}  ",
            FontFamily = Fontfamily,
            FontSize = _fontsize,
            TextColor = Colors.White,
            BackgroundColor = Color.FromArgb("#B39f8060"),
            BorderColor = DictionaryHelper.GetColor(this, "DefaultBorderColor"),
            BorderWidth = _borderWidth,
            IsVisible = ErrorLogger.CheckForLogfiles(),
            Command = Lockdaten_Clicked_Command
        };
    }
    /// <summary>
    /// Portrait uses scale 0.5 below a height of 1300 and 0.7 from 1300 up; landscape always uses
    /// 0.8. Example: portrait height 2532 gives 0.7.
    /// </summary>
    private Image im_EssLogo(double xheight)
    {
        return new Image()
        {
            Source = DeviceHelper.BSIsIOS() ? "ess_logo_claim_rgb" : "ess_logo_claim_rgb.png",
            Scale = orientation == (int)App.DeviceOrientations.Portrait ? (xheight < 1300 ? 0.5 : 0.7) : 0.8
        };
    }
    /// <summary>
    /// Shows the app version reported by VersionTracking.
    /// </summary>
    private Label lb_Version(double _fontsize)
    {
        return new Label()
        {
            Text = "Version: " + VersionTracking.CurrentVersion,
            FontSize = _fontsize,
            FontFamily = Fontfamily,
            TextColor = Colors.White,
            HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center
        };
    }
    /// <summary>
    /// The margin is 0 below a height of 1300 and 5 on each side otherwise; the block is centered
    /// vertically in portrait and placed at the top in landscape.
    /// </summary>
    private StackLayout sl_LogoVersion(double xheight, double _fontsize)
    {
        StackLayout sl = new StackLayout()
        {
            BackgroundColor = Color.FromArgb("#B39f8060"),
            Margin = xheight < 1300 ? new Thickness(0, 0, 0, 0) : new Thickness(5, 5, 5, 5)
        };

        sl.Children.Add(im_EssLogo(xheight));
        sl.Children.Add(lb_Version(_fontsize));

        sl.VerticalOptions = orientation == (int)App.DeviceOrientations.Portrait ? LayoutOptions.Center : LayoutOptions.Start;

        return sl;
    }

    private void Init_MainGrid(Thickness _thickness, int RowNum)
    {
        double _density = DeviceDisplay.MainDisplayInfo.Density;
        // Scale is App.ScreenScale on iOS and display density elsewhere; it turns the measured
        // space into row units. Example: height 2532, header 60, scale 3, 8 rows, margins 80/20
        // gives (2532-60-48-800)/8/3 ≈ 67.7 per row; below 1300 every row is 40.
        double _scale = DeviceHelper.BSIsIOS() ? App.ScreenScale : _density;

        // Heights und Widths in Device und nicht in Pixels verwenden
        double _rowheight = height < 1300 ? 40 : (height - Ueberschrift!.Height - (16 * _scale) - (RowNum * (_thickness.Top + _thickness.Bottom))) / RowNum / _scale;

        for (int i = 0; i < RowNum; i++)
        {
            MainGrid!.RowDefinitions.Add(new RowDefinition { Height = new GridLength(_rowheight, GridUnitType.Absolute) });
        }

        if (orientation == (int)App.DeviceOrientations.Landscape)
        {
            // Landscape uses two absolute columns, each one sixth of App.ScreenWidth. Example: a
            // width of 2400 gives two columns of 400.
            MainGrid!.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength((App.ScreenWidth / 3) / 2, GridUnitType.Absolute) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength((App.ScreenWidth / 3) / 2, GridUnitType.Absolute) });
        }
        else
        {
            // Portrait uses one auto-sized column holding every element.
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
        }

        MainGrid.Margin = _thickness;
        MainGrid.BackgroundColor = Colors.Transparent;
        MainGrid.HorizontalOptions = LayoutOptions.Center;
    }
    private void SetupPortraitLayout()
    {
        double _density = DeviceDisplay.MainDisplayInfo.Density;
        // Chooses the row count from height: up to 1300 gives 9, up to 2600 gives 8, Android up to
        // 3800 gives 8, Android up to 3900 gives 10, and anything else gives 9. Example: 2532
        // gives 8 rows.
        int _rownum = (height <= 1300) ? 9 : (height <= 2600) ? 8 :
            ((height <= (3800) && DeviceHelper.BSIsAndroid())) ? 8 :
            ((height <= (3900) && DeviceHelper.BSIsAndroid())) ? 10 : 9;

        // Heights below 1000 get an even margin of 10; taller screens get 80 at the top and 20 at
        // the bottom.
        Thickness _thickness = (height < 1000) ? new Thickness(10, 10, 10, 10) : new Thickness(10, 80, 10, 20);
        Init_MainGrid(_thickness, _rownum);

        // Weitere Zeilen im StackLayout
        bt_GotoStartBildschirm = bt_StartBildschirm((width <= 480) ? 10 : (width <= 600) ?  16 : (width <= 750) ? 18 : (width <= 1080) ?  19 : 22, 0.5);
        // The font size above steps with width: 480 or less gives 10, 600 gives 16, 750 gives 18,
        // 1080 gives 19, and wider gives 22, so a width of 1170 gets 22. Grid.Add takes the column
        // first and then the row.
        MainGrid.Add(bt_GotoStartBildschirm, 0, 0);

		bt_GotoTeilnehmerBearbeiten = bt_TeilnehmerBearbeiten((width <= 480) ? 10 : (width <= 600) ?  13 : (width <= 750) ? 15 : (width <= 1080) ? 17 : 18, 0.5);
        // Column 0, row 1; this button has its own smaller set of font steps.
        MainGrid!.Add(bt_GotoTeilnehmerBearbeiten, 0, 1);

        bt_GotoRechtliches = bt_Rechtliches((width <= 480) ? 10 : (width <= 600) ? 16 : (width <= 750) ? 18 : (width <= 1080) ? 19 : 20, 0.5);
        MainGrid!.Add(bt_GotoRechtliches, 0, 2);

        bt_LockdatenSenden = bt_Lockdaten((width <= 480) ? 10 : (width <= 600) ? 16 : (width <= 750) ? 18 : (width <= 1080) ? 19 : 20, 0.5);
        // Column 0, row 3, directly below the legal button.
        MainGrid.Add(bt_LockdatenSenden, 0, 3);

        // AddWithSpan takes row, column, row span and column span. Example: 8 rows on height 2532
        // place the block at row 4 spanning 3 rows; height below 1300 with 9 rows gives row 4
        // spanning 4 rows.
        MainGrid!.AddWithSpan(sl_LogoVersion(height, (width <= 480) ? 10 : (width <= 600) ?  12 : (width <= 750) ? 14 : 18), (height < 1300) ? 4 : _rownum - 4, 0, (_rownum - 5), 1);
    }
    private void SetupLandscapeLayout()
    {
        double _density = DeviceDisplay.MainDisplayInfo.Density;
        // Landscape always uses three rows, so the row height comes only from height and margins.
        int _rownum = 3;

        Thickness _thickness = (height < 1000) ? new Thickness(10, 10, 10, 10) : new Thickness(10, 80, 10, 20);
        Init_MainGrid(_thickness, _rownum);

        // Weitere Zeilen im StackLayout
        bt_GotoStartBildschirm = bt_StartBildschirm((width <= 480) ? 10 : (width <= 600) ? 16 : (width <= 750) ? 18 : (width <= 1080) ? 19 : 22, 0.5);
        // Three buttons fill column 0, rows 0 to 2.
        MainGrid.Add(bt_GotoStartBildschirm, 0, 0);

        bt_GotoTeilnehmerBearbeiten = bt_TeilnehmerBearbeiten((width <= 480) ? 10 : (width <= 600) ? 13 : (width <= 750) ? 15 : (width <= 1080) ? 17 : 18, 0.5);
        MainGrid!.Add(bt_GotoTeilnehmerBearbeiten, 0, 1);

        bt_GotoRechtliches = bt_Rechtliches((width <= 480) ? 10 : (width <= 600) ? 16 : (width <= 750) ? 18 : (width <= 1080) ? 19 : 20, 0.5);
        MainGrid!.Add(bt_GotoRechtliches, 0, 2);

        bt_LockdatenSenden = bt_Lockdaten((width <= 480) ? 10 : (width <= 600) ? 16 : (width <= 750) ? 18 : (width <= 1080) ? 19 : 20, 0.5);
        // Column 1, row 0: the log button sits beside the first button.
        MainGrid!.Add(bt_LockdatenSenden, 1, 0);

        // Logo block at row 2, column 1, under the log button column.
        MainGrid!.AddWithSpan(sl_LogoVersion(height, (width <= 480) ? 10 : (width <= 600) ? 12 : (width <= 750) ? 14 : 18), 2, 1, 1, 1);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }
    protected override void OnDisappearing()
    {
        // Clears the open flag so the navigation handlers on other pages can show this page again.
        AppShell.MainPage_IsOpen = false;
        base.OnDisappearing();
    }

    /// <summary>
    /// Asks the IImeiService dependency first: if it reports camera rights, returns Granted; on iOS
    /// a denial is returned as is, because the user must change it in settings. Otherwise the
    /// status comes from Permissions.RequestAsync. On an exception it logs and returns the last
    /// status reached, Unknown or Denied.
    /// </summary>
    public async Task<PermissionStatus> CheckAndRequestCameraPermission()
    {
        PermissionStatus status = PermissionStatus.Unknown;
        Permissions.BasePermission Permission = new Permissions.Camera();

        try
        {
            status = DependencyService.Get<IImeiService>().HasCameraRights() ? PermissionStatus.Granted : PermissionStatus.Denied;
            if (status == PermissionStatus.Granted) { return status; }

            if (status == PermissionStatus.Denied && (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS))
            {
                // Prompt the user to turn on in settings manually
                return status;
            }

            if (Permission.ShouldShowRationale())
            {
                // Prompt the user with additional information as to why
                // the permission is needed
            }

            status = await Permission.RequestAsync();
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "CheckAndRequestCameraPermission", "MainPage");
        }

        return status;
    }

    /// <summary>
    /// Async void, so exceptions are caught here; the result is stored in App.CameraPerm for use
    /// elsewhere.
    /// </summary>
    public async void CheckCameraPermission()
    {
        try
        {
            App.CameraPerm = await CheckAndRequestCameraPermission();

        }
        catch(Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "CheckCameraPermission", "MainPage");
        }
    }

    /// <summary>
    /// When the preference key count equals the minimum count, the MensaOrderPage opens if "MyGuid"
    /// is stored, or the LoginPage if not; any other count opens the MensaOrderPage directly. The
    /// open flags are set before navigating so a second tap cannot push the page twice.
    /// </summary>
    private void MensaOrder_Clicked()
	{
        // Clears the current project id before any navigation from this menu.
        App.GuidAktuellesProjekt = "";
        if (DictionaryHelper.CountPreferenceKeys() == DictionaryHelper.CountMinAnz())
        {
            if (Preferences.Default.ContainsKey("MyGuid"))
            {
                // Aufruf zuletzt bearbeitetes Projekt
                if (!AppShell.MensaOrderPage_IsOpen)
                {
                    AppShell.MensaOrderPage_IsOpen = true;
                    AppShell.MainPage_IsOpen = false;
                    Shell.Current?.GoToAsync("MensaOrderPage");
                }
            }
            // Aufruf Login
            else
            {
                // Aufruf Nutzerdaten bearbeiten
                if (!AppShell.LoginPage_IsOpen)
                {
                    AppShell.LoginPage_IsOpen = true;
                    AppShell.MainPage_IsOpen = false;
                    // Opens the login page with empty user name and project number, and Staysigned
                    // set to true.
                    Shell.Current?.GoToAsync("LoginPage?xBenutzername=&Projektnr=&Staysigned=true");
                }
            }
        }
        else
        {
            if (!AppShell.MensaOrderPage_IsOpen)
            {
                AppShell.MensaOrderPage_IsOpen = true;
                AppShell.MainPage_IsOpen = false;
                Shell.Current?.GoToAsync("MensaOrderPage");
            }
        }
    }
    private void TeilnehmerBearbeiten_Clicked()
    {
        // Clears the project id; the flag guard stops a repeated tap from opening the login page
        // twice.
        App.GuidAktuellesProjekt = "";
        // Aufruf Nutzerdaten bearbeiten
        if (!AppShell.LoginPage_IsOpen)
        {
            AppShell.LoginPage_IsOpen = true;
            AppShell.MainPage_IsOpen = false;
            Shell.Current?.GoToAsync("LoginPage?xBenutzername=&Projektnr=&Staysigned=true");
        }
    }
    private void Rechtliches_Clicked()
	{
        App.GuidAktuellesProjekt = "";
        // The guard flag stops repeated taps from opening the legal page twice.
        if (!AppShell.Rechtliches_IsOpen)
		{
            AppShell.Rechtliches_IsOpen = true;
            AppShell.MainPage_IsOpen = false;
            Shell.Current?.GoToAsync("Rechtliches");
        }
	}
	private void Lockdaten_Clicked()
	{
		App.GuidAktuellesProjekt = "";
        // Shows the sending text and disables all four buttons while SendAllLogfilesToServer runs
        // synchronously.
        bt_LockdatenSenden!.Text = $"  {VorbestellAPPRes.main_fehlerprotokollsenden}  ";

        bt_GotoStartBildschirm!.IsEnabled = false;
        bt_GotoTeilnehmerBearbeiten!.IsEnabled = false;
        bt_GotoRechtliches!.IsEnabled = false;
        bt_LockdatenSenden.IsEnabled = false;

        // The outcome is shown through ShowInfo using the success or error resource text.
        if (ErrorLogger.SendAllLogfilesToServer())
		{
			ErrorLogger.ShowInfo(VorbestellAPPRes.main_sendenok);
		}
		else
		{
            ErrorLogger.ShowInfo(VorbestellAPPRes.main_sendenfehler);
        }

        // Buttons are re-enabled whether the upload succeeded or failed.
        bt_GotoStartBildschirm!.IsEnabled = true;
        bt_GotoTeilnehmerBearbeiten!.IsEnabled = true;
        bt_GotoRechtliches!.IsEnabled = true;
        bt_LockdatenSenden.IsEnabled = true;

        bt_LockdatenSenden!.Text = $"  {VorbestellAPPRes.main_fehlerprotokoll.ToUpper()}  ";
        // The button stays hidden until the next layout rebuild calls CheckForLogfiles again.
        bt_LockdatenSenden.IsVisible = false;
    }
}
