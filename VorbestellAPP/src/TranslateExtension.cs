/*
 * XAML markup extension that looks up Text in the embedded resource set for the current culture.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

using VorbestellAPP.Resources;

namespace VorbestellAPP
{
    /// <summary>
    /// Lets XAML pass the key positionally, as in {local:Translate key}.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "VorbestellAPP.Resources.VorbestellAPPRes";

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return null;

            // A missing key returns null. A new ResourceManager is created on each call.
            var translation = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly).GetString(Text, CultureInfo.CurrentCulture);
            return translation;
        }
    }
}
