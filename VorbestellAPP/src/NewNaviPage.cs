/*
 * NavigationPage whose bar is hidden, with a tab icon and a back title set on the root page.
 */
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

namespace VorbestellAPP
{
  public class NewNaviPage : NavigationPage
  {
    public NewNaviPage(Page root, string iconName) : base(root)
    {
      SetBackButtonTitle(root, "zurück");
      NavigationPage.SetHasNavigationBar(this, false);
      this.IconImageSource = iconName;
    }
  }
}
