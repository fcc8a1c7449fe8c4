// A stand-in for the ZaldeLix host API (namespace EvnoTec.ZaldeLix.Runtime): not the host, only
// the members that the plug-in and its example call.
namespace EvnoTec.ZaldeLix.Runtime
{
    using System;

    [Flags]
    public enum CommandFlags
    {
        Transparent = 1,
        UsePickSet = 2,
        Redraw = 4
    }

    /// <summary>
    /// Marks a static method as a host command; the host calls the method when the user types
    /// the global name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName, string localName, string resourceId, CommandFlags flags, string helpTopic)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; private set; }
    }

    /// <summary>
    /// Base of the host's objects that can be destroyed. A disposed wrapper compares equal to null
    /// through == and !=, so a destroyed document reads as null.
    /// </summary>
#pragma warning disable CS0660, CS0661 // Equals stays reference equality: documents are dictionary keys.
    public class DisposableWrapper : IDisposable
    {
        private bool mDisposed;

        public void Dispose()
        {
            mDisposed = true;
        }

        private static bool IsNull(DisposableWrapper wrapper)
        {
            return ReferenceEquals(wrapper, null) || wrapper.mDisposed;
        }

        public static bool operator ==(DisposableWrapper a, DisposableWrapper b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(DisposableWrapper a, DisposableWrapper b)
        {
            return !(a == b);
        }
    }
#pragma warning restore CS0660, CS0661
}
