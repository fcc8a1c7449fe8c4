/*
 * Hands out the plug-in's strings by name through one shared ResourceManager.
 */
namespace EvnoTec.ZaldeLix.IFC
{
    using System.Resources;

    /// <summary>
    /// The plug-in's own strings, from localresources.resx.
    /// </summary>
    internal static class LocalResources
    {
        private static readonly ResourceManager mResourceManager =
            new ResourceManager("EvnoTec.ZaldeLix.IFC.LocalResources", typeof(LocalResources).Assembly);

        internal static string GetString(string name)
        {
            // Uses the current UI culture, with neutral fallback; an unknown name gives null.
            return mResourceManager.GetString(name);
        }
    }
}
