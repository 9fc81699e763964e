/*
 * Backs an avatar popup shown over the order page. Two commands each take a SendAvatarCommandPars,
 * close the topmost Mopups popup and pass the parameter to a method on the MensaOrderPage the
 * Shell is currently showing. Both commands use the same chain of checks. They act only when the
 * main page is a Shell subclass whose current page is exactly MensaOrderPage; otherwise they do
 * nothing and the popup stays open. AvatarCommandPars, Profilimage and ImgScale are plain bindable
 * values that raise change notification only when the new value differs.
 */
using Microsoft.Maui.Controls;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using VorbestellApp.Core;
using VorbestellAPP.Views;

// Namespace Zuweisung
// ########################################################
namespace VorbestellAPP.ViewModels;

// ########################################################
/// <summary>
/// AvatarVerwaltenViewModel
/// Die Klasse und ihre Member wurden neu erstellt.
/// ########################################################
/// </summary>
[SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
public class AvatarVerwaltenViewModel : CoreBaseViewModel
{
    #region Bindingsvariablen


    #region Command's
    // ##################################################################
    public Microsoft.Maui.Controls.Command NewAvatarCommand { get; }
    public Microsoft.Maui.Controls.Command DeleteAvatarCommand { get; }
    // ##################################################################

    #endregion Command's

    #region von INotifyPropertyChanged benötigt
    // ########################################################
    private SendAvatarCommandPars _avatarCommandPars;
    // ########################################################
    public SendAvatarCommandPars AvatarCommandPars
    {
        get => _avatarCommandPars;
        set
        {
            // Equals goes through the value's own Equals, so assigning null over null, or an equal
            // object, returns early and notifies no one.
            if (Equals(_avatarCommandPars, value))
            {
                return;
            }
            _avatarCommandPars = value;
            OnPropertyChanged();
        }
    }
    // ########################################################
    private ImageSource _profilimage;
    // ########################################################
    public ImageSource Profilimage
    {
        get => _profilimage;
        set
        {
            if (Equals(_profilimage, value))
            {
                return;
            }
            _profilimage = value;
            OnPropertyChanged();
        }
    }
    // ########################################################
    private double _imgScale = 1.5;
    #endregion

    #endregion Bindingsvariablen

    #region Konstruktor
    // ##################################################################
    public AvatarVerwaltenViewModel()
    {
        // The async lambdas run as fire-and-forget handlers, so an exception would never reach
        // whoever called Execute; each Execute method therefore catches and logs its own errors.
        NewAvatarCommand = new Microsoft.Maui.Controls.Command<SendAvatarCommandPars>(async (x) => { await
        ExecuteNewAvatarCommand(x); });
        DeleteAvatarCommand = new Microsoft.Maui.Controls.Command<SendAvatarCommandPars>(async (x) => { await
        ExecuteDelAvatarCommand(x); });
    }
    // ##################################################################
    public override async Task Initialize()
    {
        await base.Initialize();
    }
    #endregion Konstruktor

    #region Properties
    // Eigenschaften und von INotifyPropertyChanged benötigt
    // ##################################################################
    public double ImgScale
    {
        get { return _imgScale; }
        set
        {
            // This is an exact double comparison: setting 1.5 while it is 1.5 raises nothing,
            // while 1.5 to 1.50001 raises a change.
            if (_imgScale != value)
            {
                _imgScale = value;
                OnPropertyChanged();
            }
        }
    }

    // ##################################################################
    #endregion Properties

    #region Commands
    // ##################################################################
    private async Task ExecuteDelAvatarCommand(SendAvatarCommandPars x)
    {
        try
        {
            // The nested checks pass only when MainPage's class derives directly from Shell
            // (BaseType, not an assignability test) and the current page's type is exactly
            // MensaOrderPage. Any other setup skips the whole block silently.
            if (Application.Current.MainPage != null)
                if (Application.Current.MainPage.GetType().BaseType == typeof(Microsoft.Maui.Controls.Shell))
                    if (((Microsoft.Maui.Controls.Shell)Application.Current.MainPage).CurrentPage.GetType() == typeof(MensaOrderPage))
                    {
                        // The popup is popped before the page method runs, so DeleteAvatar works
                        // with the popup already off the Mopups stack. If PopAsync throws,
                        // DeleteAvatar is not called and the error is only logged.
                        await Mopups.Services.MopupService.Instance.PopAsync(true);

                        await ((MensaOrderPage)((Microsoft.Maui.Controls.Shell)Application.Current.MainPage).CurrentPage).DeleteAvatar(x);
                    }


         
        }
        catch (Exception ex)
        {
            // Only the exception message reaches the logger; the stack trace is not passed on.
            ErrorLogger.ShowErrorLog(true, ex.Message, "ExecuteDelAvatarCommand", "");
        }
    }
    // ##################################################################
    private async Task ExecuteNewAvatarCommand(SendAvatarCommandPars x)
    {
        try
        {
          

               if (Application.Current.MainPage != null)
                    if (Application.Current.MainPage.GetType().BaseType == typeof(Microsoft.Maui.Controls.Shell))
                        if (((Microsoft.Maui.Controls.Shell)Application.Current.MainPage).CurrentPage.GetType() == typeof(MensaOrderPage))
                        {

                        await Mopups.Services.MopupService.Instance.PopAsync(true);
                            // Same order as the delete path: close the popup first, then let the
                            // page show its avatar selection for x.
                            await ((MensaOrderPage)((Microsoft.Maui.Controls.Shell)Application.Current.MainPage).CurrentPage).ShowAuswahlAvatar(x);
                        }
            
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "ExecuteNewAvatarCommand", "");
        }
    }
    #endregion Commands

}
