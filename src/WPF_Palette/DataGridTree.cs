/*
 * Reads the extension dictionary of one drawing object and turns it into a two-level list for a
 * data grid. Each dictionary entry becomes a group row, and each triple of strings in that entry's
 * Xrecord becomes a child row. BuildDataSource fills RowSource inside a read transaction.
 * getDataSources then sorts the groups by Order, appends them to DataSource and subscribes to
 * their PropertyChanged events. Checking a row inserts its children right below it in DataSource,
 * and unchecking removes them, so DataSource is the flattened view the grid shows.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using EvnoTec.ZaldeLix.DatabaseServices;
using EvnoTec.ZaldeLix.Runtime;

namespace WPF_Palette
{
    public class DataGridTree
    {
        /// <summary>
        ///     Veri girişi
        /// </summary>
        private ObservableCollection<IfcDataGridSource> RowSource;

        /// <summary>
        ///     Veri çıkış
        /// </summary>
        private ObservableCollection<IfcDataGridSource> DataSource;

        /// <summary>
        /// Both collections exist from construction on, so getDataSources and ClearData can use
        /// them without creating them first.
        /// </summary>
        public DataGridTree()
        {
            RowSource = new ObservableCollection<IfcDataGridSource>();
            DataSource = new ObservableCollection<IfcDataGridSource>();
        }

        /// <summary>
        /// A null id returns before any transaction starts. Every other path commits, including the
        /// early exits for an erased object, a missing object or an object without an extension
        /// dictionary; these leave RowSource unchanged.
        /// </summary>
        private void BuildDataSource(ObjectId id)
        {
            if (id.IsNull)
                return;
            // Start a transaction
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    if (id.IsErased)
                    {
                        tr.Commit();
                        return;
                    }
                    DBObject dbObj = id.GetObject(OpenMode.ForRead);
                    if (null == dbObj)
                    {
                        tr.Commit();
                        return;
                    }

                    ObjectId extDictObj = dbObj.ExtensionDictionary;
                    if (extDictObj.IsNull)
                    {
                        tr.Commit();
                        return;
                    }

                    DBDictionary extensionDic = (DBDictionary)extDictObj.GetObject(OpenMode.ForRead);
                    foreach (DBDictionaryEntry entry in extensionDic)
                    {
                        IfcDataGridSource group = new IfcDataGridSource(entry.Key, null, null);
                        // The cast expects every entry to be an Xrecord. If it is not, the cast
                        // throws, the catch below discards the exception, and any groups read
                        // before it stay in RowSource.
                        Xrecord xrecord = (Xrecord)tr.GetObject(entry.Value, OpenMode.ForRead);
                        if (xrecord != null)
                        {
                            ResultBuffer rb = xrecord.Data;
                            TypedValue[] valueArray = rb.AsArray();
                            var fields = new[] { "", "", "" };
                            // Values are taken in threes as name, value and unit, and a row is
                            // made only when the third one arrives. For example, 7 values give two
                            // child rows and the seventh is dropped. An empty record still adds a
                            // group, with no children and Order left at 0.
                            for (int i = 0, count = valueArray.Length; i < count; i += 1)
                            {
                                if ((i + 1) % 3 == 1)
                                {
                                    fields[0] = (string)valueArray[i].Value;
                                }
                                else if ((i + 1) % 3 == 2)
                                {
                                    fields[1] = (string)valueArray[i].Value;
                                }
                                else
                                {
                                    fields[2] = (string)valueArray[i].Value;
                                    IfcDataGridSource row = new IfcDataGridSource(fields[0], fields[1],
                                        fields[2]);
                                    // Child rows are indented by 20 and start collapsed. Bold is
                                    // set on the group only once it has at least one child.
                                    row.MarginLeft = 20;
                                    row.IsVisible = Visibility.Collapsed;
                                    group.Subordinates.Add(row);

                                    group.Bold = "Bold";

                                }

                                // The group's sort key is the Xrecord's handle value.
                                group.Order = xrecord.Handle.Value;
                            }


                            RowSource.Add(group);
                        }
                    }
                }
                catch (System.Exception)
                {
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// RowSource and DataSource keep earlier rows until ClearData runs. Call it before loading
        /// another object, or earlier groups are added again.
        /// </summary>
        public ObservableCollection<IfcDataGridSource> getDataSources(ObjectId id)
        {
            BuildDataSource(id);
            if (RowSource.Count > 0)
            {                
                // OrderBy sorts ascending by handle and keeps the read order for equal keys; the
                // sorted copy replaces RowSource.
                RowSource = new ObservableCollection<IfcDataGridSource>(RowSource.OrderBy(item => item._Order));
                foreach (var group in RowSource)
                {
                    group.PropertyChanged += Row_PropertyChanged;
                    DataSource.Add(group);
                }
            }
            return DataSource;
        }

        private void Row_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var row = sender as IfcDataGridSource;
            if (row == null)
                return;
            if (row.IsChecked)
            {
                // Children go directly below their parent: a row at index 2 with three children
                // puts them at 3, 4 and 5. If the row is not in DataSource, IndexOf gives -1 and
                // the children start at index 0.
                var indexVal = DataSource.IndexOf(row) + 1;
                for (var i = 0; i < row.Subordinates.Count; i++)
                {
                    var subordinate = row.Subordinates[i];
                    // The handler is subscribed before IsChecked is set to false. The assignment
                    // therefore runs this handler for the child at once, taking the unchecked
                    // branch and removing that child's own descendants.
                    subordinate.PropertyChanged += Row_PropertyChanged;
                    subordinate.IsChecked = false;
                    DataSource.Insert(indexVal++, subordinate);
                }
            }
            else
            {
                if (!row.IsChecked)
                {
                    for (var i = 0; i < row.Subordinates.Count; i++)
                    {
                        var subordinate = row.Subordinates[i];
                        RemoveNode(subordinate);
                    }
                }
            }
        }

        /// <summary>
        /// Removes descendants depth-first, then removes every DataSource row whose Name equals
        /// this node's, including unrelated rows that share the name.
        /// </summary>
        private void RemoveNode(IfcDataGridSource node)
        {
            for (var i = 0; i < node.Subordinates.Count; i++)
            {
                var subordinate = node.Subordinates[i];
                RemoveNode(subordinate);
            }

            for (var i = 0; i < DataSource.Count; i++)
            {
                var row = DataSource[i];
                if (row.Name == node.Name)
                {
                    DataSource.Remove(row);
                    // Stepping back keeps the loop on the row that moved into the removed slot.
                    i--;
                }
            }
        }

        /// <summary>
        /// Empties both collections in place, so a caller holding the DataSource instance sees it
        /// emptied.
        /// </summary>
        public void ClearData()
        {
            if (RowSource != null && RowSource.Count > 0)
            {
                RowSource.Clear();
            }
            if (DataSource != null && DataSource.Count > 0)
            {
                DataSource.Clear();
            }
        }
    }
}
