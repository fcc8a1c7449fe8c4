/*
 * Registers a command that, on the next idle event, creates the palette set if it is absent or
 * updates it otherwise, then shows it.
 */
using System;
using System.Security;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Media;



using EvnoTec.ZaldeLix.Runtime;
using EvnoTec.ZaldeLix.DatabaseServices;
using EvnoTec.ZaldeLix.ApplicationServices.Core;

using Exception = System.Exception;

namespace EvnoTec.ZaldeLix.IFC
{
    public class Commands
    {
        [CommandMethod("IFCPALETTE", "IFCPALETTESHOW", "ID_RB6392", CommandFlags.Transparent | CommandFlags.UsePickSet | CommandFlags.Redraw, "IFCPALETTE")]
        public static void StructurePanel()
        {
            // Work is deferred to the next idle event instead of running inside the command call.
            Application.Idle += OnIdle;
        }

        private static void OnIdle(object sender, EventArgs e)
        {
            // Unsubscribing first makes each command invocation run the palette logic once.
            Application.Idle -= OnIdle;
            StructurePanelImp(null);
        }

        public static void StructurePanelImp(object obj)
        {
            // The flag is false only while the palette is created or updated, and is set back to
            // true at the end.
            IFCPaletteSetServices.NeedGetVisibleStateWhenInit = false;
            if (null == IFCPaletteSetServices.IFCPaletteSet)
                IFCPaletteSetServices.CreateIFCPaletteSet();
            else
                IFCPaletteSetServices.IFCPaletteSet.Update();


            // Checked again because creation may leave the palette set null.
            if (IFCPaletteSetServices.IFCPaletteSet != null)
            {
                IFCPaletteSetServices.IFCPaletteSet.Visible = true;
            }
            IFCPaletteSetServices.NeedGetVisibleStateWhenInit = true;
        }
    }
}
