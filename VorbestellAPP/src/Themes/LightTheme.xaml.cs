/*
 * Constructing LightTheme loads its content from the paired XAML markup.
 */
namespace VorbestellAPP.Themes
{
    public partial class LightTheme
    {
        public LightTheme()
        {
            InitializeComponent();
        }
    }
}
