// A stand-in for the ZaldeLix host API (namespace EvnoTec.ZaldeLix.Internal): not the host, only
// the members that the plug-in and its example call.
namespace EvnoTec.ZaldeLix.Internal
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public static class PaletteTheme
    {
        /// <summary>
        /// 0 dark, 1 light.
        /// </summary>
        public static int CurrentTheme { get; set; }

        /// <summary>
        /// Implicit styles that colour the palette's TreeView and DataGrid for the current theme.
        /// </summary>
        public static ResourceDictionary CurrentThemeResource
        {
            get
            {
                bool dark = CurrentTheme == 0;
                Brush background = dark ? new SolidColorBrush(Color.FromRgb(0x3B, 0x44, 0x53)) : Brushes.White;
                Brush foreground = dark ? Brushes.WhiteSmoke : Brushes.Black;
                var resources = new ResourceDictionary();
                foreach (var type in new[] { typeof(TreeView), typeof(DataGrid) })
                {
                    var style = new Style(type);
                    style.Setters.Add(new Setter(Control.BackgroundProperty, background));
                    style.Setters.Add(new Setter(Control.ForegroundProperty, foreground));
                    resources.Add(type, style);
                }
                return resources;
            }
        }
    }
}
