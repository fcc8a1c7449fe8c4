// A stand-in for the ZaldeLix host API (namespace EvnoTec.ZaldeLix.Windows): not the host, only
// the members that the plug-in and its example call. A palette set is shown in a plain WPF
// window titled with its name, its visual placed in the window's client area; docking is recorded
// but not done.
namespace EvnoTec.ZaldeLix.Windows
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using EvnoTec.ZaldeLix.Runtime;

    [Flags]
    public enum DockSides
    {
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }

    [Flags]
    public enum PaletteSetStyles
    {
        ShowCloseButton = 1,
        ShowPropertiesMenu = 2,
        ShowAutoHideButton = 4,
        Snappable = 8,
        SingleRowDock = 16,
        SingleColDock = 32
    }

    public enum StateEventIndex
    {
        Show,
        Hide
    }

    public class PaletteSetStateEventArgs : EventArgs
    {
        public PaletteSetStateEventArgs(StateEventIndex newState)
        {
            NewState = newState;
        }

        public StateEventIndex NewState { get; private set; }
    }

    public class PaletteSetSizeEventArgs : EventArgs
    {
    }

    public class PaletteSet : DisposableWrapper
    {
        private readonly Window mWindow;
        // A canvas never asks for more room than it is given, so its size is the client area's.
        private readonly Canvas mClientArea = new Canvas();
        private bool mVisible;

        public PaletteSet(string name, string cmd, Guid toolId)
        {
            mWindow = new Window { Title = name, Width = 300, Height = 600, Content = mClientArea };
            mClientArea.SizeChanged += (sender, e) => SizeChanged?.Invoke(this, new PaletteSetSizeEventArgs());
        }

        public event EventHandler<PaletteSetStateEventArgs> StateChanged;

        public event EventHandler<PaletteSetSizeEventArgs> SizeChanged;

        public DockSides DockEnabled { get; set; }

        public DockSides Dock { get; set; }

        public PaletteSetStyles Style { get; set; }

        public virtual bool KeepFocus { get; set; }

        public System.Drawing.Size MinimumSize
        {
            get { return new System.Drawing.Size((int)mWindow.MinWidth, (int)mWindow.MinHeight); }
            set
            {
                mWindow.MinWidth = value.Width;
                mWindow.MinHeight = value.Height;
            }
        }

        public System.Drawing.Size PaletteSize
        {
            get { return new System.Drawing.Size((int)mClientArea.ActualWidth, (int)mClientArea.ActualHeight); }
        }

        public IntPtr Handle
        {
            get { return new WindowInteropHelper(mWindow).EnsureHandle(); }
        }

        /// <summary>
        /// Shows or hides the window, raising StateChanged when the state changes.
        /// </summary>
        public bool Visible
        {
            get { return mVisible; }
            set
            {
                if (mVisible == value)
                {
                    return;
                }
                mVisible = value;
                if (value)
                {
                    mWindow.Show();
                }
                else
                {
                    mWindow.Hide();
                }
                StateChanged?.Invoke(this, new PaletteSetStateEventArgs(value ? StateEventIndex.Show : StateEventIndex.Hide));
            }
        }

        public void AddVisual(string name, UIElement control, bool resizeContentToPaletteSize)
        {
            mClientArea.Children.Add(control);
        }
    }
}
