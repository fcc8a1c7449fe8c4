// A stand-in for the ZaldeLix host API (namespace EvnoTec.ZaldeLix.ApplicationServices.Core): not
// the host, only the members that the plug-in and its example call.
namespace EvnoTec.ZaldeLix.ApplicationServices.Core
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Interop;

    public static class Application
    {
        private static readonly Dictionary<string, object> mSystemVariables = new Dictionary<string, object>();

        static Application()
        {
            DocumentManager = new DocumentCollection();
        }

        public static DocumentCollection DocumentManager { get; private set; }

        /// <summary>
        /// Raised when the message loop has nothing left to do: WPF's thread idle event.
        /// </summary>
        public static event EventHandler Idle
        {
            add { ComponentDispatcher.ThreadIdle += value; }
            remove { ComponentDispatcher.ThreadIdle -= value; }
        }

        public static event EventHandler<SystemVariableChangedEventArgs> SystemVariableChanged;

        /// <summary>
        /// Returns the value held under the name, with the type it was set with (COLORTHEME is a
        /// short), or null for a variable never set.
        /// </summary>
        public static object GetSystemVariable(string name)
        {
            object value;
            mSystemVariables.TryGetValue(name, out value);
            return value;
        }

        public static void SetSystemVariable(string name, object value)
        {
            bool changed = !Equals(GetSystemVariable(name), value);
            mSystemVariables[name] = value;
            SystemVariableChanged?.Invoke(null, new SystemVariableChangedEventArgs(name, changed));
        }
    }
}
