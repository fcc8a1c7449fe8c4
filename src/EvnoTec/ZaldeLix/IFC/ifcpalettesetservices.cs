/*
 * Holds one static IFC palette set, created and initialized on the first request and returned
 * as-is afterwards. It also exposes the set's window handle, which is IntPtr.Zero before creation,
 * and enables or disables the current document's control.
 */
namespace EvnoTec.ZaldeLix.IFC
{
    using System;
    using System.Windows;
    using EvnoTec.ZaldeLix.Internal.IFC;
    using EvnoTec.ZaldeLix.Runtime;

    public static class IFCPaletteSetServices
    {
        private static IFCPaletteSet mIFCPaletteSet;
        public static IFCPaletteSet IFCPaletteSet
        {
            get
            {
                return mIFCPaletteSet;
            }
        }
        //创建IFCPaletteSet，注册IFCCondition
        public static IFCPaletteSet CreateIFCPaletteSet()
        {
            // Later calls skip Initialize, so the service event handlers are subscribed once.
            if (null == mIFCPaletteSet)
            {
                mIFCPaletteSet = new IFCPaletteSet(LocalResources.GetString("IDS_IFC_TITLE"));
                mIFCPaletteSet.Initialize();
            }

            return mIFCPaletteSet;
        }

        public static void EnableIFC(bool enable)
        {
            // Does nothing when the set is not created yet or no document control is current.
            if (mIFCPaletteSet?.CurIFCControl != null)
            {
                mIFCPaletteSet.CurIFCControl.IsEnabled = enable;
            }
        }

        public static IntPtr GetIFCPaletteSetWnd()
        {
            if (null != mIFCPaletteSet)
            {
                return mIFCPaletteSet.Handle;
            }
            return IntPtr.Zero;
        }

        internal static bool NeedGetVisibleStateWhenInit { get; set; } = true;


    }
}
