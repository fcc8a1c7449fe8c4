// Does the host's part for the plug-in: opens a document holding what an IFC import leaves, runs
// the IFCPALETTE command as the host does, selects the first element once idle, and runs the
// message loop until the palette window is closed.
namespace IFCPaletteExample
{
    using System;
    using System.Linq;
    using System.Reflection;
    using EvnoTec.ZaldeLix.ApplicationServices;
    using EvnoTec.ZaldeLix.DatabaseServices;
    using EvnoTec.ZaldeLix.IFC;
    using EvnoTec.ZaldeLix.Internal.IFC;
    using EvnoTec.ZaldeLix.Runtime;
    using Application = EvnoTec.ZaldeLix.ApplicationServices.Core.Application;

    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            var app = new System.Windows.Application();

            Document document = Application.DocumentManager.Add();
            ObjectId wallId = AddIFCStructure(document.Database);

            // The host finds the command by its global name and calls it when the user types it.
            MethodInfo command = typeof(Commands).Assembly.GetTypes()
                .SelectMany(type => type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .First(method => method.GetCustomAttribute<CommandMethodAttribute>()?.GlobalName == "IFCPALETTE");
            command.Invoke(null, null);

            EventHandler selectWall = null;
            selectWall = (sender, e) =>
            {
                if (IFCPaletteSetServices.IFCPaletteSet != null)
                {
                    Application.Idle -= selectWall;
                    IFCServices.OnSelectionChanged(new[] { wallId });
                }
            };
            Application.Idle += selectWall;

            app.Run();
        }

        /// <summary>
        /// Builds the IFC structure under "IFC" in the named objects dictionary: a building with
        /// one storey holding a wall and a slab. Returns the wall's id.
        /// </summary>
        private static ObjectId AddIFCStructure(Database database)
        {
            var namedObjects = (DBDictionary)database.NamedObjectsDictionaryId.GetObject(OpenMode.ForWrite);
            var ifc = new DBDictionary();
            namedObjects.SetAt("IFC", ifc);
            var building = new DBDictionary();
            ifc.SetAt("Building", building);
            var storey = new DBDictionary();
            building.SetAt("Ground Floor", storey);

            var wall = new DBObject();
            AddPropertySet(wall, "Pset_WallCommon", "IsExternal", "True", "", "LoadBearing", "True", "");
            AddPropertySet(wall, "Qto_WallBaseQuantities", "Length", "6000", "mm", "Height", "3000", "mm");
            ObjectId wallId = storey.SetAt("Wall", wall);

            var slab = new DBObject();
            AddPropertySet(slab, "Pset_SlabCommon", "IsExternal", "False", "", "LoadBearing", "True", "");
            AddPropertySet(slab, "Qto_SlabBaseQuantities", "Width", "200", "mm", "GrossArea", "36", "m2");
            storey.SetAt("Slab", slab);

            return wallId;
        }

        /// <summary>
        /// Adds a property set to the element's extension dictionary: an Xrecord of name, value and
        /// unit triples.
        /// </summary>
        private static void AddPropertySet(DBObject element, string name, params string[] triples)
        {
            element.CreateExtensionDictionary();
            var propertySets = (DBDictionary)element.ExtensionDictionary.GetObject(OpenMode.ForWrite);
            var values = triples.Select(value => new TypedValue(value)).ToArray();
            propertySets.SetAt(name, new Xrecord { Data = new ResultBuffer(values) });
        }
    }
}
