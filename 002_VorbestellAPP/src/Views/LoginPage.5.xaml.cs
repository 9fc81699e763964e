using VorbestellAPP.Resources;
using VorbestellAPP.ViewModels;

namespace VorbestellAPP.Views;

public partial class LoginPage : ContentPage
{
    async Task ExecuteScanQRCoded()
    {
        try
        {
            ShowScanView();
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, nameof(ExecuteScanQRCoded), nameof(LoginPage));
        }
    }
    #region "overrides"
    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            // Initialize must run before the view model is used; the null-forgiving access below
            // assumes it sets viewmodel.
            Initialize();
            // Missing navigation values become empty strings so the view model fields never
            // receive null.
            _Benutzername = xBenutzername ?? "";
            viewmodel!.Benutzername = _Benutzername;
            tProjektNr = Projektnr ?? "";
            viewmodel.Projektnummer = tProjektNr;
            // Staysigned is always set to "true" here, so the null fallback in the next line never
            // applies and the checkbox always starts checked on each appearance.
            Staysigned = "true";
            StayLogin = Convert.ToBoolean(Staysigned ?? "true");
            viewmodel.Angemeldet_bleiben = StayLogin;
        }
        catch (Exception e) { ErrorLogger.ShowErrorLogAsync(true, e.Message, nameof(OnAppearing), nameof(LoginPage)); }
    }
    async void PasswortVergessen_Clicked(System.Object sender, System.EventArgs e)
    {
        try
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                ErrorLogger.ShowError("", VorbestellAPPRes.error_nointernet);
                return;
            }

        }
        catch (Exception ex) { ErrorLogger.ShowErrorLogAsync(true, ex.Message, nameof(PasswortVergessen_Clicked), nameof(LoginPage)); }
    }
    async void UpdateLayout() {
        try {
            if (orientation == 1)
                SetupPortraitLayout();
            else SetupPortraitLayout();

            // Only an Unknown status triggers a check; once it is Granted or Denied, this block is
            // skipped on later layout updates.
            if (App.CameraPerm == PermissionStatus.Unknown)
            {
                CheckCameraPermission();
                // The status is read right after CheckCameraPermission returns, without awaiting
                // it.
                if (App.CameraPerm == PermissionStatus.Granted)
                {
                    MakeProjectNrScanView(PNSView_WidthRequest, PNSView_HeightRequest);
                    viewmodel.SKNR_Button_OnOff = true;
                }
            }
        }
        catch (Exception ex) { ErrorLogger.ShowErrorLogAsync(true, ex.Message, nameof(UpdateLayout), nameof(LoginPage)); }
    }
}
#endregion
