/*
 * A popup page that shows a web view under a push message title and a two-line user header with an
 * avatar. The second constructor fills one view model from two stored JSON strings: layout values
 * under a fixed key, and profile data under the customer's key. It then sets the message as the
 * title. The navigation handler records the first real page address and its domain in shared App
 * fields, and reports a navigation to an error page. Exceptions in each method go to ErrorLogger
 * instead of being rethrown.
 */
using Mopups.Pages;
using Microsoft.Maui.Controls.Shapes;

namespace VorbestellAPP.Views;

public partial class BrowserPopupPage : PopupPage
{
    /// <summary>
    /// Created when the field is initialised, so both constructors bind the same instance before or
    /// after InitializeComponent.
    /// </summary>
    public ViewModels.BrowserPopupViewModel viewmodel=new ViewModels.BrowserPopupViewModel();

	public BrowserPopupPage()
	{
        try
        {
            InitializeComponent();
            BindingContext = viewmodel;
        }
        catch (Exception ex)
        {
            // A failure here is only logged, so the page may still open without its XAML content.
            ErrorLogger.ShowErrorLog(true, ex.Message, "BrowserPopupPage", "Konstruktor1");
        }
	}


    public BrowserPopupPage(string message, string customer_guid)
	{
        try
        {
            InitializeComponent();
            BindingContext = viewmodel;

            Helpers.SerializeJsonData<MensaOrderPageFormParams> deserializedMakeOrderPageFormParamsData = null;


            // Layout values are copied only when the stored string, its wrapper and the parsed
            // object all exist; otherwise the view model keeps its defaults.
            string profileOrderPageFormParamsJsonDataString = Helpers.DictionaryHelper.GetValueOfKey("MakeOrderPageFormParams");
            if (!string.IsNullOrEmpty(profileOrderPageFormParamsJsonDataString))
            {
                deserializedMakeOrderPageFormParamsData = new Helpers.SerializeJsonData<MensaOrderPageFormParams>(profileOrderPageFormParamsJsonDataString);
                if (deserializedMakeOrderPageFormParamsData != null)
                {
                    if (deserializedMakeOrderPageFormParamsData.deserializedData != null)
                    {
                        viewmodel.FZUserLB = deserializedMakeOrderPageFormParamsData.deserializedData.FZUserLB;
                        viewmodel.FZUserLB2 = deserializedMakeOrderPageFormParamsData.deserializedData.FZUserLB2;
                        viewmodel.WidthRequestDefaultButton = deserializedMakeOrderPageFormParamsData.deserializedData.WidthRequestDefaultButton;

                    }
                }
            }

            // The same variable is reused for the profile string stored under the customer's key.
            profileOrderPageFormParamsJsonDataString = Helpers.DictionaryHelper.GetValueOfKey(customer_guid);
            if (!string.IsNullOrEmpty(profileOrderPageFormParamsJsonDataString))
            {
                profileOrderPageFormParamsJsonDataString = Helpers.DiverseHelpers.ParceProfileData(profileOrderPageFormParamsJsonDataString);
                // Line breaks are turned into spaces, so the text handed to the deserializer is a
                // single line.
                profileOrderPageFormParamsJsonDataString = profileOrderPageFormParamsJsonDataString.Replace('\n', ' ');
                profileOrderPageFormParamsJsonDataString = profileOrderPageFormParamsJsonDataString.Replace('\r', ' ');

                Helpers.SerializeJsonData<Ess_order> deserializedData = new Helpers.SerializeJsonData<Ess_order>(profileOrderPageFormParamsJsonDataString);
                if (deserializedData != null && deserializedData.deserializedData != null)
                {
                    
                    // If any of customer name, short location or location name is missing, the
                    // header falls back to user and pnr; classname is not checked.
                    if (deserializedData.deserializedData.customername == null || deserializedData.deserializedData.locationshort == null || deserializedData.deserializedData.locationname == null)
                    {
                        viewmodel.UserZeile1 = deserializedData.deserializedData.user;
                        viewmodel.UserZeile2 = deserializedData.deserializedData.pnr;
                    }
                    else
                    {
                        viewmodel.UserZeile1 = deserializedData.deserializedData.customername;
                        // Example: a 30-character location name shows the short form plus class,
                        // while one of 25 or fewer shows the full name.
                        if (deserializedData.deserializedData.locationname.Length > 25)
                        {
                            viewmodel.UserZeile2 = deserializedData.deserializedData.locationshort + " " + deserializedData.deserializedData.classname;
                        }
                        else
                            viewmodel.UserZeile2 = deserializedData.deserializedData.locationname + " " + deserializedData.deserializedData.classname;
                    }
                    
                    if (deserializedData.deserializedData.profilimage != null)
                    {
                        // An avatar is set only for a non-empty value without "File:" that passes
                        // the base64 check; otherwise AvatarSource stays unchanged.
                        if (!deserializedData.deserializedData.profilimage.Contains("File:") && (deserializedData.deserializedData.profilimage.Length > 0))
                        {
                            if (Helpers.CheckFunctions.CheckIfBase64String(deserializedData.deserializedData.profilimage))
                            {
                                try
                                {
                                    byte[] Base64Stream = Convert.FromBase64String(deserializedData.deserializedData.profilimage);

                                    // The factory creates a new stream over the same decoded bytes
                                    // each time the image is loaded; a decode failure falls back
                                    // to avatar.png.
                                    viewmodel.AvatarSource = ImageSource.FromStream(() => new MemoryStream(Base64Stream));
                                }
                                catch (Exception)
                                {
                                    viewmodel.AvatarSource = "avatar.png";
                                }
                            }
                        }
                    }
                }
            }
            viewmodel.Pushmessagetitel = message;
            BindingContext = viewmodel;
        }
        catch(Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "BrowserPopupPage", "Konstruktor2");
        }
    }

    private void OnClose(object sender, EventArgs e)
    {
        // The animated pop is not awaited, so the handler returns before the popup has closed.
        Mopups.Services.MopupService.Instance.PopAsync(true);

    }

    private async void OnNavigating(object sender, WebNavigatingEventArgs e)
	{
        try
        {
            if (sender != null)
            {
                // Reads the web view's current address by script, separately from the target
                // address in e.Url.
                string currentUrl = await ((WebView)sender).EvaluateJavaScriptAsync("window.location.href");

                if (currentUrl != null)
                {
                    if (currentUrl.Contains("about:blank"))
                    {
                        return;
                    }
                    else
                    {
                        // Each App field is set only while it is still empty, so the first
                        // recorded page and domain are kept and about:blank is never stored.
                        if (App.XBrowserPage.Equals(String.Empty))
                        {
                            App.XBrowserPage = currentUrl;
                        }
                        if (App.XDomainName.Equals(String.Empty))
                        {
                            App.XDomainName = App.GetDomainName(currentUrl);
                        }
                    }
                }


                if (e.Url != null)
                {
                    if (e.Url.Contains("Error.html"))
                    {
                        // The error is shown, but the handler still goes on to the checks below.
                        ErrorLogger.ShowError("", VorbestellAPP.Resources.VorbestellAPPRes.error_showwebside);
                    }

                    // Blob, data-image, about:blank and "Url:" targets end the handler before any
                    // domain lookup.
                    if (e.Url.Contains("blob:") || e.Url.Contains("Url:") || e.Url.Contains("about:blank") || e.Url.Contains("data:image"))
                    {
                        return;
                    }
                    else
                    {
                        // Addresses containing data:application are also kept out of the domain
                        // lookup.
                        if (!e.Url.Contains("data:application"))
                        {
                            App.GetDomainName(e.Url);
                        }
                    }
                }
            }
            else
            {
                // A null sender is reported with the no-network message.
                ErrorLogger.ShowErrorLog(true, VorbestellAPP.Resources.VorbestellAPPRes.error_nonetwork, "OnNavigating", "BrowserPopupPage1");
            }
        }
        catch(Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnNavigating", "BrowserPopupPage2");
        }
    }
}
