/*
 * Android implementation of IImeiService covering camera permission checks and requests, the
 * version name of a fixed package, and the screen size in pixels stored on App. Init stores a
 * context in a static field that HasCameraRights, GetVersion and ChangeScreenSize read. Before
 * Init, HasCameraRights reports true, GetVersion returns its built-in default and ChangeScreenSize
 * does nothing. ShowRequestAccessForMediaTypeVideo walks the login page's layout by element name
 * and copies the permission state into the page's LoginViewModel.
 */
using VorbestellAPP.Models;
using Microsoft.Maui.Platform;
using VorbestellAPP.ViewModels;

namespace VorbestellAPP.Android
{
    public class ImeiService : Java.Lang.Object, IImeiService
    {
        private static global::Android.Content.Context _context;

        public static void Init(global::Android.Content.Context context)
        {
            _context = context;
        }

        public void ShowRequestAccessForMediaTypeVideo()
        {
            try
            {
                // The BaseType test passes only when the main page's class derives directly from
                // Shell.
                if (HasCameraRights() && Application.Current.MainPage != null && Application.Current.MainPage.GetType().BaseType == typeof(Microsoft.Maui.Controls.Shell))
                {
                    if (((Shell)Application.Current.MainPage).CurrentPage.GetType() == typeof(VorbestellAPP.Views.LoginPage))
                    {
                        // The hard casts throw if the page content is not a StackLayout or its
                        // binding context is not a LoginViewModel, and the catch logs that. A
                        // missing SLContent, LoginInnerGrid, FLA1 or SKNr_Button ends the walk
                        // without any change.
                        StackLayout? sl = (StackLayout)((VorbestellAPP.Views.LoginPage)((Shell)Application.Current.MainPage).CurrentPage).Content;
                        if (sl != null)
                        {
                            StackLayout? content = sl.FindByName<StackLayout>("SLContent");
                            if (content != null)
                            {
                                Frame? innerGrid = content.FindByName<Frame>("LoginInnerGrid");
                                if (innerGrid != null)
                                {
                                    FlexLayout? flexLayout = innerGrid.FindByName<FlexLayout>("FLA1");
                                    if (flexLayout != null)
                                    {
                                        // Reaching this point already required HasCameraRights to
                                        // be true, so the flag is set from a second, fresh check.
                                        if (flexLayout.FindByName<ImageButton>("SKNr_Button") != null)
                                        {
                                            ((LoginViewModel)sl.BindingContext).SKNR_Button_OnOff = HasCameraRights();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(false, ex.Message, "ShowRequestAccessForMediaTypeVideo", "ImeiService_Android");
            }
        }

        public async Task<bool> CameraRightsNotDetermined()
        {
            try
            {
                // Asks only when the permission is missing and no rationale should be shown. It
                // returns true once the prompt has finished, whatever the user chose. It returns
                // false when nothing was asked or the request threw.
                if (!(HasCameraRights()) && !Permissions.ShouldShowRationale<Permissions.Camera>())
                {
                    await Permissions.RequestAsync<Permissions.Camera>();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(false, ex.Message, "CameraRightsNotDetermined", "ImeiService_Android");
            }
            return false;
        }

        public async Task<bool> AskForCameraRightsIfNeeded()
        {
            try
            {
                // Unlike CameraRightsNotDetermined, this asks whenever the permission is missing,
                // ignoring the rationale state. A true result means a request was made, not that
                // it was granted.
                if (!HasCameraRights())
                {
                    await Permissions.RequestAsync<Permissions.Camera>();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(false, ex.Message, "AskForCameraRightsIfNeeded", "ImeiService_Android");
            }

            return false;
        }

        public bool HasCameraRights()
        {
            // Defaults to true, so the permission counts as granted when there is no context or
            // the check throws.
            bool bSuccess = true;
            if (_context != null)
            {
                try
                {
                    bSuccess = AndroidX.Core.Content.ContextCompat.CheckSelfPermission(_context, global::Android.Manifest.Permission.Camera) == global::Android.Content.PM.Permission.Granted;
                }
                catch (Exception ex)
                {
                    ErrorLogger.ShowErrorLog(false, ex.Message, "HasCameraRights", "ImeiService_Android");
                }
            }

            return bSuccess;
        }

        [Obsolete]
        public string GetVersion()
        {
            // Returned when there is no context or the package lookup throws.
            string strVersionNr = "1.0.78";
            try
            {
                if (_context != null)
                {
                    // Looks up the package by this fixed id, not by the context's own package
                    // name.
                    strVersionNr = _context.PackageManager.GetPackageInfo("com.CaldeNix.lunch_time", global::Android.Content.PM.PackageInfoFlags.MatchAll).VersionName;
                }
            }
            catch(Exception ex)
            {
                ErrorLogger.ShowErrorLog(false, ex.Message, "GetVersion", "ImeiService_Android");
            }


            return strVersionNr;
        }

        public int GetBuild()
        {
            return 1;
        }

        public void SetStatusBarColors()
        {
        }

        public void ChangeScreenSize()
        {
            if (_context != null)
            {
                // Stores raw pixels. GetScreenHeightWidth in MensaGetSetService divides by a
                // density instead.
                App.ScreenWidth = _context.Resources.DisplayMetrics.WidthPixels;
                App.ScreenHeight = _context.Resources.DisplayMetrics.HeightPixels;
            }
        }
    }
}
