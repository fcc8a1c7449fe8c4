namespace EvnoTec.ZaldeLix.IFC
{
    using System.Collections;
    using System.Windows.Controls;
    using EvnoTec.ZaldeLix.ApplicationServices;
    using EvnoTec.ZaldeLix.DatabaseServices;
    using EvnoTec.ZaldeLix.Internal.IFC;
    using WPF_Palette;

    /// <summary>
    /// One document's IFC structure as a tree, and the property sets of the selected object.
    /// </summary>
    public partial class IFCControl
    {
        /// <summary>
        /// Entry of the named objects dictionary under which the IFC import keeps the structure.
        /// </summary>
        private const string IFCDictionaryName = "IFC";

        private readonly Document mDocument;
        private readonly DataGridTree mDataGridTree = new DataGridTree();
        // Object whose property sets are shown.
        private ObjectId mShownId = ObjectId.Null;

        public IFCControl(Document document)
        {
            InitializeComponent();

            mDocument = document;
            InitIFCControl(document);
        }

        /// <summary>
        /// Theme code last applied to slot 1 of this control's merged dictionaries.
        /// </summary>
        public int CurrentTheme { get; set; }

        public ItemCollection TopLevelItems
        {
            get
            {
                return StructureTree.Items;
            }
        }

        /// <summary>
        /// Reads the document's IFC structure into the tree: a dictionary entry is a node with
        /// children, any other entry an element; erased entries are left out.
        /// </summary>
        public void InitIFCControl(Document document)
        {
            StructureTree.Items.Clear();
            Database database = document.Database;
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                var namedObjects = (DBDictionary)tr.GetObject(database.NamedObjectsDictionaryId, OpenMode.ForRead);
                ObjectId structureId = namedObjects.GetAt(IFCDictionaryName);
                if (!structureId.IsNull)
                {
                    AddNodes(StructureTree.Items, (DBDictionary)tr.GetObject(structureId, OpenMode.ForRead), tr);
                }
                tr.Commit();
            }
        }

        private static void AddNodes(ItemCollection items, DBDictionary dictionary, Transaction tr)
        {
            foreach (DBDictionaryEntry entry in dictionary)
            {
                if (entry.Value.IsErased)
                {
                    continue;
                }
                var node = new TreeViewItem { Header = entry.Key };
                var children = tr.GetObject(entry.Value, OpenMode.ForRead) as DBDictionary;
                if (children != null)
                {
                    AddNodes(node.Items, children, tr);
                }
                items.Add(node);
            }
        }

        /// <summary>
        /// Shows the property sets of the first selected object; an empty selection empties the grid.
        /// </summary>
        public void SelectionChanged(IList items)
        {
            mShownId = (items != null && items.Count > 0) ? (ObjectId)items[0] : ObjectId.Null;
            ShowProperties();
        }

        public void GeomsModified(ModificationRecordCollection records)
        {
            // Elements may have been added or erased.
            InitIFCControl(mDocument);
            ShowProperties();
        }

        public void PropertyChanged()
        {
            ShowProperties();
        }

        private void ShowProperties()
        {
            // getDataSources adds to the rows already shown, so they are cleared first.
            mDataGridTree.ClearData();
            PropertyGrid.ItemsSource = mDataGridTree.getDataSources(mShownId);
        }

        public bool IsImportIFC()
        {
            return StructureTree.Items.Count > 0;
        }

        public void Clear()
        {
            StructureTree.Items.Clear();
            mShownId = ObjectId.Null;
            mDataGridTree.ClearData();
        }
    }
}
