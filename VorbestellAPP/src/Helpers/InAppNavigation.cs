/*
 * Navigates the Shell to MainPage or MensaOrderPage, trying several route forms in turn until one
 * does not throw. Each method sets its AppShell open flag before navigating and does nothing while
 * that flag is already set. The flag is cleared here only when every route form has failed, and
 * then the Shell goes back one level instead. An exception from that last ".." step reaches the
 * caller.
 */
namespace VorbestellAPP.Helpers;

/// <summary>
///     static class for InAppNavigation
/// </summary>
public static class InAppNavigation
{
    /// <summary>
    ///     goto MainPage
    /// </summary>
    /// <returns></returns>
    public static async Task GotoMainPage()
    {
        if (!AppShell.MainPage_IsOpen)
        {
            var tCuttItem = Shell.Current.CurrentItem;
            var tCurState = Shell.Current.CurrentState;
            AppShell.MainPage_IsOpen = true;
            try
            {
                // The absolute route is tried first, then routes one and two levels up.
                await Shell.Current.GoToAsync("//MainPage");
            }
            catch (Exception)
            {
                try
                {
                    await Shell.Current.GoToAsync("../MainPage");
                }
                catch (Exception)
                {
                    try
                    {
                        await Shell.Current.GoToAsync("../../MainPage");
                    }
                    catch (Exception)
                    {
                        AppShell.MainPage_IsOpen = false;
                        // The flag is cleared before going back, so a later call may try again.
                        await Shell.Current.GoToAsync("..");
                    }
                }
            }
        }
    }

    /// <summary>
    ///     goto MensaOrderPage
    /// </summary>
    /// <returns></returns>
    public static async Task GotoMensaOrderPage()
    {
        if (!AppShell.MensaOrderPage_IsOpen)
        {
            var tCuttItem = Shell.Current.CurrentItem;
            var tCurState = Shell.Current.CurrentState;
            AppShell.MensaOrderPage_IsOpen = true;
            try
            {
                // Unlike MainPage, the relative push route comes first and the absolute route
                // second.
                await Shell.Current.GoToAsync("MensaOrderPage");
            }
            catch (Exception)
            {
                try
                {
                    await Shell.Current.GoToAsync("//MensaOrderPage");
                }
                catch (Exception)
                {
                    try
                    {
                        await Shell.Current.GoToAsync("../MensaOrderPage");
                    }
                    catch (Exception)
                    {
                        try
                        {
                            await Shell.Current.GoToAsync("../../MensaOrderPage");
                        }
                        catch (Exception)
                        {
                            AppShell.MensaOrderPage_IsOpen = false;
                            await Shell.Current.GoToAsync("..");
                        }
                    }
                }
            }
        }
    }
}
