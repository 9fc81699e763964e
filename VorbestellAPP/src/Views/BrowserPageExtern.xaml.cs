/*
 * Hosts a web view bound to a BrowserExternModel and shows a busy indicator from construction
 * until a navigation reports a result. Layout changes recompute the page size in physical pixels,
 * pick a larger image scale on tall screens, and convert the size back to device-independent units
 * for the web view. Shell-wide flags coordinate navigation: the close action opens MensaOrderPage
 * only while its flag is false, and leaving this page clears its own flag. The view model is
 * initialized each time the page appears.
 */
using VorbestellAPP.Resources;
using VorbestellAPP.ViewModels;
namespace VorbestellAPP.Views
{
    public partial class BrowserPageExtern : ContentPage
    {
        public BrowserExternModel viewmodel = new();
        int orientation = (int)App.DeviceOrientations.Portrait; // 0=Protrait, 1=Landscape
        /// <summary>
        /// Last accepted size in pixels, not device-independent units; it starts at zero and
        /// changes only when both layout sizes are positive.
        /// </summary>
        double width = 0;
        double height = 0;
        public BrowserPageExtern()
        {
            try
            {
                this.InitializeComponent();
                this.BindingContext = viewmodel;
                this.Title = App.DefaultTitel;
                ExternActInd.IsVisible = true;
                this.ExternActInd.IsRunning = true;
            }
            catch (Exception e)
            {
                // Errors during construction are logged instead of rethrown, so the page can still
                // be created if, for example, binding fails.
                ErrorLogger.ShowErrorLog(true, e.Message, "BrowserPageExtern", "Konstruktor");
            }
        }
        //################################################################################
        async void OnNavigating(object? sender, WebNavigatingEventArgs e)
        {
            try
            {
                if (sender == null)
                {
                    // A missing sender is reported to the user as a network error.
                    ErrorLogger.ShowErrorLogAsync(true, VorbestellAPPRes.error_nonetwork, "OnNavigating", "BrowserPageExtern1");
                }
                else
                {
                   if (sender is WebView view)
                    {
                        // Reads the page's current address through JavaScript, so each navigation
                        // event waits for a script round trip.
                        string url = await view.EvaluateJavaScriptAsync("window.location.href");
                        if (!string.IsNullOrEmpty(url) && url.Contains("about:blank"))
                        {
                            return;
                        }
                    } 
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLogAsync(true, ex.Message, "OnNavigating", "BrowserPageExtern2");
            }
        }
        //################################################################################
        public void CloseWebView_Clicked()
        {
            try
            {
                // The flag is set before navigating so that repeated taps push MensaOrderPage only
                // once.
                if (AppShell.MensaOrderPage_IsOpen == false)
                {
                    AppShell.MensaOrderPage_IsOpen = true;
                    Shell.Current?.GoToAsync("MensaOrderPage");
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "CloseWebView_Clicked", "BrowserPageExtern");
            }
        }
        //################################################################################
        public void BackToBestellseite_Clicked()
        {
           webView.GoBack();
        }
        //################################################################################
        public async void OnNavigated(object? sender, WebNavigatedEventArgs e)
        {
            try
            {
                switch (e.Result)
                {
                    case WebNavigationResult.Success:
                        break;
                    case WebNavigationResult.Failure:
                        break;
                    case WebNavigationResult.Cancel:
                        break;
                    case WebNavigationResult.Timeout:
                        break;
                }

                // The indicator is hidden after every navigation result, whether it is success,
                // failure, cancellation or timeout.
                if (sender != null)
                {
                    ExternActInd.IsRunning = false;
                    ExternActInd.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "OnNavigated", "BrowserPageExtern");
            }
        }
        //################################################################################
        protected override async void OnAppearing()
        {
            // The view model is initialized before the base appearing logic runs.
            await viewmodel.Initialize();
            base.OnAppearing();
        }
        //################################################################################
        protected override void OnDisappearing()
        {
            // Clears the shell flag so the page is no longer marked as open.
            AppShell.BrowserPageExtern_IsOpen = false;
            base.OnDisappearing();
        }
        //##############################################################
        protected override void OnSizeAllocated(double width, double height)
        {
            try
            {
                base.OnSizeAllocated(width, height);
                orientation = width > height ? (int)App.DeviceOrientations.Landscape : (int)App.DeviceOrientations.Portrait;
                // On iOS the width is multiplied by App.ScreenScale, so 390 at scale 3 gives 1170.
                // Other platforms use the stored screen size, with height and width swapped in
                // landscape.
                double Xscale = DeviceHelper.BSIsIOS() ? (App.ScreenScale * width) : ((orientation == (int)App.DeviceOrientations.Landscape) ? App.ScreenHeight : App.ScreenWidth);
                double Yscale = DeviceHelper.BSIsIOS() ? (App.ScreenScale * height) : ((orientation == (int)App.DeviceOrientations.Landscape) ? App.ScreenWidth : App.ScreenHeight);



                if (Xscale != this.width || Yscale != this.height)
                {
                    if (width > 0 && height > 0)
                    {
                        this.width = Xscale;
                        this.height = Yscale;
                        // ImgScale is only raised here; it is never set back on a smaller size.
                        if (this.height >= 900)
                        {
                            viewmodel.ImgScale = "6";
                        }
                    }
                }
                var density = DeviceDisplay.MainDisplayInfo.Density;
                // Converts pixels back by display density, so 1170 / 3 gives 390. With no accepted
                // size yet, both requests are 0.
                webView.HeightRequest = Math.Truncate(this.height / density);
                webView.WidthRequest = Math.Truncate(this.width / density);

            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "OnSizeAllocated", "BrowserPageExtern");
            }
        }
    }
}
