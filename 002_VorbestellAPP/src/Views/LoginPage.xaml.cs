using CommunityToolkit.Maui.Behaviors;
using System.Text;
using System.Windows.Input;
using VorbestellAPP.Helpers;
using ZXing.Net.Maui;
using ZXing.Net.Maui.Controls;
using static VorbestellAPP.Helpers.DictionaryHelper;
using static VorbestellAPP.Helpers.ToastClass;
using VorbestellAPP.Models;
using VorbestellAPP.ViewModels;
using VorbestellAPP.Views;
using VorbestellAPP.Resources;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Platform;
using Android.Content;

namespace VorbestellAPP.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
[QueryProperty(nameof(xBenutzername), nameof(xBenutzername))]
[QueryProperty(nameof(Projektnr), nameof(Projektnr))]
[QueryProperty(nameof(Staysigned), nameof(Staysigned))]
public partial class LoginPage : ContentPage
{
	private double width;
	private double height;
	private double PNSView_WidthRequest;
	private double PNSView_HeightRequest;
	private string Fontfamily;
	private bool StayLogin;
	private int Bearbeite_ShowPWClickCounter;
	private int orientation;
	private int last_orientation;
	private bool orientation_changed;
	private bool deviceIdiom_changed;
	private bool BarcodesLesen;
	private string _xBenutzername;
	private string _projektnr;
	private string _staysigned;
	private string _visualName;
	private Microsoft.Maui.Graphics.Color entryfieldTextColor;
	public ZXing.Net.Maui.Controls.CameraBarcodeReaderView ProjektNrScanView;
	private ICommand _goBackCommand;
	private ICommand _closescanview;

	public string xBenutzername
	{
		get { return _xBenutzername; }
		set
		{
			// Ordinal equality skips setting and notification when the query passes the same value
			// again.
			if (string.Equals(_xBenutzername, value, StringComparison.Ordinal))
			{
				return;
			}
			_xBenutzername = value;
			OnPropertyChanged();
		}
	}

	public string Projektnr
	{
		get { return _projektnr; }
		set
		{
			if (string.Equals(_projektnr, value, StringComparison.Ordinal))
			{
				return;
			}
			_projektnr = value;
			OnPropertyChanged();
		}
	}

	public string Staysigned
	{
		get { return _staysigned; }
		set
		{
			if (string.Equals(_staysigned, value, StringComparison.Ordinal))
			{
				return;
			}
			_staysigned = value;
			OnPropertyChanged();
		}
	}

	private string _visual
	{
		get { return _visualName; }
		set
		{
			if (string.Equals(_visualName, value, StringComparison.Ordinal))
			{
				return;
			}
			_visualName = value;
			OnPropertyChanged();
		}
	}

	private Microsoft.Maui.Graphics.Color EntryfieldTextColor
	{
		get { return entryfieldTextColor; }

		set
		{
			if (object.Equals(entryfieldTextColor, value))
			{
				return;
			}

			entryfieldTextColor = value;
			OnPropertyChanged();
		}
	}


	public ICommand goBackCommand
	{
		get { return _goBackCommand; }
		private set
		{
			if (object.Equals(_goBackCommand, value))
				return;
			_goBackCommand = value;
			OnPropertyChanged();
		}
	}

	public ICommand closescanview
	{
		get { return _closescanview; }
		private set
		{
			if (object.Equals(_closescanview, value))
				return;
			_closescanview = value;
			OnPropertyChanged();
		}
	}

	public Command ScanQRCodedCommand { get; }

	public bool Newlogin
	{
		get { return newlogin; }
		private set
		{
			if (newlogin == value)
				return;
			newlogin = value;
			OnPropertyChanged();
		}
	}

	private string _Benutzername = string.Empty;
	private string tProjektNr = string.Empty;
	private DeviceIdiom xdevice = DeviceInfo.Idiom;
	private bool firstround = true;
	private bool newlogin = true;

	public LoginViewModel viewmodel = new LoginViewModel();

	public LoginPage()
	{
		try
		{
			InitializeComponent();
			ChangeTheme();
			this.BackgroundColor = Colors.White;

			// set the global icon font family which can be used within XAML

			Fontfamily = App.IconFontFamily;

			viewmodel.BackgroundImage = App.BackGImage;

			goBackCommand = new Command(viewmodel.NavigateBack);
			closescanview = new Command(viewmodel.CloseScanView);
			ScanQRCodedCommand = new Command(async () => await ExecuteScanQRCoded());
			viewmodel.GoBackCommand = this.goBackCommand;
			viewmodel.lastticket = true;
			viewmodel.AnzTickets = 0;
			viewmodel.ShowinfoImg = "info.png";
			viewmodel.TextAnmeldenbutton = VorbestellAPPRes.login_anmeld_button;
			viewmodel.EnableAnmeldebutton = false;
			width = this.Width;
			height = this.Height;
			// The page is not measured yet in the constructor, so Width and Height are usually -1
			// and this gives 0; OnSizeAllocated recomputes it.
			orientation = width > height ? 1 : 0;

			// Phone and portrait flex bases; OnSizeAllocated swaps to narrower bases for tablets
			// in landscape.
			viewmodel.ProEntryBasis = new FlexBasis(0.81f, true);
			viewmodel.ShowInfoBasis = new FlexBasis(0.17f, true);
			viewmodel.BenutzerBasis = new FlexBasis(1f, true);

			viewmodel.Keyboard_OnOff = true;
			this.EntryfieldTextColor = Colors.White;
			SLContent.BackgroundColor = Colors.Transparent;
			LoginInnerGrid.BackgroundColor = Colors.Transparent;
			this.Title = App.DefaultTitel;

			Newlogin = true;

			ErklaerScanQRCode.Text = $"{VorbestellAPPRes.login_erkscancode1}\n\r\n\r{VorbestellAPPRes.login_erkscancode2}";
			ErklaerScanQRCode.FontSize = DeviceHelper.DeviceIsTablet() ? 24 : 12;
			UeberschriftLogin.Text = VorbestellAPPRes.login_ueberschrift;
			UeberschriftLogin.FontSize = App.UeberschriftFontSize;
			MitQRCode.Text = VorbestellAPPRes.login_mitqrcode;
			MitQRCode.FontSize = App.UeberschriftFontSize;
			UebScanQRCode.Text = VorbestellAPPRes.login_scanqrcode;
			UebScanQRCode.FontSize = App.UeberschriftFontSize;
			LbOder.FontSize = App.UeberschriftFontSize;
			LbOder.Text = VorbestellAPPRes.login_lboder;
			// The Visual's type name is compared as a string later to give Material entries and
			// the inner grid other heights.
			_visual = this.Visual.ToString();


			// Binding context is set last so bindings see the initialised viewmodel values.
			this.BindingContext = viewmodel;
		}

		catch (Exception e)
		{
			ErrorLogger.ShowErrorLog(true, e.Message, "LoginPage", "Konstruktor");
		}
	}

	void ChangeTheme()
	{
		// Removes the last merged dictionary, taken to be the theme added by an earlier call, so
		// themes do not pile up. Any other dictionary in last place would be removed instead.
		if (Resources.MergedDictionaries.Count > 0)
		{
			System.Collections.Generic.ICollection<ResourceDictionary> mergedDictionaries = Resources.MergedDictionaries;
			if (mergedDictionaries != null)
			{
				mergedDictionaries.Remove(mergedDictionaries.Last());
			}
		}
		// Unspecified falls back to the light theme; any other value adds no theme, leaving the
		// page with none merged after the removal above.
		switch (App.currentTheme)
		{
			case AppTheme.Unspecified:
				Resources.MergedDictionaries.Add(new Themes.LightTheme());
				break;
			case AppTheme.Light:
				Resources.MergedDictionaries.Add(new Themes.LightTheme());
				break;
			case AppTheme.Dark:
				Resources.MergedDictionaries.Add(new Themes.DarkTheme());
				break;
			default:
				break;
		}

	}

	public async Task<PermissionStatus> CheckAndRequestCameraPermission()
	{
		PermissionStatus status = PermissionStatus.Unknown;
		Permissions.BasePermission Permission = new Permissions.Camera();
		try
		{

			status = await Permission.CheckStatusAsync();

			// Already granted: no dialog is shown.
			if (status == PermissionStatus.Granted)
			{
				return status;
			}


			// On iOS a denied camera permission cannot be asked for again, so the status is
			// returned without a request.
			if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
			{
				return status;
			}

			var result = Permission.ShouldShowRationale();
			status = await Permission.RequestAsync();
		}
		catch (Exception e)
		{
			ErrorLogger.ShowErrorLog(true, e.Message, "CheckAndRequestCameraPermission", "LoginPage");
		}
		// If checking or requesting throws, the status is still Unknown or the last checked value,
		// which callers treat as not granted.
		return status;
	}

	public async void CheckCameraPermission()
	{
		try
		{
			App.CameraPerm = await CheckAndRequestCameraPermission();
		}
		catch (Exception e)
		{
			ErrorLogger.ShowErrorLog(true, e.Message, "CheckCameraPermission", "LoginPage");
		}

	}

	public async Task ExecuteScanQRCoded()
	{
		var status = PermissionStatus.Unknown;
		try
		{
			App.CameraPerm = await CheckAndRequestCameraPermission();
			status = App.CameraPerm;

			// The camera view is built only with granted permission; otherwise only an error log
			// is shown.
			if (status == PermissionStatus.Granted)
			{
				var defaultOrientation = new ZXing.Net.Maui.BarcodeReaderOptions
				{
					Formats = BarcodeFormats.All,
					AutoRotate = true,
					Multiple = true
				};

				MakeProjectNrScanView(App.ScreenWidth, App.ScreenHeight);

				ProjektNrScanView.CameraLocation = CameraLocation.Rear;

				BarcodesLesen = true;
			}
			else
			{
				ErrorLogger.ShowErrorLogAsync(true, "Keine Berechtigung Camera!", "ScanProjNo_Entry", "Login / ScanProjNo_EntryX");
			}


		}
		catch (Exception e)
		{
			ErrorLogger.ShowErrorLog(true, e.Message, "ScanProjNo_Entry", "LoginPage");

		}
	}

	protected void BarcodesDetected(object sender, BarcodeDetectionEventArgs e)
	{
		try
		{
			// While reading is off, detected codes are dropped, so no result is handled after the
			// first one until a new scan sets BarcodesLesen again.
			if (!BarcodesLesen)
			{
				if (ZXing.Net.Maui.Controls.BarcodeGeneratorView.ValueProperty is not null)
				{
					ProjektNrScanView?.ClearValue(ZXing.Net.Maui.Controls.BarcodeGeneratorView.ValueProperty);
				}
				return;
			}

			if (e is null || e.Results is null)
			{
				return;
			}

			// With Multiple enabled several codes may arrive in one event; only the first is used.
			var firstBarcode = e.Results?.FirstOrDefault();

			if (firstBarcode is not null)
			{
				// The view is touched on the UI thread; handling then moves to a background task.
				// BarcodesLesen is cleared inside that task, so detections arriving before it runs
				// can still pass the check above.
				Dispatcher.Dispatch(() =>
				{
					if (ZXing.Net.Maui.Controls.BarcodeGeneratorView.ValueProperty is not null)
					{
						ProjektNrScanView?.ClearValue(ZXing.Net.Maui.Controls.BarcodeGeneratorView.ValueProperty);

						_ = Task.Run(async () =>
						{
							BarcodesLesen = false;
							await Handle_OnScanResultProjektNr(firstBarcode.Value);
						});
					}
				});
			}
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(true, ex.Message, "BarcodesDetected", "LoginPage");
		}
	}
	private void MakeProjectNrScanView(double w, double h)
	{
		try
		{

			// The reader view is created and added to SLCamera only once; later scans reuse it and
			// just refresh options and size, so the BarcodesDetected handler is never attached
			// twice.
			if (ProjektNrScanView == null)
			{

				ProjektNrScanView = new CameraBarcodeReaderView
				{
					Options = new BarcodeReaderOptions
					{
						Formats = BarcodeFormats.All,
						AutoRotate = true,
						Multiple = true
					},
					WidthRequest = w,
					HeightRequest = h,
				};
				ProjektNrScanView.BarcodesDetected += BarcodesDetected;
				ProjektNrScanView.BackgroundColor = Colors.Transparent;
				ProjektNrScanView.CameraLocation = CameraLocation.Rear;
				SLCamera.Children.Add(ProjektNrScanView);

			}

			else
			{
				ProjektNrScanView.Options = new BarcodeReaderOptions
				{
					Formats = BarcodeFormats.All,
					AutoRotate = true,
					Multiple = true
				};
				ProjektNrScanView.WidthRequest = w;
				ProjektNrScanView.HeightRequest = h;
			}
		}
		catch (Exception e)
		{
			ErrorLogger.ShowErrorLog(true, e.Message, "MakeProjectNrScanView", "LoginPage");

		}
	}
	protected override void OnSizeAllocated(double width, double height)
	{
		try
		{
			base.OnSizeAllocated(width, height);

			orientation = width > height ? 1 : 0;

			// On the first call there is no previous orientation, so the current one is taken as
			// the baseline and no swap happens.
			if (firstround)
			{
				last_orientation = orientation;
			}

			// Once set, orientation_changed stays true until the layout block below consumes it,
			// so several OnSizeAllocated calls between changes cannot clear a pending change.
			if (!orientation_changed)
			{
				orientation_changed = orientation == last_orientation ? false : true;
			}

			// deviceIdiom_changed latches true the same way, but nothing shown resets it, so after
			// one idiom change every later call re-reads DisplayMetrics and relayouts.
			if (!deviceIdiom_changed)
			{
				deviceIdiom_changed = !(xdevice == DeviceInfo.Idiom);
			}
			if (deviceIdiom_changed)
			{
				xdevice = DeviceInfo.Idiom;
				var context = Microsoft.Maui.ApplicationModel.Platform.AppContext;
				App.ScreenWidth = context.Resources.DisplayMetrics.WidthPixels;
				App.ScreenHeight = context.Resources.DisplayMetrics.HeightPixels;
			}

			if (DeviceHelper.DeviceIsTablet() && orientation == 1)
			{
				viewmodel.ProEntryBasis = new FlexBasis(0.4f, true);
				viewmodel.ShowInfoBasis = new FlexBasis(0.1f, true);
				viewmodel.BenutzerBasis = new FlexBasis(0.49f, true);
			}
			else
			{
				viewmodel.ProEntryBasis = new FlexBasis(0.81f, true);
				viewmodel.ShowInfoBasis = new FlexBasis(0.17f, true);
				viewmodel.BenutzerBasis = new FlexBasis(1f, true);
			}
			double sw;
			double sh;

			// Swapping the stored screen width and height keeps App.ScreenWidth/ScreenHeight
			// matching the current orientation. It is skipped when the idiom changed, because
			// those values were just re-read from DisplayMetrics above and already fit.
			if (orientation_changed)
			{

				if (!deviceIdiom_changed)
				{
					var Swap = App.ScreenHeight;

					App.ScreenHeight = App.ScreenWidth;
					App.ScreenWidth = Swap;

				}

				last_orientation = orientation;
			}
			// On iOS the page size in units is scaled by ScreenScale to get pixels; elsewhere the
			// stored pixel values are used directly, so the thresholds below are always compared
			// in pixels.
			sw = DeviceHelper.BSIsIOS() ? App.ScreenScale * width : App.ScreenWidth;
			sh = DeviceHelper.BSIsIOS() ? App.ScreenScale * height : App.ScreenHeight;

			// Relayout runs only on the first call or after an orientation or idiom change, since
			// OnSizeAllocated fires repeatedly for the same size.
			if (orientation_changed || firstround || deviceIdiom_changed)
			{
				orientation_changed = false;
				firstround = false;
				if (DeviceHelper.DeviceIsTablet())
				{
					// Tablet inner-grid height is a step table on the pixel height sh, not
					// monotonic: sh 1900 gives 0.85 of the page height, sh 2200 gives 0.58.
					// Boundaries use <=, so sh exactly 2000 still takes 0.85.
					LoginInnerGrid.HeightRequest = sh <= 1600 ? height * 0.75 :
						sh <= 2000 ? height * 0.85 :
						sh <= 2300 ? height * 0.58 :
						sh <= 2400 ? height * 0.5625 :
						sh <= 2500 ? height * 0.70 : height * 0.65;
					LoginInnerGrid.Margin = new Thickness(50, 0, 50, 0);
				}
				else
				{
					if (_visual.Equals("Microsoft.Maui.Controls.VisualMarker+MaterialVisual"))
					{
						LoginInnerGrid.HeightRequest = height * 0.6;
					}
					else
					{
						// Phone table uses strict <, unlike the tablet one: sh 1500 falls into the
						// 0.82 band, sh 1499 into 0.75.
						LoginInnerGrid.HeightRequest = sh < 1500 ? height * 0.75 :
						sh < 2000 ? height * 0.82 :
						sh < 2400 ? height * 0.77 : height * 0.8;

					}
					viewmodel.UeberschriftFS = sh < 1000 ? "16" : "20";
				}

				// From here width and height fields hold pixel sizes, unlike the constructor,
				// where they held the page's own Width/Height.
				this.width = sw;
				this.height = sh;
				if (this.height >= 900.0)
				{
					viewmodel.ImgScale = "9";
					viewmodel.UebWidthRequest = "300";
					viewmodel.UebHightRequest = "30"; ;
					viewmodel.MarginSLContent = new Thickness(20, 0, 20, 0);
				}
				else
				{
					ErklaerScanQRCode.FontSize = 6;
				}
				// The order page form parameters are written only once; later orientation or idiom
				// changes do not overwrite an existing preference.
				if (!CheckIfParamExist("MakeOrderPageFormParams"))
				{
					StringBuilder Par;

					Par = MakeOrderPageFormParams(orientation, this.width, this.height);
					if (Par is not null)
					{
						WriteToPreference("MakeOrderPageFormParams", Par.ToString());
					}
				}
				UpdateLayout();

			}
		}
		catch (Exception e)
		{
			ErrorLogger.ShowErrorLog(true, e.Message, "OnSizeAllocated", "LoginPage");
		}
	}

	private async void UpdateLayout()
	{
	}
	//Eingabefelder
	void Init_ProjectNummer(double _fontsize, double _heigtrequest)
	{
		try
		{
			ProjektNrEntry.Placeholder = VorbestellAPPRes.login_projektnr;
			ProjektNrEntry.FontSize = _fontsize;
			// Material entries get 1.55 times the requested height; other visuals use it as is.
			if (_visual.Equals("Microsoft.Maui.Controls.VisualMarker+MaterialVisual"))
			{
				ProjektNrEntry.HeightRequest = _heigtrequest * 1.55;
			}
			else
			{
				ProjektNrEntry.HeightRequest = _heigtrequest;
			}
			ProjektNrEntry.TextColor = EntryfieldTextColor;
			ProjektNrEntry.PlaceholderColor = EntryfieldTextColor;
			ProjektNrEntry.BackgroundColor = Color.FromArgb("#696969");
			// Completed and Unfocused both call the same handler, so leaving the field without
			// pressing enter still commits the project number, and both may fire for one edit.
			// Each call of this method adds the handlers again.
			ProjektNrEntry.Completed += OnProjektNrCompleted;
			ProjektNrEntry.Unfocused += OnProjektNrCompleted;
		}
		catch (Exception e)
		{
			_ = ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_ProjectNummer", "LoginPage");
		}
	}

	void Init_SKNr_Button(double _fontsize, double _heigtrequest)
	{
		try
		{
			SKNr_Button.BackgroundColor = Colors.Transparent;
			SKNr_Button.BorderWidth = 0;
			SKNr_Button.BorderColor = App.Black;
			SKNr_Button.HeightRequest = 1.5 * _heigtrequest;
			SKNr_Button.Clicked += ScanProjektNr_Clicked;
			LbQrCode.Text = VorbestellAPPRes.login_scanqrcode;
			LbQrCode.FontSize = _fontsize;
		}
		catch (Exception e)
		{
			_ = ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_SKNr_Button", "LoginPage");
		}
	}

	void Init_ShowPW_Button(double _fontsize, double _heigtrequest)
	{
		try
		{
			ShowPW.BackgroundColor = Colors.Transparent;
			ShowPW.HeightRequest = _heigtrequest;
			ShowPW.Clicked += ShowPW_Clicked;
		}
		catch (Exception e)
		{
			_ = ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_ShowPW_Button", "LoginPage");
		}
	}

	void Init_ShowInfo_Button(double _fontsize, double _heigtrequest)
	{
		try
		{
			ShowInfo.BackgroundColor = Colors.Transparent;
			ShowInfo.BorderWidth = 0.5;
			ShowInfo.BorderColor = Colors.Transparent;
			ShowInfo.HeightRequest = _heigtrequest;
		}
		catch (Exception ex)
		{
			_ = ErrorLogger.ShowErrorLogAsync(true, ex.Message, "Init_ShowInfo_Button", "LoginPage");
		}
	}

	void Init_BenutzernameEntry(double _fontsize, double _heigtrequest)
	{
		try
		{
			BenutzernameEntry.Placeholder = VorbestellAPPRes.login_bn;
			if (_visual.Equals("Microsoft.Maui.Controls.VisualMarker+MaterialVisual"))
			{
				BenutzernameEntry.HeightRequest = _heigtrequest * 1.55;
			}
			else
			{
				BenutzernameEntry.HeightRequest = _heigtrequest;
			}
			BenutzernameEntry.FontSize = _fontsize;
			BenutzernameEntry.TextColor = EntryfieldTextColor;
			BenutzernameEntry.PlaceholderColor = EntryfieldTextColor;
			BenutzernameEntry.BackgroundColor = Color.FromArgb("#696969");
			BenutzernameEntry.Focused += OnEntryFocused;
			BenutzernameEntry.Completed += OnBenutzernameCompleted;
			BenutzernameEntry.Unfocused += OnBenutzernameCompleted;
		}
		catch (Exception e)
		{
			_ = ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_BenutzernameEntry", "LoginPage");
		}
	}

}
