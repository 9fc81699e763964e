namespace VorbestellAPP.Views;

/// <summary>
/// The page to return to when leaving the web view
/// </summary>
public enum WebViewReturnToPage
{
    /// <summary>
    /// The page to go back to after browsing from the order flow.
    /// </summary>
    MensaOrder,
    Login,
}
