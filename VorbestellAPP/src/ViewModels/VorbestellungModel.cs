/*
 * Exposes the address from Data.GetURL as a web view source, read once at construction, and as a
 * command that reads it again and opens it through Launcher on each run.
 */
using VorbestellAPP;
using System.Windows.Input; // für ICommand

namespace VorbestellAPP.ViewModels
{
    class VorbestellungModel : VorbestellApp.Core.CoreBaseViewModel
    {
        public ICommand OpenWebCommand { get; }
        public UrlWebViewSource WebViewSource { get; }

        public VorbestellungModel()
        {
            OpenWebCommand = new Command(async () =>
                await Launcher.OpenAsync(new Uri(Data.GetURL())));

            WebViewSource = new UrlWebViewSource
            {
                Url = Data.GetURL()
            };
        }
    }
}
