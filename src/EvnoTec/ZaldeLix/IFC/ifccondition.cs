/*
 * Supplies the IFC condition interface with the palette set's window handle through the static
 * services class.
 */
namespace EvnoTec.ZaldeLix.IFC
{
    using System;
    using EvnoTec.ZaldeLix.Internal.IFC;

    public class IFCCondition : IFCInterfaceCondition
    {
        public IntPtr GetIFCPaletteSetWnd()
        {
            return IFCPaletteSetServices.GetIFCPaletteSetWnd();
        }
    }
}
