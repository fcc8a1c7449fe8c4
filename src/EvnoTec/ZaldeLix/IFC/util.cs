namespace EvnoTec.ZaldeLix.IFC
{
    using System;
    using Application = EvnoTec.ZaldeLix.ApplicationServices.Core.Application;

    internal static class Util
    {
        /// <summary>
        /// Command that shows the palette set; the host names the set's command with it.
        /// </summary>
        internal const string IFCPaletteSetCMD = "IFCPALETTE";

        /// <summary>
        /// Identifies the palette set to the host; fixed, so it is the same set in every session.
        /// </summary>
        internal const string IFCPaletteSetGUID = "a32b4164-7b7b-475f-a098-30f5a3b68089";

        /// <summary>
        /// System variable holding the colour theme: 0 dark, 1 light.
        /// </summary>
        internal const string COLORTHEME = "COLORTHEME";

        /// <summary>
        /// Returns the system variable's value, or defaultValue when it can't be read as a T.
        /// </summary>
        internal static T GetSysVarSafely<T>(string name, T defaultValue)
        {
            try
            {
                object value = Application.GetSystemVariable(name);
                return value is T ? (T)value : defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
