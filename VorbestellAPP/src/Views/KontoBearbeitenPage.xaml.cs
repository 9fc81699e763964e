/*
 * Code-behind for a popup page that binds its view model; the order constructor copies the order's
 * Guid and project number and hides the account info.
 */
using VorbestellAPP.ViewModels;

namespace VorbestellAPP.Views;

public partial class KontoBearbeitenPage
{
    /// <summary>
    /// Created with the page and used as the binding context by both constructors.
    /// </summary>
    public KontoBearbeitenViewModel viewmodel = new KontoBearbeitenViewModel();
    public KontoBearbeitenPage()
    {
        InitializeComponent();
        BindingContext = viewmodel;
    }

    public KontoBearbeitenPage(Ess_order x)
    {
        InitializeComponent();
        viewmodel.Guid = x.Guid;
        viewmodel.ProjectNr = x.pnr;
        viewmodel.IsVisibleKontoinfo = false;
        BindingContext = viewmodel;
    }

    void OnClose(object sender, EventArgs e)
    {
        // Closes the topmost popup via Mopups without awaiting it.
        Mopups.Services.MopupService.Instance.PopAsync();
    }
}
