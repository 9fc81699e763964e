/*
 * Popup page for managing an avatar, which keeps the app-wide screen size in step with rotation.
 * The parameter constructor decodes a Base64 profile image into the view model or falls back to
 * "avatar.png", then binds the view model. OnSizeAllocated works out the orientation from the
 * allocated width and height. It then swaps App.ScreenWidth and App.ScreenHeight on rotation, or
 * rereads the Android display metrics once the device idiom has changed, and stores the resulting
 * size in _width and _height.
 */
using Android.Content;
using Mopups.Pages;
using VorbestellAPP.Helpers;

namespace VorbestellAPP.Views;

public partial class AvatarVerwaltenPage : PopupPage
{
    public double _width = 0;
    public double _height = 0;
    private int orientation = (int)App.DeviceOrientations.Portrait;   //0:= portrait, 1: = landscape
    /// <summary>
    /// Orientation at the last applied swap; the first allocation copies the current orientation
    /// here, so no swap happens at startup.
    /// </summary>
    private int last_orientation = (int)App.DeviceOrientations.Portrait;
    public VorbestellAPP.ViewModels.AvatarVerwaltenViewModel viewmodel = new VorbestellAPP.ViewModels.AvatarVerwaltenViewModel();
    private bool orientation_changed = false;
    private Microsoft.Maui.Devices.DeviceIdiom xdevice = Microsoft.Maui.Devices.DeviceInfo.Idiom;
    private bool deviceIdiom_changed = false;
    private bool firstround = true;

    public AvatarVerwaltenPage()
    {
        this.InitializeComponent();
        viewmodel.ImgScale = 1.5;
        this.BindingContext = viewmodel;

        if (DeviceHelper.BSIsIOS())
        {
            ButNewImage.BackgroundColor = Colors.Azure;
            ButDeleteImage.BackgroundColor = Colors.Azure;
        }
    }

    public AvatarVerwaltenPage(SendAvatarCommandPars x)
    {
        InitializeComponent();
        try
        {
            if (DeviceHelper.BSIsIOS())
            {
                ButNewImage.BackgroundColor = Colors.Azure;
                ButDeleteImage.BackgroundColor = Colors.Azure;
            }

            viewmodel.AvatarCommandPars = x;
            // Values containing "File:" and empty strings go straight to the default image; only
            // other strings are checked as Base64.
            if (!x.profilimage.Contains("File:") && (x.profilimage.Length > 0))
            {

                if (CheckFunctions.CheckIfBase64String(x.profilimage))
                {
                    try
                    {
                        byte[] Base64Stream = Convert.FromBase64String(x.profilimage);
                        // The factory opens a new MemoryStream over the same decoded bytes on each
                        // call, so the image source can read the image more than once.
                        viewmodel.Profilimage = ImageSource.FromStream(() => new MemoryStream(Base64Stream));
                    }
                    catch (Exception)
                    {
                        viewmodel.Profilimage = "avatar.png";
                    }
                }
                else viewmodel.Profilimage = "avatar.png";
            }
            else
            {
                viewmodel.Profilimage = "avatar.png";
            }
            // This constructor scales the image to 0.8, where the parameterless one uses 1.5.
            viewmodel.ImgScale = 0.8;
            this.BindingContext = viewmodel;
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "AvatarVerwaltenPage", "Konstruktor2");
        }
    }

    private void OnClose(System.Object sender, System.EventArgs e)
    {
        Mopups.Services.MopupService.Instance.PopAsync();
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        try
        {
            base.OnSizeAllocated(width, height);
            // A negative height is skipped after the base call, so orientation state only changes
            // on real sizes.
            if (height < 0) return;

            orientation = (width > height) ? (int)App.DeviceOrientations.Landscape : (int)App.DeviceOrientations.Portrait;
            // Example: a first allocation of 800 by 400 gives landscape for both values, so
            // orientation_changed stays false.
            if (firstround) last_orientation = orientation;
            firstround = false;

            // orientation_changed stays set until the swap below has used it; deviceIdiom_changed
            // stays true once set, because nothing here resets it.
            if (!orientation_changed)
                orientation_changed = (orientation != last_orientation);

            if (!deviceIdiom_changed)
                deviceIdiom_changed = (xdevice != Microsoft.Maui.Devices.DeviceInfo.Idiom);

            // Because the flag is never cleared, every later allocation rereads the display
            // metrics once the idiom has changed.
            if (deviceIdiom_changed)
            {
                xdevice = Microsoft.Maui.Devices.DeviceInfo.Idiom;
                Context c = global::Android.App.Application.Context;
                App.ScreenWidth = c.Resources.DisplayMetrics.WidthPixels;
                App.ScreenHeight = c.Resources.DisplayMetrics.HeightPixels;
            }

            //Device wurde gedreht!!!  - Deskop/Android
            if (orientation_changed)
            {
                //Breite und Hoehe vertauscht
                if (!deviceIdiom_changed)
                {
                    // Example: 1080 by 2400 becomes 2400 by 1080 after turning to landscape; the
                    // swap is skipped when the metrics were just reread.
                    float ScreenHold = App.ScreenHeight;
                    float ScreenWidthHold = App.ScreenWidth;
                    App.ScreenWidth = ScreenHold ;
                    App.ScreenHeight = ScreenWidthHold;
                }
                last_orientation = orientation;
                orientation_changed = false;
            }

            // On iOS the allocated size is scaled by App.ScreenScale; on other platforms the
            // stored screen values are used directly.
            double w = DeviceHelper.BSIsIOS()? App.ScreenScale * width : App.ScreenWidth;
            double h = DeviceHelper.BSIsIOS()? App.ScreenScale * height : App.ScreenHeight;

            _width = w;
            _height = h;
        }
        catch (Exception ex2)
        {
            ErrorLogger.ShowErrorLog(true, ex2.Message, "OnSizeAllocated", "AvatarVerwaltenPage");
        }

    }
}
