/*
 * Offers two commands that leave the page through relative shell routes, each guarded by a shared
 * AppShell flag that is set before navigating, so repeated taps start only one navigation.
 * ImgScale is the only display value it holds.
 */
using System.Windows.Input; // Für ICommand

namespace VorbestellAPP.ViewModels
{
    public class RechtlichesViewModel : VorbestellApp.Core.CoreBaseViewModel
    {
        private ICommand _gobackcommand;
        public ICommand GoBackCommand
        {
            get => _gobackcommand;
            set
            {
                if (!Equals(_gobackcommand, value))
                {
                    _gobackcommand = value;
                    OnPropertyChanged(nameof(GoBackCommand));
                }
            }
        }
        private ICommand _gotomensaorderpagecommand;
        public ICommand GoToMensaOrderPageCommand
        {
            get => _gotomensaorderpagecommand;
            set
            {
                if (Equals(_gotomensaorderpagecommand, value))
                    return;
                _gotomensaorderpagecommand = value;
                OnPropertyChanged(nameof(GoToMensaOrderPageCommand));
            }
        }

        private string _imgScale = "3";
        public RechtlichesViewModel()
        {
            try
            {
                GoBackCommand = new Command(NavigateToMainPage);
                GoToMensaOrderPageCommand = new Command(NavigateToMensaOrderPage);
            }
            catch (Exception ex)
            {
                // Errors are logged with the class and method names and swallowed, so a command
                // after the failing assignment stays null.
                ErrorLogger.ShowErrorLog(true, ex.Message, "RechtlichesViewModel", "Konstruktor");   
            }
        }
        public string ImgScale
        {
            get => _imgScale;
            set
            {
                if (_imgScale != value)
                {
                    _imgScale = value;
                    OnPropertyChanged(nameof(ImgScale));
                }
            }
        }
        private async void NavigateToMainPage()
        {
            if (!AppShell.MainPage_IsOpen)
            {
                AppShell.MainPage_IsOpen = true;
                // ".." pops this page and shows the one beneath it; MainPage_IsOpen is already set
                // by then.
                await Shell.Current?.GoToAsync("..");
            }
        }
        private async void NavigateToMensaOrderPage()
        {
            if (!AppShell.MensaOrderPage_IsOpen)
            {
                AppShell.MensaOrderPage_IsOpen = true;
                // "../MensaOrderPage" first pops this page, then pushes the order page route onto
                // what remains, so this page is not left on the stack.
                await Shell.Current?.GoToAsync("../MensaOrderPage");
            }
        }
        public override async Task Initialize()
        {
            await base.Initialize();
        }
    }
}
