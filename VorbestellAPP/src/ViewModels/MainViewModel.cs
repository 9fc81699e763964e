/*
 * Holds a bindable background image and image scale, with properties generated by the toolkit from
 * the fields, and a command that opens the order page. The command sets the shared page flags
 * before navigating, so repeated taps return early.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Threading.Tasks;
using VorbestellApp.Core;

namespace VorbestellAPP.ViewModels
{
    public partial class MainViewModel : ObservableObject
    {

        public MainViewModel()
        {

        }
        [ObservableProperty]
        string backgroundImage = string.Empty;

        [ObservableProperty]
        string imgScale = "3";

        [RelayCommand]
        public async Task GoBack()
        {
            if (!AppShell.MensaOrderPage_IsOpen)
            {
                AppShell.MensaOrderPage_IsOpen = true;
                AppShell.MainPage_IsOpen = false;
                await Shell.Current?.GoToAsync("MensaOrderPage");
            }
        }
    }
}
