/*
 * Hosts one IFC control inside the palette's container and keeps the palette's and child's theme
 * resources in step with the colour theme system variable. The constructor reads the theme once,
 * then subscribes to size changes and system variable changes. A theme change replaces the first
 * merged dictionary of the palette and the second of the child. SwitchChildControl empties the
 * container before adding the new child, which gets the current theme and the container's size.
 */
namespace EvnoTec.ZaldeLix.IFC
{
    using System.Windows;
    using EvnoTec.ZaldeLix.ApplicationServices.Core;
    using EvnoTec.ZaldeLix.Runtime;
    using EvnoTec.ZaldeLix.Internal;
    using EvnoTec.ZaldeLix.ApplicationServices;
    using Application = EvnoTec.ZaldeLix.ApplicationServices.Core.Application;

    /// <summary>
    /// IFCPalette.xaml 的交互逻辑
    /// </summary>
    public partial class IFCPalette
    {
        /// <summary>
        /// Last theme applied to the palette's resources. It starts at 0, so a theme value of 0 at
        /// construction leaves the initial dictionary in place.
        /// </summary>
        private int mCurrentTheme;
        /// <summary>
        /// Child last added if it is an IFCControl, otherwise null. ClearChildren does not reset
        /// it.
        /// </summary>
        private IFCControl mChild;
        public IFCPalette()
        {
            InitializeComponent();

            UpdateTheme();

            SizeChanged += IFCPalette_SizeChanged;

            Application.SystemVariableChanged += Application_SystemVariableChanged;
        }

        private void IFCPalette_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (mChild != null)
            {
                mChild.Width = Container.Width;
                mChild.Height = Container.Height;
            }
        }

        private void Application_SystemVariableChanged(object sender, SystemVariableChangedEventArgs e)
        {
            if (e?.Name == Util.COLORTHEME && e.Changed)
            {
                UpdateTheme();
            }
        }

        private void UpdateTheme()
        {
            // 0 is passed as the default for the variable read.
            PaletteTheme.CurrentTheme = Util.GetSysVarSafely<short>(Util.COLORTHEME, 0);
            if (mCurrentTheme != PaletteTheme.CurrentTheme)
            {
                // Index 0 is taken as the theme slot; the indexer throws if no merged dictionary
                // is present yet.
                Resources.MergedDictionaries[0] = PaletteTheme.CurrentThemeResource;
                mCurrentTheme = PaletteTheme.CurrentTheme;

                UpdateIFCControlTheme();
            }
        }

        private void UpdateIFCControlTheme()
        {
            // Checks the child's own recorded theme, so a control added again after a document
            // switch gets its dictionary replaced only when its theme is out of date.
            if (mChild != null && mChild.CurrentTheme != PaletteTheme.CurrentTheme)
            {
                mChild.Resources.MergedDictionaries[1] = PaletteTheme.CurrentThemeResource;
                mChild.CurrentTheme = PaletteTheme.CurrentTheme;
            }
        }

        private void AdjustIFCControlSize()
        {
            if (mChild != null)
            {
                mChild.Width = this.Container.Width;
                mChild.Height = this.Container.Height;
            }
        }

        internal void ClearChildren()
        {
            Container?.Children?.Clear();
        }

        internal void AddChild(UIElement child)
        {
            // Elements that are not IFCControl are still added, but they get no theme or size
            // updates.
            mChild = child as IFCControl;
            // The theme is applied before the child enters the container.
            UpdateIFCControlTheme();
            Container?.Children?.Add(child);
            AdjustIFCControlSize();
        }

        internal void SwitchChildControl(UIElement control)
        {
            ClearChildren();
            AddChild(control);
        }
    }
}
