/*
 * Runs a login screen where the user types a project number, user name and password, or fills them
 * by scanning a code with the camera, and then hands the login to LoginViewModel. OnAppearing
 * copies the Shell query values into the view model and sizes every control through
 * SetupPortraitLayout. OnSizeAllocated repeats that sizing through UpdateLayout whenever the
 * orientation or device idiom changes. For scanning, ShowScanView sets BarcodesLesen and shows the
 * CameraBarcodeReaderView built by MakeProjectNrScanView. BarcodesDetected clears that flag on the
 * first code and passes the text to Handle_OnScanResultProjektNr. That method accepts a JSON
 * ticket list, a URL with parameters, or semicolon-separated PROJEKTNUMMER/TICKET text, fills the
 * entries, runs viewmodel.WorkLogin and navigates on.
 */
using System.Text;
using System.Windows.Input;
using VorbestellAPP.Helpers;
using ZXing.Net.Maui;
using ZXing.Net.Maui.Controls;
using static VorbestellAPP.Helpers.DictionaryHelper;
using VorbestellAPP.Models;
using VorbestellAPP.ViewModels;
using VorbestellAPP.Views;
using VorbestellAPP.Resources;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Platform;
using Android.Content;
using System.Diagnostics;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Authentication;
using Microsoft.Maui.Networking;
using Debug = System.Diagnostics.Debug;
using System.Text.RegularExpressions;
using Microsoft.Maui.Controls;

namespace VorbestellAPP.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
[QueryProperty(nameof(xBenutzername), nameof(xBenutzername))]
[QueryProperty(nameof(Projektnr), nameof(Projektnr))]
[QueryProperty(nameof(Staysigned), nameof(Staysigned))]
public partial class LoginPage : ContentPage
{
	/// <summary>
	/// Screen size used by the layout thresholds. The constructor and OnAppearing set it from the
	/// page's Width/Height, while OnSizeAllocated overwrites it with the pixel size (sw/sh).
	/// SetupPortraitLayout compares against whichever was assigned last.
	/// </summary>
	private double width;
	private double height;
	/// <summary>
	/// Size of the camera scan view. SetupPortraitLayout sets it to 200 times the display density,
	/// so a density of 2.75 gives 550 by 550. ShowScanView and UpdateLayout pass it to
	/// MakeProjectNrScanView.
	/// </summary>
	private double PNSView_WidthRequest;
	private double PNSView_HeightRequest;
	private string Fontfamily;
	private bool StayLogin;
	/// <summary>
	/// Alternates between 0 and 1 in ShowPW_Clicked. 0 means the password is currently hidden.
	/// </summary>
	private int Bearbeite_ShowPWClickCounter;
	/// <summary>
	/// Holds an App.DeviceOrientations value as an int. last_orientation is what OnSizeAllocated
	/// last laid out for, and orientation_changed stays set until that method has redone the
	/// layout.
	/// </summary>
	private int orientation;
	private int last_orientation;
	private bool orientation_changed;
	private bool deviceIdiom_changed;
	/// <summary>
	/// Gate for BarcodesDetected. ShowScanView sets it and the first detected code clears it, so
	/// each scan session delivers one result.
	/// </summary>
	private bool BarcodesLesen;
	private string _xBenutzername;
	private string _projektnr;
	private string _staysigned;
	private string _visualName;
	private Microsoft.Maui.Graphics.Color entryfieldTextColor;
	/// <summary>
	/// Created lazily by MakeProjectNrScanView and added to SLCamera. OnDisappearing sets it to
	/// null, so the next layout builds a new reader.
	/// </summary>
	public ZXing.Net.Maui.Controls.CameraBarcodeReaderView ProjektNrScanView;
	private ICommand _goBackCommand;
	private ICommand _closescanview;

	/// <summary>
	/// Filled by Shell navigation through the QueryProperty attribute. The ordinal comparison skips
	/// the change notification when the same value is set again. OnAppearing copies it into
	/// _Benutzername and the view model.
	/// </summary>
	public string xBenutzername
	{
		get { return _xBenutzername; }
		set
		{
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

	/// <summary>
	/// OnAppearing overwrites this with "true" before reading it, so a query value passed in for it
	/// has no effect on StayLogin.
	/// </summary>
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

	/// <summary>
	/// Holds the type name of the page's Visual. Every `_visual.Equals(...)` check below compares
	/// it with the Material marker name to choose taller entries and buttons. OnAppearing sets it
	/// to exactly that name.
	/// </summary>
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

	/// <summary>
	/// Starts as White in the constructor and is replaced in OnAppearing by the
	/// "EntryfieldTextColor" resource. The Init_* methods and the Completed handlers apply it,
	/// which restores the colour after a scan or a manual edit.
	/// </summary>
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


	/// <summary>
	/// Default back action. ScanWindowOnOut swaps viewmodel.GoBackCommand between this and
	/// closescanview, so the bound back tap closes the scanner while it is open.
	/// </summary>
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

	/// <summary>
	/// True until SetupPortraitLayout has run once. While it is true, that method empties the
	/// entries instead of refilling them from the remembered values, and Init_AngemeldetBleiben
	/// ticks "stay logged in".
	/// </summary>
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

	/// <summary>
	/// Remember what was typed or passed in, so that each layout pass can put the text back into
	/// the entries.
	/// </summary>
	private string _Benutzername = string.Empty;
	private string tProjektNr = string.Empty;
	/// <summary>
	/// The idiom at construction time. OnSizeAllocated compares it with the current
	/// DeviceInfo.Idiom to notice a change of idiom.
	/// </summary>
	private DeviceIdiom xdevice = DeviceInfo.Idiom;
	private bool firstround = true;
	private bool newlogin = true;

	/// <summary>
	/// Becomes the BindingContext at the end of the constructor. Several handlers cast
	/// BindingContext back to LoginViewModel and rely on that assignment.
	/// </summary>
	public LoginViewModel viewmodel = new LoginViewModel();

	/// <summary>
	/// Sets fixed defaults on the view model and the controls before any size is known. Sizes that
	/// depend on the screen are applied later by OnSizeAllocated and OnAppearing.
	/// </summary>
	public LoginPage()
	{
		try
		{
			InitializeComponent();
			// The theme dictionary is swapped before any colours are set or read from resources.
			ChangeTheme();
			this.BackgroundColor = Colors.White;

			// set the global icon font family which can be used within XAML

			Fontfamily = App.IconFontFamily;

			viewmodel.BackgroundImage = App.BackGImage;

			// The view model's back command starts as the normal back action. ScanWindowOnOut
			// replaces it while the scanner is visible.
			goBackCommand = new Command(viewmodel.NavigateBack);
			closescanview = new Command(viewmodel.CloseScanView);
			ScanQRCodedCommand = new Command(async () => await ExecuteScanQRCoded());
			viewmodel.GoBackCommand = this.goBackCommand;
			viewmodel.lastticket = true;
			viewmodel.AnzTickets = 0;
			viewmodel.ShowinfoImg = "info.png";
			viewmodel.TextAnmeldenbutton = VorbestellAPPRes.login_anmeld_button;
			// The login button starts disabled. Its IsEnabled is bound to this value.
			viewmodel.EnableAnmeldebutton = false;
			// Before layout, MAUI reports -1 for both Width and Height, so the comparison yields
			// Portrait here. OnSizeAllocated recomputes it with real values.
			width = this.Width;
			height = this.Height;
			orientation = width > height ? (int)App.DeviceOrientations.Landscape : (int)App.DeviceOrientations.Portrait;

			// These bases match the branch of OnSizeAllocated used for everything except landscape
			// tablets. The project entry (0.81) and the info button (0.17) share one row, and the
			// user entry takes the full row.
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
			// The value is overwritten in OnAppearing before the first layout reads it.
			_visual = this.Visual.ToString();


			// Assigned last, so the bindings pick up all the view model values set above.
			this.BindingContext = viewmodel;
		}

		catch (Exception e)
		{
			// Any exception is logged and the page stays as far as it was set up.
			ErrorLogger.ShowErrorLog(true, e.Message, "LoginPage", "Konstruktor");
		}
	}

	void ChangeTheme()
	{
		// The last merged dictionary is treated as the current theme and removed before the new
		// one is added. Repeated calls therefore replace the theme instead of stacking themes.
		if (Resources.MergedDictionaries.Count > 0)
		{
			System.Collections.Generic.ICollection<ResourceDictionary> mergedDictionaries = Resources.MergedDictionaries;
			if (mergedDictionaries != null)
			{
				mergedDictionaries.Remove(mergedDictionaries.Last());
			}
		}
		// Unspecified falls back to the light theme. Any other value adds nothing, which leaves
		// the page without a theme dictionary after the removal above.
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

	/// <summary>
	/// Asks IImeiService first and returns Granted at once when it reports camera rights. On iOS a
	/// denial is returned without a new prompt, because a second prompt is not shown there.
	/// Otherwise the MAUI camera permission request is shown. If anything throws, the exception is
	/// logged and the last assigned status is returned, which is Unknown when the service call
	/// itself failed.
	/// </summary>
	public async Task<PermissionStatus> CheckAndRequestCameraPermission()
	{
		PermissionStatus status = PermissionStatus.Unknown;
		Permissions.BasePermission Permission = new Permissions.Camera();
		try
		{

			status = DependencyService.Get<IImeiService>().HasCameraRights() ? PermissionStatus.Granted : PermissionStatus.Denied;

			if (status == PermissionStatus.Granted)
			{
				return status;
			}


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
		return status;
	}

	/// <summary>
	/// Callers cannot await this method. App.CameraPerm changes whenever the request finishes, and
	/// failures are only logged.
	/// </summary>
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

	/// <summary>
	/// Refreshes App.CameraPerm before opening the scanner, so a permission granted in the system
	/// settings meanwhile is picked up. Without permission the scanner is not opened and only an
	/// error is shown.
	/// </summary>
	public async Task ExecuteScanQRCoded()
	{
		var status = PermissionStatus.Unknown;
		try
		{
			App.CameraPerm = await CheckAndRequestCameraPermission();
			status = App.CameraPerm;

			if (status == PermissionStatus.Granted)
			{
				var barcodeReaderOptions = new ZXing.Net.Maui.BarcodeReaderOptions
				{
					Formats = BarcodeFormats.All,
					AutoRotate = true,
					Multiple = true
				};

				ShowScanView();

				ProjektNrScanView.CameraLocation = CameraLocation.Rear;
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

	/// <summary>
	/// Ignores every detection while BarcodesLesen is false. Otherwise it takes only the first
	/// result, even though the reader is configured with Multiple = true and may report several
	/// codes in one frame.
	/// </summary>
	protected void BarcodesDetected(object sender, BarcodeDetectionEventArgs e)
	{
		try
		{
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

			var firstBarcode = e.Results?.FirstOrDefault();

			if (firstBarcode is not null)
			{
				// The view is touched on the UI thread; handling then moves to a background task.
				// BarcodesLesen is cleared here, before dispatching, so detections arriving before
				// that task runs are dropped by the check above.
				BarcodesLesen = false;
				Dispatcher.Dispatch(() =>
				{
					if (ZXing.Net.Maui.Controls.BarcodeGeneratorView.ValueProperty is not null)
					{
						ProjektNrScanView?.ClearValue(ZXing.Net.Maui.Controls.BarcodeGeneratorView.ValueProperty);

						// Task.Run moves parsing and the network login off the UI thread.
						// Handle_OnScanResultProjektNr sends its own UI updates back through
						// MainThread.
						_ = Task.Run(async () =>
						{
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
	/// <summary>
	/// The first call builds the reader, subscribes BarcodesDetected and adds it to SLCamera. Later
	/// calls only renew the options and the size, so the handler is subscribed once per reader
	/// instance. After OnDisappearing has cleared the field, the next call builds a fresh reader.
	/// </summary>
	private void MakeProjectNrScanView(double w, double h)
	{
		try
		{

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
	/// <summary>
	/// Runs on every size change. It recomputes orientation and the flex bases, but redoes the
	/// heavy layout only on the first call, after an orientation flip or after an idiom change. The
	/// parameters width and height shadow the fields of the same name, so the fields are written
	/// through this.width and this.height.
	/// </summary>
	protected override void OnSizeAllocated(double width, double height)
	{
		try
		{
			base.OnSizeAllocated(width, height);

			orientation = width > height ? (int)App.DeviceOrientations.Landscape : (int)App.DeviceOrientations.Portrait;

			// On the first call the current orientation becomes the baseline, so the first call
			// never counts as a flip.
			if (firstround)
			{
				last_orientation = orientation;
			}

			if (!orientation_changed)
			{
				orientation_changed = orientation == last_orientation ? false : true;
			}

			// Once an idiom change is seen, the flag stays set. From then on every call refreshes
			// App.ScreenWidth and App.ScreenHeight from the Android display metrics.
			if (!deviceIdiom_changed)
			{
				deviceIdiom_changed = !(xdevice == DeviceInfo.Idiom);
			}
			if (deviceIdiom_changed)
			{
				xdevice = DeviceInfo.Idiom;
				var context = global::Android.App.Application.Context;
				App.ScreenWidth = context.Resources.DisplayMetrics.WidthPixels;
				App.ScreenHeight = context.Resources.DisplayMetrics.HeightPixels;
			}

			// Only landscape tablets put the user entry on the same row, because 0.4 + 0.1 + 0.49
			// = 0.99 fits one line. All other cases use the constructor defaults.
			if (DeviceHelper.DeviceIsTablet() && orientation == (int)App.DeviceOrientations.Landscape)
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

			if (orientation_changed)
			{

				// When only the orientation flipped, the stored pixel dimensions are swapped
				// instead of read again. For example, 1080x2400 in portrait becomes 2400x1080 in
				// landscape.
				if (!deviceIdiom_changed)
				{
					var Swap = App.ScreenHeight;

					App.ScreenHeight = App.ScreenWidth;
					App.ScreenWidth = Swap;

				}

				last_orientation = orientation;
			}
			// On iOS the page size in points is scaled to pixels. Elsewhere the stored screen
			// pixels are used, so the thresholds below are pixel values on both platforms.
			sw = DeviceHelper.BSIsIOS() ? App.ScreenScale * width : App.ScreenWidth;
			sh = DeviceHelper.BSIsIOS() ? App.ScreenScale * height : App.ScreenHeight;

			if (orientation_changed || firstround || deviceIdiom_changed)
			{
				// Both flags are cleared here, so later calls skip the relayout until something
				// changes again.
				orientation_changed = false;
				firstround = false;
				if (DeviceHelper.DeviceIsTablet())
				{
					// The first matching step of the ladder wins. For sh = 1800 the height is
					// height*0.85, for sh = 2450 it is height*0.70, and for sh = 2560 it falls
					// through to height*0.65.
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
						// For sh = 2340 the second test fails (2340 is not below 2000) and the
						// third matches, giving height*0.77. For sh = 2400 the last case gives
						// height*0.8.
						LoginInnerGrid.HeightRequest = sh < 1500 ? height * 0.75 :
						sh < 2000 ? height * 0.82 :
						sh < 2400 ? height * 0.77 : height * 0.8;

					}
					viewmodel.UeberschriftFS = sh < 1000 ? "16" : "20";
				}

				// From here on, SetupPortraitLayout compares its thresholds against these pixel
				// values and no longer against page units.
				this.width = sw;
				this.height = sh;
				// Only heights of at least 900 pixels get the larger image scale, heading size and
				// content margin. Smaller screens instead shrink the scan explanation text to 6.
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
				// The order page's form parameters are computed from the first full layout and
				// stored in preferences. Because of the existence check, later sizes never replace
				// them.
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

	//Eingabefelder
	void Init_ProjectNummer(double _fontsize, double _heigtrequest)
	{
		// Sets the placeholder, size and colours of the project number entry. With the Material
		// visual the height grows by 1.55, so 37 becomes 57.35.
		try
		{
			ProjektNrEntry.Placeholder = VorbestellAPPRes.login_projektnr;
			ProjektNrEntry.FontSize = _fontsize;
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
			// Each call of this method runs again on a new layout, so the handlers are removed
			// before they are added.
			ProjektNrEntry.Completed -= OnProjektNrCompleted;
			ProjektNrEntry.Completed += OnProjektNrCompleted;
			ProjektNrEntry.Unfocused -= OnProjektNrCompleted;
			ProjektNrEntry.Unfocused += OnProjektNrCompleted;
		}
		catch (Exception e)
		{
			ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_ProjectNummer", "LoginPage");
		}
	}

	void Init_SKNr_Button(double _fontsize, double _heigtrequest)
	{
		// Clicking the scan button opens the scanner through ScanProjektNr_Clicked. The button is
		// 1.5 times the given height, and the size passed in is used for the QR label text.
		try
		{
			SKNr_Button.BackgroundColor = Colors.Transparent;
			SKNr_Button.BorderWidth = 0;
			SKNr_Button.BorderColor = App.Black;
			SKNr_Button.HeightRequest = 1.5 * _heigtrequest;
			SKNr_Button.Clicked -= ScanProjektNr_Clicked;
			SKNr_Button.Clicked += ScanProjektNr_Clicked;
			LbQrCode.Text = VorbestellAPPRes.login_scanqrcode;
			LbQrCode.FontSize = _fontsize;
		}
		catch (Exception e)
		{
			ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_SKNr_Button", "LoginPage");
		}
	}

	/// <summary>
	/// The caller passes _heigtrequest + 4, so the toggle button stands slightly taller than the
	/// password entry beside it.
	/// </summary>
	void Init_ShowPW_Button(double _fontsize, double _heigtrequest)
	{
		try
		{
			ShowPW.BackgroundColor = Colors.Transparent;
			ShowPW.HeightRequest = _heigtrequest;
			// The layout runs on appearing and again on the first size allocation; a second handler would undo each toggle.
			ShowPW.Clicked -= ShowPW_Clicked;
			ShowPW.Clicked += ShowPW_Clicked;
		}
		catch (Exception e)
		{
			ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_ShowPW_Button", "LoginPage");
		}
	}

	void Init_ShowInfo_Button(double _fontsize, double _heigtrequest)
	{
		// Only appearance is set here. No click handler is attached in this method.
		try
		{
			ShowInfo.BackgroundColor = Colors.Transparent;
			ShowInfo.BorderWidth = 0.5;
			ShowInfo.BorderColor = Colors.Transparent;
			ShowInfo.HeightRequest = _heigtrequest;
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLogAsync(true, ex.Message, "Init_ShowInfo_Button", "LoginPage");
		}
	}

	void Init_BenutzernameEntry(double _fontsize, double _heigtrequest)
	{
		// Focus runs OnEntryFocused. Both Completed and Unfocused run OnBenutzernameCompleted,
		// which stores the typed name in _Benutzername for later layout passes. Each handler is
		// removed before it is added, because this method runs on every layout.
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
			BenutzernameEntry.Focused -= OnEntryFocused;
			BenutzernameEntry.Focused += OnEntryFocused;
			BenutzernameEntry.Completed -= OnBenutzernameCompleted;
			BenutzernameEntry.Completed += OnBenutzernameCompleted;
			BenutzernameEntry.Unfocused -= OnBenutzernameCompleted;
			BenutzernameEntry.Unfocused += OnBenutzernameCompleted;
		}
		catch (Exception e)
		{
			ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_BenutzernameEntry", "LoginPage");
		}
	}
    #region Initialisierungsfunktionen

    private void Init_PasswortEntry(double _fontsize, double _heigtrequest)
    {
        // Completed and Unfocused both run OnPasswortCompleted. The password itself is not
        // remembered anywhere in the page, so relayouts leave whatever text the entry already
        // holds.
        try
        {
            PasswortEntry.Placeholder = VorbestellAPPRes.login_passwd;

            if (_visual.Equals("Microsoft.Maui.Controls.VisualMarker+MaterialVisual"))
            {
                PasswortEntry.HeightRequest = _heigtrequest * 1.55;
            }
            else
            {
                PasswortEntry.HeightRequest = _heigtrequest;
            }

            PasswortEntry.FontSize = _fontsize;
            PasswortEntry.TextColor = EntryfieldTextColor;
            PasswortEntry.PlaceholderColor = EntryfieldTextColor;
            PasswortEntry.BackgroundColor = Color.FromArgb("#696969"); // grau

            PasswortEntry.Completed -= OnPasswortCompleted;
            PasswortEntry.Completed += OnPasswortCompleted;
            PasswortEntry.Unfocused -= OnPasswortCompleted;
            PasswortEntry.Unfocused += OnPasswortCompleted;
            PasswortEntry.Focused -= OnEntryFocused;
            PasswortEntry.Focused += OnEntryFocused;
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_PasswortEntry", "LoginPage");
        }
    }

    private void Init_Anmelden_Button(double _fontsize, double _heigtrequest)
    {
        // Only the look and height of the login button are set. The button's action is not
        // attached in this method.
        try
        {
            Anmelden_Button.FontSize = _fontsize;
            Anmelden_Button.HeightRequest = _heigtrequest;
            Anmelden_Button.TextColor = App.Black;
            Anmelden_Button.BorderColor = App.Black;
            Anmelden_Button.BorderWidth = 1;
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_Anmelden_Button", "LoginPage");
        }
    }
    private void Init_AngemeldetBleiben(double _fontsize, double _heigtrequest)
    {
        try
        {
            AngemeldetBleibenLabel.Text = VorbestellAPPRes.login_staylog;
            AngemeldetBleibenLabel.TextColor = App.Black;
            AngemeldetBleibenLabel.FontSize = _fontsize;
            // SetupPortraitLayout calls this before it clears Newlogin, so the first layout always
            // ticks the box. Later layouts follow StayLogin.
            viewmodel.Angemeldet_bleiben = Newlogin || StayLogin;
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_AngemeldetBleiben", "LoginPage");
        }
    }
    private void Init_Registrieren(double _fontsize_l, double _fontsize_b, double _heigtrequest )
    {
        try
        {
            // The registration button gets the same height as the login button, because
            // SetupPortraitLayout passes loginButtonHeight for both.
            RegistrierenLabel.Text = VorbestellAPPRes.login_doregistration;
            RegistrierenLabel.FontSize = _fontsize_l;
            RegistrierenLabel.TextColor = App.Black;

            Registrierung_Button.Text = VorbestellAPPRes.login_nowregister;
            Registrierung_Button.FontSize = _fontsize_b;
            Registrierung_Button.HeightRequest = _heigtrequest;
            Registrierung_Button.TextColor = App.Black;
            Registrierung_Button.BorderWidth = 1;
            Registrierung_Button.BorderColor = App.Black;
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_Registrieren", "LoginPage");
        }
    }
    private void Init_PWVergessenButton(double _fontsize, double _heigtrequest)
    {
        try
        {
            PWVergessen_Button.Text = VorbestellAPPRes.login_forgottonpw;
            PWVergessen_Button.FontSize = _fontsize;
            PWVergessen_Button.BackgroundColor = DictionaryHelper.GetColor(this, "PageBackgroundColor");
            PWVergessen_Button.TextColor = App.Black;
            PWVergessen_Button.HeightRequest = _heigtrequest;
            PWVergessen_Button.BorderColor = App.Black;
            PWVergessen_Button.BorderWidth = 1;
            // Removed before added so that repeated layouts keep a single handler. The link is
            // opened by PasswortVergessen_Clicked.
            PWVergessen_Button.Clicked -= PasswortVergessen_Clicked;
            PWVergessen_Button.Clicked += PasswortVergessen_Clicked;
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_PWVergessenButton", "LoginPage");
        }
    }
    private void Init_Errline(double _fontsize)
    {
        try
        {
            ErrLine.FontSize = _fontsize;
            // The error line colour comes from the current theme dictionary that ChangeTheme
            // chose.
            ErrLine.TextColor = DictionaryHelper.GetColor(this, "ErrlineTextColor");
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_Errline", "LoginPage");
        }
    }
    /// <summary>
    /// Serves both orientations. It picks a font size and an entry height from the density and the
    /// height field, then runs every Init_* method in a fixed order and puts the remembered entry
    /// texts back. From OnAppearing the fields hold page units; after OnSizeAllocated they hold
    /// pixels.
    /// </summary>
    private void SetupPortraitLayout()
    {
        try
        {
            double _density = DeviceDisplay.Current.MainDisplayInfo.Density;

            if (width < height)
            {
                // For example, a density of 3 gives a 600 by 600 scan view.
                PNSView_WidthRequest = Math.Abs(200 * _density);
                PNSView_HeightRequest = Math.Abs(200 * _density);
            }
            else
            {
                PNSView_WidthRequest = Math.Abs(200 * _density);
                PNSView_HeightRequest = Math.Abs(200 * _density);
            }

            // The reader is built here only when permission is already known to be granted.
            // Otherwise UpdateLayout or ShowScanView builds it later.
            if (App.CameraPerm == PermissionStatus.Granted)
            {
                MakeProjectNrScanView(PNSView_WidthRequest, PNSView_HeightRequest);
            }

            double _fontsize;
            double _heigtrequest;
            // Low-density screens use a height ladder. At height 1300 the font is 14 and the entry
            // height 40, and at 1900 they are 18 and 60.
            if (_density <= 1.5)
            {
                _fontsize = height < 1200 ? 11 : height < 1400 ? 14 : height < 1800 ? 16 : 18;
                _heigtrequest = height < 1200 ? 25 : height < 1400 ? 40 : height < 1800 ? 50 : 60;
            }
            else
            {
                if (DeviceHelper.DeviceIsTablet())
                {
                    // Tablets below height 2000 get font 15. Taller tablets get 18 on Android and
                    // 20 elsewhere. The entry height jumps from 38 to 50 at 2200.
                    _fontsize = height<2000? 15 : DeviceHelper.BSIsAndroid() ? 18 : 20;
                    _heigtrequest = height < 2200 ? 38 : 50;
                }
                else
                {
                    if (_density > 2.5)
                    {
                        if (DeviceHelper.BSIsIOS())
                        {
                            // On iOS a height of 2200 falls into the middle band and gives font
                            // 10.
                            _fontsize = height < 2100 ? 9 : height < 2400 ? 10 : 11;
                        }
                        else
                        {
                            _fontsize = height < 2100 ? 14 : 15;
                        }
                        _heigtrequest = height < 2500 ? 37 : 37;
                    }
                    else
                    {
                        if (DeviceHelper.BSIsIOS())
                        {
                            _fontsize = height < 2100 ? 9 : height < 2400 ? 12 : 14;
                        }
                        else
                        {
                            // Android phones with a density of 2.5 or less and a height of 2340
                            // get font 16.
                            _fontsize = height < 1300 ? 8 
                                      : height < 1600 ? 8 
                                      : height < 2200 ? 15 
                                      : height < 2400 ? 16 
                                                      : 17;
                        }
                        // For a height of 2340 the first five tests fail and the test "below 2400"
                        // matches, giving 38.
                        _heigtrequest = height < 1200 ? 30 : height < 1800 ? 30 : height < 2100 ? 32 : height < 2200 ? 34 :
                                        height < 2300 ? 36 : height < 2400 ? 38 : height < 2600 ? 40 : 42;
                    }
                }
            }
            SLErklaerScanQRCode.BackgroundColor= DictionaryHelper.GetColor(this, "BoxViewColor");

            viewmodel.MarginEntryFrame = height < 1300 ? new Thickness(0, 5, 0, 5) : new Thickness(0, 10, 0, 10);

            Init_ProjectNummer(_fontsize, _heigtrequest);
            // On the first layout the entry is emptied. Afterwards it is refilled from tProjektNr,
            // which holds the query value or the last manual edit.
            ProjektNrEntry.Text = Newlogin ? "" : tProjektNr;
            ((LoginViewModel)BindingContext).Keyboard_OnOff = true;  // einmal Setzen: Anzeige Tastatur Ja/Nein 

            int sknrButtonHeigth = DeviceHelper.DeviceIsTablet() ? 68 : 34;
            Init_ShowInfo_Button(sknrButtonHeigth, _heigtrequest + 4);

            double sknrFontsize;
            if (DeviceHelper.DeviceIsTablet())
            {
                // Tablet heights of 1500–2299 give size 50 for the scan button label, and heights
                // of 2300 and more give 68.
                sknrFontsize = height < 1500 ? 44 : height < 2300 ? 50 : 68;
            }
            else
            {
                // Phones that are short (below 1100) or narrow (below 1000) get 17. Everything
                // else gets 22.
                sknrFontsize = height < 1100 || width<1000 ? 17 : 22;
            }
            Init_SKNr_Button(sknrFontsize, height < 1300 ? _heigtrequest : _heigtrequest + 4);
            ((LoginViewModel)BindingContext).SKNR_Button_OnOff = true;

            Init_BenutzernameEntry(_fontsize, _heigtrequest);
            BenutzernameEntry.Text = Newlogin ? "" : _Benutzername;

            Init_PasswortEntry(_fontsize, _heigtrequest);
            int passwdButtonHeigth = DeviceHelper.DeviceIsTablet() ? 68 : 34;
            Init_ShowPW_Button(passwdButtonHeigth, _heigtrequest + 4);
            Init_AngemeldetBleiben(DeviceHelper.DeviceIsTablet() ? 28 : 17, _heigtrequest);
            // Cleared only after Init_AngemeldetBleiben and the entry refills above, so the
            // first-layout behaviour applies exactly once.
            Newlogin=false;

            double loginButtonHeight;
            // With an entry height of 37, the Material visual gives 62.9 and the other visuals
            // 55.5.
            if (_visual.Equals("Microsoft.Maui.Controls.VisualMarker+MaterialVisual"))
            {
                loginButtonHeight = _heigtrequest*1.7;
            }
            else
            {
                loginButtonHeight = _heigtrequest * 1.5;
            }
            viewmodel.MarginAnmelden_Button = height < 1300 ? new Thickness(0, 5, 0, 5) : new Thickness(0, 15, 0, 10);
            // Tablets get font 22. Android phones with a height of at most 1920 get 14, and all
            // other phones get 17.
            Init_Anmelden_Button(DeviceHelper.DeviceIsTablet() ? 22 : (height<=1920 && DeviceHelper.BSIsAndroid())? 14 : 17, loginButtonHeight);
            Anmelden_Button.VerticalOptions = LayoutOptions.Center;

            viewmodel.MarginRegistrierung_Button = height < 1300 ? new Thickness(0, 5, 0, 0) : new Thickness(0, 10, 0, 0);

            double regButtonFontsize, regLableFontsize;
            if (DeviceHelper.DeviceIsTablet())
            {
                regLableFontsize = height < 2200 ? 18 : 24;
                regButtonFontsize = height < 2200 ? 18 : 22;
            }
            else
            {
                regLableFontsize = height < 1000 ? 12 : 17;
                regButtonFontsize = (height <= 1920 && DeviceHelper.BSIsAndroid() ) ? 14 : 17;
            }

            Init_Registrieren(regLableFontsize,regButtonFontsize, loginButtonHeight);

            Init_Errline(DeviceHelper.DeviceIsTablet() ? 20 : 15);
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLog(true, e.Message, "SetupPortraitLayout", "LoginPage");
        }
    }
    #endregion
    /// <summary>
    /// Reads the server error code and shows a localized message for each known code. The error
    /// number in each message marks which branch produced it. Only code -2000 returns anything: the
    /// project number extracted from the detail text. A failed cast, or a code outside the Int16
    /// range (OverflowException), lands in the catch block, which logs it and returns an empty
    /// string.
    /// </summary>
    private string PrüfeAufFehler(Ess_base deserializedData)
    {
        try
        {
            int error = Convert.ToInt16(((Ess_ResponseError)deserializedData).code);
            string projektnrmitstarttag = "";
            switch (error)
            {
                // -2000 = Projekt Wartungsarbeiten
                case -2000:
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_projektinwartung, "PrüfeAufFehler", "LoginPage-2000");
                    projektnrmitstarttag = CheckFunctions.GetProjektNrAusWartungsFehler(((Ess_ResponseError)deserializedData).detail);
                    break;
                // -1047 = Ticket abgelaufen
                case -1047: 
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketabgelaufen, "PrüfeAufFehler", "LoginPage");
                    break;
                // -1046 = Ticket wurde schon verbraucht
                case -1046:
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketistverbraucht, "PrüfeAufFehler", "LoginPage-1046");
                    break;
                // -1030 = user ist eindeutig :  Falsche Anmeldedaten bitte noch mal probieren
                case -1030: 
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginPage-1030");
                    break;
                // -1029 = Standort besitzt keine Lizenz
                case -1029:
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_Standort_noLicence, "PrüfeAufFehler", "LoginPage-1029");
                    break;
                // Fehler mit falschen Anmeldedaten
                case -1015:  // falsches Passwort
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginPage-1015");
                    break;
                case -1012:  // Benutzer is etwas schief: Falsche Anmeldedaten bitte noch mal probieren
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginPage-1012");
                    break;

                // -1023 = Gerät ist gesperrt
                case -1023: 
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_deviceIsLocked, "PrüfeAufFehler", "LoginPage-1023");
                    break;
                // -1011 = Zugriff Projekt Verweigert     (buy IP/Standort is gesperrt)
                case -1011:   
                    // For -1011 the HTTP status decides the message. "403" means the device is
                    // locked. "400" parses the detail as JSON and reports a nested -1047 or -1046.
                    // Any other nested code, or an empty detail, shows nothing.
                    if (((Ess_ResponseError)deserializedData).status.CompareTo("403") == 0)
                    {
                        ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_deviceIsLocked, "PrüfeAufFehler", "LoginPage-1011");
                    }
                    else if (((Ess_ResponseError)deserializedData).status.CompareTo("400") == 0)
                    {
                        if (((Ess_ResponseError)deserializedData).detail.Length > 0)
                        {
                            var detailSerializer = new SerializeJsonData<Error_detail>(((Ess_ResponseError)deserializedData).detail);
                            if (detailSerializer.deserializedData != null) {
                                if (detailSerializer.deserializedData != null)
                                {
                                    switch (detailSerializer.deserializedData.code)
                                    {
                                        // -1047 = Ticket ist Abgelaufen
                                        case -1047:
                                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketabgelaufen, "PrüfeAufFehler", "LoginPage-1047");
                                            break;
                                        // -1046 = Ticket wurde schon verbraucht
                                        case -1046:
                                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketistverbraucht, "PrüfeAufFehler", "LoginPage-1046");
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginPage-400");
                            }
                        }
                    }
                    else
                    {
                        ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginPage-400-sonst");
                    }
                    break;
                // -1014  = == "error": "User must log in or a valid Ticket must be sent.";
                case -1014:
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_noresponding, "PrüfeAufFehler", "LoginPage-1014");
                    break;

                case -1005: // Unzulässiges Zeichen im Leitweg-ID
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsches_zeichen, "PrüfeAufFehler", "LoginPage-1005");
                    break;
                default:
                    // Unknown codes show the server's own detail text.
                    ErrorLogger.ShowErrorLog(true, ((Ess_ResponseError)deserializedData).detail, "PrüfeAufFehler", "LoginPage-sonst");
                    break;
            }
            return projektnrmitstarttag;
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLog(true, e.Message, "PrüfeAufFehler", "LoginPage");
        }
        return "";
    }

    #region Page-Eventhandler


    /// <summary>
    /// Turns off the camera view and the torch, marks the page as closed for AppShell, and drops
    /// the reader reference so the next appearance builds a new one.
    /// </summary>
    protected override void OnDisappearing()
    {
        try
        {
            if (App.CameraPerm == PermissionStatus.Granted)
            {
                if (ProjektNrScanView != null)
                {
                    ProjektNrScanView.IsVisible = false;
                    ProjektNrScanView.IsTorchOn = false;
                }
            }
            AppShell.LoginPage_IsOpen = false;
            ProjektNrScanView = null;
            base.OnDisappearing();
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLog(true, e.Message, "OnDisappearing", "LoginPage");
        }
    }


    /// <summary>
    /// Checks for internet access first and shows an error without one. Otherwise it opens the
    /// ChangePW.aspx page, built by DiverseHelpers.GenerateSecureLink from the start URL, in the
    /// system browser.
    /// </summary>
    private async void PasswortVergessen_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                ErrorLogger.ShowError("", VorbestellAPPRes.error_nointernet);
                return;
            }
            await Browser.Default.OpenAsync(DiverseHelpers.GenerateSecureLink(CheckFunctions.GetStartUrl(), "ChangePW.aspx"), BrowserLaunchMode.SystemPreferred);
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLogAsync(true, ex.Message, "PasswortVergessen_Clicked", "LoginPage");
        }
    }

    #endregion Pageevents

    #region Entryevents
    /// <summary>
    /// Runs on both Completed and Unfocused. It keeps the typed project number for later layout
    /// passes. A null sender is skipped by the check below, and a sender that is not an Entry
    /// throws and is logged.
    /// </summary>
    public void OnProjektNrCompleted(object sender, EventArgs e)
    {
        try
        {
            Entry ent = (Entry)sender;
            if (ent != null)
            {
                // Farbe der Texteingabe wiederherstellen 
                ent.TextColor = EntryfieldTextColor;
                // Bei Eingabe von Hand Projektnummer zwischenzeitlich merken
                if (ent.Text != null)
                {
                    tProjektNr = ent.Text;            
                }
                ((LoginViewModel)BindingContext).Keyboard_OnOff = false;
                ((LoginViewModel)BindingContext).Keyboard_OnOff = true;
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnProjektNrCompleted", "LoginPage");
        }
    }

    /// <summary>
    /// Same pattern as OnProjektNrCompleted: restores the text colour, stores the name in
    /// _Benutzername and resets the keyboard flag through false to true, so the bound property
    /// really changes even if it was already true.
    /// </summary>
    public void OnBenutzernameCompleted(object sender, EventArgs e)
    {
        try
        {
            Entry ent = (Entry)sender;
            if (ent != null)
            {
                // Farbe der Texteingabe wiederherstellen 
                ent.TextColor = EntryfieldTextColor;
                // Bei Eingabe von Hand Benutzername zwischenzeitlich merken
                if (ent.Text != null)
                {
                    _Benutzername = ent.Text;
                }
                ((LoginViewModel)BindingContext).Keyboard_OnOff = false;
                ((LoginViewModel)BindingContext).Keyboard_OnOff = true;
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnBenutzernameCompleted", "LoginPage");
        }
    }

    /// <summary>
    /// Does not store the password. It restores the colour, resets the keyboard flag and removes
    /// focus from the entry.
    /// </summary>
    public void OnPasswortCompleted(object sender, EventArgs e)
    {
        try
        {
            Entry? ent = (Entry)sender;
            if (ent != null)
            {
                ent.TextColor = EntryfieldTextColor;
                ((LoginViewModel)BindingContext).Keyboard_OnOff = false;
                ((LoginViewModel)BindingContext).Keyboard_OnOff = true;
                // Tastatur schließen
                ent.Unfocus();
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnPasswortCompleted", "LoginPage");
        }

    }

    /// <summary>
    /// Re-enables the keyboard on focus only when the scan button is hidden. With the button
    /// visible the flag is left as it is.
    /// </summary>
    public void OnEntryFocused(object? sender, FocusEventArgs e)
    {
        try
        {
            if (!viewmodel.SKNR_Button_OnOff)
            {
                ((LoginViewModel)BindingContext).Keyboard_OnOff = true;
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnEntryFocused", "LoginPage");
        }
    }

    #endregion Entryevents

    /// <summary>
    /// Closes the scanner, then navigates to BrowserPageExtern unless AppShell already marks it as
    /// open. The navigation is started without awaiting it, and the method returns true even when
    /// an exception was logged.
    /// </summary>
    private bool StarteBrowserPageExtern()
    {
        try
        {
            ScanWindowOnOut(false);
            if (!AppShell.BrowserPageExtern_IsOpen)
            {
                AppShell.BrowserPageExtern_IsOpen = true;
                Shell.Current.GoToAsync(nameof(BrowserPageExtern));
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "StarteBrowserPageExtern", "LoginPage");
        }
        return true;
    }
    /// <summary>
    /// Runs on the main thread because it writes to the entry. The text passes through
    /// CheckFunctions.FiltereBuchstabenUndZiffern and is cut to 20 characters, so a 25-character
    /// result keeps its first 20. A filtered result of length 0 empties the entry.
    /// </summary>
    private async void SetProjektnummer(string pnr)
    {
        try
        {
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                string filPnr = CheckFunctions.FiltereBuchstabenUndZiffern(pnr); // STARTag (ND) mit evtl. sk nr

                if (filPnr.Length > 0)
                {
                    ProjektNrEntry.Text = filPnr[..Math.Min(20, filPnr.Length)]; // Nur die ersten 20 Zeichen nehmen
                    ProjektNrEntry.TextColor = EntryfieldTextColor;
                }
                else
                {
                    ProjektNrEntry.Text = "";
                }

            });
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "SetProjektnummer", "LoginPage");
        }
    }

    /// <summary>
    /// Expects "PROJEKTNUMMER:value" and "TICKET=value". Each is used only if it splits into
    /// exactly two parts, so "a:b:c" leaves the project entry unchanged and a ticket with a second
    /// '=' empties the user name. An empty project number ends the method before any ticket
    /// handling. The ticket goes into the user name field as "TICKET=...", and the login is then
    /// run with viewmodel.lastticket set from last.
    /// </summary>
    private async Task SetProjektnummerUndTicket(string Projektnummer, string Ticket, bool last)
    {
        try
        {
            if (string.IsNullOrEmpty(Projektnummer)) return;

            // hole Projektnummer und tastatur-popup ein
            string[] buffer = Projektnummer.Split(':');
            if (buffer.Length == 2)
            {
                SetProjektnummer(buffer[1]);
            }

            if (string.IsNullOrEmpty(Ticket))  return;

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // hole Ticket-Ariable und setze Benutzername = TICKET=....
                string[] t = Ticket.Split('=');
                if (t.Length == 2)
                {
                    BenutzernameEntry.Text = "TICKET=" + t[1];
                }
                else
                {
                    BenutzernameEntry.Text = "";
                }

                // fülle Passwort Felder mit 20 zufälligen Zeichen sonst gibts beim Anmelden einen Null-Reference
                PasswortEntry.Text = DiverseHelpers.ZufallsString(20);

                viewmodel.lastticket = last;
                await viewmodel.WorkLogin(false);
            });

        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLogAsync(true, ex.Message, "SetProjektnummerUndTicket", "LoginPage");
        }
    }

    /// <summary>
    /// Handles one item of a JSON ticket list. An empty item lowers AnzTickets and is skipped. With
    /// three or more ';' parts, positions 1 and 2 are checked in either order, so
    /// "X;PROJEKTNUMMER:12;TICKET=ab" works. With exactly two parts, positions 0 and 1 are checked.
    /// A single part does nothing.
    /// </summary>
    private async Task GetTicketData(string s, bool last)
    {
        try 
        { 
            if (String.IsNullOrEmpty(s))
            {
                viewmodel.AnzTickets--;
                return;
            }

            string[] buffer = s.Split(';');

            if (buffer.Length >= 3)
            {
                if (((buffer[1].ToUpperInvariant()).StartsWith("PROJEKTNUMMER:", StringComparison.Ordinal)) && ((buffer[2].ToUpperInvariant()).StartsWith("TICKET=", StringComparison.Ordinal)))
                {
                    await SetProjektnummerUndTicket(buffer[1], buffer[2], last);
                }
                else if (((buffer[2].ToUpperInvariant()).StartsWith("PROJEKTNUMMER:", StringComparison.Ordinal)) && ((buffer[1].ToUpperInvariant()).StartsWith("TICKET=", StringComparison.Ordinal)))
                {
                    await SetProjektnummerUndTicket(buffer[2], buffer[1], last);
                }
                else
                {
                    ErrorLogger.ShowError("", VorbestellAPPRes.login_nologinqrcode);
                }
            }
            else  if (buffer.Length >= 2)
            // evtl. ist ein Zeilenumbruch verloren gegangen
            {
                if ((buffer[0].ToUpperInvariant().StartsWith("PROJEKTNUMMER:", StringComparison.Ordinal)) && (buffer[1].ToUpperInvariant().StartsWith("TICKET=", StringComparison.Ordinal)))
                {
                    await SetProjektnummerUndTicket(buffer[0], buffer[1], last);
                }
                else if ((buffer[1].ToUpperInvariant().StartsWith("PROJEKTNUMMER:", StringComparison.Ordinal)) && (buffer[0].ToUpperInvariant().StartsWith("TICKET=", StringComparison.Ordinal)))
                {
                    await SetProjektnummerUndTicket(buffer[1], buffer[0], last);
                }
                else
                {
                    ErrorLogger.ShowError("", VorbestellAPPRes.login_nologinqrcode);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLogAsync(true, ex.Message, "GetTicketData", "LoginPage");
        }
    }

	/// <summary>
	/// Closes the scanner first, then accepts only four shapes of text. A JSON ticket list, a URL
	/// with query parameters, and semicolon-separated PROJEKTNUMMER/TICKET text each lead to a
	/// login. A bare URL or a plain "PROJEKTNUMMER:" text only fill in or record values. Anything
	/// else is reported as not a login code.
	/// </summary>
	public async Task Handle_OnScanResultProjektNr(string res)
	{
		try
		{
			ScanWindowOnOut(schalter: false);
			if (string.IsNullOrWhiteSpace(res))
			{
				return;
			}
			if (!res.ToUpperInvariant().StartsWith("PROJEKTNUMMER:") && !res.ToUpperInvariant().StartsWith("HTTPS://") && !res.ToUpperInvariant().StartsWith("HTTP://") && !res.StartsWith("{"))
			{
				ErrorLogger.ShowErrorLogAsync(true, VorbestellAPPRes.login_nologinqrcode, "Handle_OnScanResultProjektNr", "LoginPage-5");
				return;
			}
			string projectNr = "";
			if (res.StartsWith('{'))
			{
				try
				{
					int anz = 0;
					int i = 0;
					Helpers.SerializeJsonData<Ess_MultiQRCode> multiQRCode = new Helpers.SerializeJsonData<Ess_MultiQRCode>();
					multiQRCode = new Helpers.SerializeJsonData<Ess_MultiQRCode>(res);
					if (multiQRCode.deserializedData.items != null)
					{
						// Only the type "loginTicket" is processed. Each item is logged in, and
						// only the last one gets last = true: with three items the flags are
						// false, false, true. After all items the order page is opened.
						if (multiQRCode.deserializedData.type.Equals("loginTicket"))
						{
							anz = multiQRCode.deserializedData.items.GetLength(0);
							if (anz > 0)
							{
								i = 1;
								viewmodel.AnzTickets = multiQRCode.deserializedData.items.Count();
								string[] items = multiQRCode.deserializedData.items;
								foreach (string s in items)
								{
									await GetTicketData(s, i == anz);
									i++;
								}
								MainThread.BeginInvokeOnMainThread(async delegate
								{
									await Helpers.InAppNavigation.GotoMensaOrderPage();
								});
								return;
							}
						}
						else
						{
							ErrorLogger.ShowErrorLogAsync(true, VorbestellAPPRes.login_nologinqrcode, "Handle_OnScanResultProjektNr", "LoginPage-1");
						}
					}
					// Also reached when items is null or the list is empty, which ends the method
					// without a message.
					return;
				}
				catch (Exception exj)
				{
					ErrorLogger.ShowErrorLogAsync(true, exj.Message, "Handle_OnScanResultProjektNr", "LoginPage-2");
					return;
				}
			}
			// Parameters are split at '&' and then at '='. A value that itself contains '=' yields
			// more than two parts and is skipped. The keys PRJ, NAME and PWD are matched
			// case-sensitively.
			string[] buffer = res.Split(new char[1] { '?' });
			if (buffer.Length > 1)
			{
				string[] urlParameters = buffer[1].Split('&');
				if (urlParameters.Length != 0)
				{
					foreach (string p in urlParameters)
					{
						string[] pararr = p.Split('=');
						if (pararr.Length != 2)
						{
							continue;
						}
						if (pararr[0].Equals("PRJ"))
						{
							projectNr = pararr[1];
						}
						if (pararr[0].Equals("NAME"))
						{
							await MainThread.InvokeOnMainThreadAsync(delegate
							{
								BenutzernameEntry.Text = pararr[1];
							});
						}
						if (pararr[0].Equals("PWD"))
						{
							await MainThread.InvokeOnMainThreadAsync(delegate
							{
								PasswortEntry.Text = pararr[1];
								PasswortEntry.TextColor = App.Black;
							});
						}
					}
					if (projectNr.Length > 0)
					{
						await MainThread.InvokeOnMainThreadAsync(delegate
						{
							ProjektNrEntry.Text = projectNr;
							ProjektNrEntry.TextColor = EntryfieldTextColor;
						});
					}
					else
					{
						string shorturl = buffer[0];
						string userguid = shorturl.Substring(shorturl.LastIndexOf('/') + 1);
						await App._todoService.HoleProjectIDOfShorturl(userguid);
						projectNr = App._todoService.GetRetString();
						if (projectNr.Length > 0)
						{
							await MainThread.InvokeOnMainThreadAsync(delegate
							{
								ProjektNrEntry.Text = projectNr;
								ProjektNrEntry.TextColor = EntryfieldTextColor;
							});
						}
					}
				}
				// The login runs and the order page opens whether or not a project number was
				// found. The entries are emptied afterwards on the main thread.
				await viewmodel.WorkLogin(false);
				MainThread.BeginInvokeOnMainThread(async delegate
				{
					BenutzernameEntry.Text = "";
					ProjektNrEntry.Text = "";
					ProjektNrEntry.TextColor = EntryfieldTextColor;
					PasswortEntry.Text = "";
					PasswortEntry.TextColor = EntryfieldTextColor;
					await Helpers.InAppNavigation.GotoMensaOrderPage();
				});
				return;
			}
			// In the plain-text form each login counts as the last ticket. Three or more parts
			// without a matching pair return silently, while two non-matching parts show an error.
			buffer = res.Split(new char[1] { ';' });
			if (buffer.Length >= 3)
			{
				if (buffer[1].ToUpperInvariant().StartsWith("PROJEKTNUMMER:") && buffer[2].ToUpperInvariant().StartsWith("TICKET="))
				{
					await SetProjektnummerUndTicket(buffer[1], buffer[2], true);
				}
				else if (buffer[2].ToUpperInvariant().StartsWith("PROJEKTNUMMER:") && buffer[1].ToUpperInvariant().StartsWith("TICKET="))
				{
					await SetProjektnummerUndTicket(buffer[2], buffer[1], true);
				}
				return;
			}
			if (buffer.Length >= 2)
			{
				if (buffer[0].ToUpperInvariant().StartsWith("PROJEKTNUMMER:") && buffer[1].ToUpperInvariant().StartsWith("TICKET="))
				{
					await SetProjektnummerUndTicket(buffer[0], buffer[1], true);
				}
				else if (buffer[1].ToUpperInvariant().StartsWith("PROJEKTNUMMER:") && buffer[0].ToUpperInvariant().StartsWith("TICKET="))
				{
					await SetProjektnummerUndTicket(buffer[1], buffer[0], true);
				}
				else
				{
					ErrorLogger.ShowErrorLogAsync(true, VorbestellAPPRes.login_nologinqrcode, "Handle_OnScanResultProjektNr", "LoginPage-3");
				}
				return;
			}
			// A URL without '?' is only handed to Data.SetUrl, and the user gets the "no login
			// code" message.
			if (res.ToUpperInvariant().StartsWith("HTTPS://") || res.ToUpperInvariant().StartsWith("HTTP://"))
			{
				Data.SetUrl(res);
				ErrorLogger.ShowErrorLogAsync(true, VorbestellAPPRes.login_nologinqrcode, "Handle_OnScanResultProjektNr", "LoginPage-4");
				return;
			}
			// Only text starting with "PROJEKTNUMMER:" (14 characters, any case) reaches this
			// point. Everything after the prefix is trimmed, so "Projektnummer: ABC12" gives
			// "ABC12".
			SetProjektnummer(res.Substring(14, res.Length - 14).Trim());
			MainThread.BeginInvokeOnMainThread(delegate
			{
				BenutzernameEntry.Text = "";
				PasswortEntry.Text = "";
			});
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLogAsync(true, ex.Message, "Handle_OnScanResultProjektNr", "LoginPage-6");
		}
	}

	/// <summary>
	/// true means scanning: the back tap closes the scanner, and Schalter_Off/Schalter_On are
	/// flipped for the bound views. The reader itself is made visible only when true; with false
	/// its IsVisible is not changed here. Without camera permission only the commands and flags
	/// change.
	/// </summary>
	public void ScanWindowOnOut(bool schalter)
	{
		try
		{
			if (schalter)
			{
				viewmodel.GoBackCommand = closescanview;
			}
			else
			{
				viewmodel.GoBackCommand = goBackCommand;
			}
			viewmodel.Schalter_On = !schalter;
			viewmodel.Schalter_Off = schalter;
			if (App.CameraPerm != PermissionStatus.Granted)
			{
				return;
			}
			if (ProjektNrScanView != null)
			{
				if (schalter)
				{
					ProjektNrScanView.IsVisible = schalter;
				}
			}
			else
			{
				ErrorLogger.ShowErrorLog(true, "ProjektNrScanView is null" + Environment.NewLine + "Anz=" + SLCamera.Children.Count(), "ScanWindowOnOut", "LoginPage");
			}
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(true, ex.Message, "ScanWindowOnOut", "LoginPage");
		}
	}

	/// <summary>
	/// Asks IImeiService for the camera right and opens the app settings if it is still missing.
	/// BarcodesLesen is set before the reader is shown, so the very first detected code is
	/// accepted.
	/// </summary>
	private void ShowScanView()
	{
		try
		{
			DependencyService.Get<IImeiService>().AskForCameraRightsIfNeeded();
			if (DependencyService.Get<IImeiService>().HasCameraRights())
			{
				BarcodesLesen = true;
				MakeProjectNrScanView(PNSView_WidthRequest, PNSView_HeightRequest);
				ScanWindowOnOut(schalter: true);
			}
			else
			{
				AppInfo.ShowSettingsUI();
			}
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(true, ex.Message, "ShowScanView", "LoginPage");
		}
	}

	public void GotoLoginPage()
	{
		try
		{
			ScanWindowOnOut(schalter: false);
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(true, ex.Message, "GotoLoginPage", "LoginPage");
		}
	}

	private void ScanProjektNr_Clicked(object sender, EventArgs e)
	{
		try
		{
			ShowScanView();
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(true, ex.Message, "ScanProjektNr_Clicked", "LoginPage");
		}
	}

	private void ShowPW_Clicked(object sender, EventArgs e)
	{
		try
		{
			// The first click reveals the password and shows the "hide" icon. The next click hides
			// it again and resets the counter to 0.
			if (Bearbeite_ShowPWClickCounter == 0)
			{
				Bearbeite_ShowPWClickCounter++;
				viewmodel.Ispassword = false;
				viewmodel.ShowpwImg = "noshowpw.png";
			}
			else
			{
				Bearbeite_ShowPWClickCounter = 0;
				viewmodel.Ispassword = true;
				viewmodel.ShowpwImg = "showpw.png";
			}
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(true, ex.Message, "ShowPW_Clicked", "LoginPage");
		}
	}

	/// <summary>
	/// Closes the scanner before navigating, so the back command is restored to the normal back
	/// action.
	/// </summary>
	public async void GotoMasterPage()
	{
		try
		{
			ScanWindowOnOut(schalter: false);
			await Helpers.InAppNavigation.GotoMainPage();
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(true, ex.Message, "GotoMasterPage", "LoginPage");
		}
	}

	/// <summary>
	/// The AppShell flag prevents a second navigation while the order page is already marked as
	/// open. The flag is not reset in this page.
	/// </summary>
	public void GotoMensaOrderPage()
	{
		try
		{
			if (!AppShell.MensaOrderPage_IsOpen)
			{
				AppShell.MensaOrderPage_IsOpen = true;
				Shell.Current?.GoToAsync("MensaOrderPage");
			}
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(true, ex.Message, "GotoMensaOrderPage", "LoginPage");
		}
	}

	/// <summary>
	/// Looks at the character just at the cursor index and removes it when it is one of the
	/// characters in the pattern. For example, "ab;c" with the cursor at 2 becomes "ab" + "c" =
	/// "abc", and the cursor is put back at 2. Empty text, or a cursor at the end, leaves the text
	/// as it is.
	/// </summary>
	private void OnUserNameTextChanged(object sender, TextChangedEventArgs e)
	{
		try
		{
			Entry entry = (Entry)sender;
			if (entry.Text.Length <= 0 || entry.CursorPosition >= entry.Text.Length)
			{
				return;
			}
			int curpos = entry.CursorPosition;
			string oldText = entry.Text;
			if (Regex.IsMatch(oldText[curpos].ToString(), "[\\\\/:*?\"<>''|;!§$%&]$"))
			{
				if (entry.CursorPosition == 0)
				{
					entry.Text = oldText.Substring(entry.CursorPosition + 1, oldText.Length - entry.CursorPosition - 1);
				}
				else if (entry.CursorPosition == oldText.Length - 1)
				{
					entry.Text = oldText.Remove(entry.CursorPosition);
				}
				else
				{
					entry.Text = oldText.Remove(entry.CursorPosition) + oldText.Substring(entry.CursorPosition + 1, oldText.Length - entry.CursorPosition - 1);
				}
			}
			entry.CursorPosition = curpos;
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(true, ex.Message, "OnUserNameTextChanged", "LoginPage");
		}
	}

	private void AngemeldetNewSwitch_Clicked(object sender, EventArgs e)
	{
		try
		{
			viewmodel.Angemeldet_bleiben = !viewmodel.Angemeldet_bleiben;
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(true, ex.Message, "AngemeldetNewSwitch_Clicked", "LoginPage");
		}
	}

	private void PWVergessen_Button_Clicked(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Builds the page tree in code with name-based bindings to LoginViewModel. The Grid's children
	/// draw in order, so the back image sits above the scrolling content and the background. The
	/// Schalter_Off frame shows while scanning and the Schalter_On parts show otherwise.
	/// </summary>
	private View BuildContent()
	{
		var background = new Image { Aspect = Aspect.AspectFill };
		background.SetBinding(Image.SourceProperty, nameof(LoginViewModel.BackgroundImage));
		var goToMainTap = new TapGestureRecognizer();
		goToMainTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(LoginViewModel.GoToMainCommand));
		// "." binds the command parameter to the binding context itself, which is the view model.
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
		projectRow.SetBinding(VisualElement.IsVisibleProperty, nameof(LoginViewModel.SKNR_Button_OnOff));
		var projectLabel = new Label();
		projectLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(LoginViewModel.SKNR_Button_OnOff));
		var switchOnRow = new FlexLayout { Direction = FlexDirection.Row };
		switchOnRow.SetBinding(VisualElement.IsVisibleProperty, nameof(LoginViewModel.Schalter_On));

		var projectEntry = new Entry();
		projectEntry.SetBinding(FlexLayout.BasisProperty, nameof(LoginViewModel.ProEntryBasis));
		// The project, user and password entries are bound two-way by default, so typed text
		// reaches Projektnummer, Benutzername and Passwort in the view model.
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
		passwordEntry.SetBinding(Entry.IsPasswordProperty, nameof(LoginViewModel.Ispassword));
		passwordEntry.SetBinding(Entry.TextProperty, nameof(LoginViewModel.Passwort));

		var showPasswordButton = new ImageButton();
		showPasswordButton.SetBinding(ImageButton.SourceProperty, nameof(LoginViewModel.ShowpwImg));

		var switchImage = new Image();
		switchImage.SetBinding(Image.SourceProperty, nameof(LoginViewModel.SwitchIMG));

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
		loginButton.SetBinding(VisualElement.IsEnabledProperty, nameof(LoginViewModel.EnableAnmeldebutton));

		content.Children.Add(heading);
		content.Children.Add(switchOffFrame);
		content.Children.Add(switchOnFrame);
		content.Children.Add(projectNumberButton);
		content.Children.Add(entryFrame);
		content.Children.Add(loginButton);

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

    #region "overrides"
    /// <summary>
    /// The view model is initialized before the query values are copied into it, so Initialize
    /// cannot overwrite them. The layout then runs with the page's own Width/Height. A project
    /// number waiting in AppShell is applied last and starts a login at once, with Item2 used as
    /// the project number and Item1 as the ticket.
    /// </summary>
    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            // The view model is initialized before its fields are set.
            await viewmodel.Initialize();
            _Benutzername = xBenutzername ?? "";
            viewmodel!.Benutzername = _Benutzername;
            tProjektNr = Projektnr ?? "";
            viewmodel.Projektnummer = tProjektNr;
            // Staysigned is forced to "true", so Convert.ToBoolean always yields true here and
            // "stay logged in" starts ticked.
            Staysigned = "true";
            StayLogin = Convert.ToBoolean(Staysigned ?? "true");
            viewmodel.Angemeldet_bleiben = StayLogin;

            width = Width;
            height = Height;

            _visual = "Microsoft.Maui.Controls.VisualMarker+MaterialVisual";
            EntryfieldTextColor = DictionaryHelper.GetColor(this, "EntryfieldTextColor");

            SetupPortraitLayout();

            if (AppShell.PNR_anstehend)
            {
                ValueTuple<string, string> a = AppShell.GetPNRAnstehend();
                await SetProjektnummerUndTicket(a.Item2, a.Item1, true);
            }
        }
        catch (Exception e) { ErrorLogger.ShowErrorLogAsync(true, e.Message, nameof(OnAppearing), nameof(LoginPage)); }
    }
    /// <summary>
    /// Both orientations share one layout routine. When the permission is still Unknown, the check
    /// is started here.
    /// </summary>
    async void UpdateLayout() {
        try {
            if (orientation == (int)App.DeviceOrientations.Landscape)
                SetupPortraitLayout();
            else SetupPortraitLayout();

            if (App.CameraPerm == PermissionStatus.Unknown)
            {
                // When the service already reports the camera right, the awaited call finishes
                // synchronously. App.CameraPerm is then Granted by the next line and the reader is
                // built at once. If a prompt is needed, the value arrives later and the reader is
                // built on a later layout or scan.
                CheckCameraPermission();
                if (App.CameraPerm == PermissionStatus.Granted)
                {
                    MakeProjectNrScanView(PNSView_WidthRequest, PNSView_HeightRequest);
                    viewmodel.SKNR_Button_OnOff = true;
                }
            }
        }
        catch (Exception ex) { ErrorLogger.ShowErrorLogAsync(true, ex.Message, nameof(UpdateLayout), nameof(LoginPage)); }
    }
#endregion
}
