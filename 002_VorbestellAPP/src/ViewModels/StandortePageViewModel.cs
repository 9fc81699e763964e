namespace VorbestellAPP.ViewModels
{
    /// <summary>
    /// Locations page. All behavior comes from ViewPickerModelBase.
    /// </summary>
    public class StandortePageViewModel : ViewPickerModelBase
    {
        public StandortePageViewModel() : base() { }
    }
}
