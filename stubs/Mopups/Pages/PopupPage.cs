// Stand-in for Mopups' PopupPage: a page shown above the current page through MopupService.
using Mopups.Animations;
using Mopups.Services;

namespace Mopups.Pages;

public class PopupPage : ContentPage
{
    public static readonly BindableProperty BackgroundInputTransparentProperty =
        BindableProperty.Create(nameof(BackgroundInputTransparent), typeof(bool), typeof(PopupPage), false);

    public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
        BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

    public static readonly BindableProperty HasSystemPaddingProperty =
        BindableProperty.Create(nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);

    public static readonly BindableProperty AnimationProperty =
        BindableProperty.Create(nameof(Animation), typeof(MoveAnimation), typeof(PopupPage));

    /// <summary>When true, a tap on the background goes to the page below instead of the popup.</summary>
    public bool BackgroundInputTransparent
    {
        get => (bool)GetValue(BackgroundInputTransparentProperty);
        set => SetValue(BackgroundInputTransparentProperty, value);
    }

    public bool CloseWhenBackgroundIsClicked
    {
        get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
        set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
    }

    /// <summary>Whether the content keeps clear of the status and navigation bars (layout only).</summary>
    public bool HasSystemPadding
    {
        get => (bool)GetValue(HasSystemPaddingProperty);
        set => SetValue(HasSystemPaddingProperty, value);
    }

    /// <summary>How the popup moves in and out on a screen (not played here: there is no screen).</summary>
    public MoveAnimation? Animation
    {
        get => (MoveAnimation?)GetValue(AnimationProperty);
        set => SetValue(AnimationProperty, value);
    }

    public event EventHandler? BackgroundClicked;

    /// <summary>Called on a background tap; returns whether the popup closes.</summary>
    protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

    /// <summary>A tap on the background around the popup's content.</summary>
    public async Task SendBackgroundClick()
    {
        if (BackgroundInputTransparent)
            return;
        BackgroundClicked?.Invoke(this, EventArgs.Empty);
        if (OnBackgroundClicked())
            await MopupService.Instance.RemovePageAsync(this);
    }
}
