using VorbestellAPP.Resources;
using VorbestellAPP.ViewModels;

using Mopups.Pages;



namespace VorbestellAPP.Views;

public partial class ErklaerungLoginPage : PopupPage
{
	/// <summary>
	/// Created per page instance and exposed as a public field.
	/// </summary>
	public ErklaerungLoginViewModel viewmodel = new ErklaerungLoginViewModel();

	public ErklaerungLoginPage() 
	{
		// BV1 and ErklaerungLogin are created here, so the colour and text setup must come after
		// this call.
		InitializeComponent();

		// Hintergrund Farbe, zugleich auch Transparenz ! Eigene Code
        BV1.BackgroundColor = Color.FromArgb("#66000000");

        // Alle Sprachen Labels aufbereiten !
        Init_ErklaerungLogin(16);

    }


    // ***********************************************
    // Alle Sprachen Labels aufbereiten !
    // ***********************************************

    /// <summary>
    /// Alle Sprachen Strings für ErklaerungLogin Label
    /// </summary>
    private void Init_ErklaerungLogin(double _fontsize)
	{

		// Autorisierung Parameter Eingabe 
		ErklaerungLogin.Text = VorbestellAPPRes.login_erklaer1;
        // The size is passed in by the caller; the constructor uses 16 for the whole popup.
        ErklaerungLogin.FontSize = _fontsize;
        ErklaerungLogin.TextColor = Colors.White;

    }



    // ***********************************************
    // Close Button Popup 
    // ***********************************************

    /// <summary>
    ///  Close Button Popup Event
    /// </summary>
    private void OnClose(System.Object? sender, System.EventArgs e)
    {
        // The returned task is not awaited, so the handler returns before the animated pop
        // finishes and any failure from PopAsync goes unobserved.
        Mopups.Services.MopupService.Instance.PopAsync(true);
    }


}
