namespace VorbestellAPP.ViewModels
{
    /// <summary>
    /// Locations page. All behavior comes from CoreBaseViewModel.
    /// </summary>
    public class StandortePageViewModel : VorbestellApp.Core.CoreBaseViewModel
    {
        public StandortePageViewModel() : base() { }
    }
}
