// Stand-in for Mopups' MopupService: the stack of open popups above the current page.
using Microsoft.Maui.Dispatching;
using Mopups.Pages;

namespace Mopups.Services;

public sealed class MopupService
{
    public static MopupService Instance { get; } = new();

    readonly List<PopupPage> stack = new();

    /// <summary>The open popups, the topmost last.</summary>
    public IReadOnlyList<PopupPage> PopupStack => stack;

    /// <summary>Shows the popup above everything; animate only matters on a screen.</summary>
    public Task PushAsync(PopupPage page, bool animate = true) =>
        OnUiThread(() =>
        {
            // Parented to the window so the app's resources and the dispatcher reach the popup.
            var app = Application.Current!;
            page.Parent = app.Windows.Count > 0 ? app.Windows[0] : app;
            stack.Add(page);
            ((IPageController)page).SendAppearing();
        });

    /// <summary>Closes the topmost popup.</summary>
    public Task PopAsync(bool animate = true) =>
        OnUiThread(() =>
        {
            if (stack.Count == 0)
                throw new InvalidOperationException("No popup is open.");
            Remove(stack[^1]);
        });

    internal Task RemovePageAsync(PopupPage page) =>
        OnUiThread(() =>
        {
            if (stack.Contains(page))
                Remove(page);
        });

    // Popups are UI: the stack changes on the UI thread only.
    static Task OnUiThread(Action action)
    {
        var dispatcher = Application.Current!.Dispatcher;
        if (dispatcher.IsDispatchRequired)
            return dispatcher.DispatchAsync(action);
        try
        {
            action();
            return Task.CompletedTask;
        }
        catch (Exception e)
        {
            return Task.FromException(e);
        }
    }

    void Remove(PopupPage page)
    {
        stack.Remove(page);
        ((IPageController)page).SendDisappearing();
        page.Parent = null;
    }
}
