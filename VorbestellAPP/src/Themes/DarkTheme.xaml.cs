/*
 * Constructing DarkTheme loads its content from the paired XAML markup.
 */
using Microsoft.Maui.Graphics;
namespace VorbestellAPP.Themes
{
    public partial class DarkTheme
    {
        public DarkTheme()
        {
            InitializeComponent();
        }
    }
}
