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

        public DataGridTree()
        {
            RowSource = new ObservableCollection<IfcDataGridSource>();
            DataSource = new ObservableCollection<IfcDataGridSource>();
        }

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
                        IfcDataGridSource _palette = new IfcDataGridSource(entry.Key, null, null);
                        // An entry that is not an Xrecord throws on this cast and ends the read
                        // the same way.
                        Xrecord pX = (Xrecord)tr.GetObject(entry.Value, OpenMode.ForRead);
                        if (pX != null)
                        {
                            ResultBuffer rb = pX.Data;
                            TypedValue[] valueArray = rb.AsArray();
                            var temparr = new[] { "", "", "" };
                            // Values come in triples of name, value and unit, and each third value
                            // completes one row. Seven values give two rows, and the last value is
                            // dropped.
                            for (int i = 0, count = valueArray.Length; i < count; i += 1)
                            {
                                if ((i + 1) % 3 == 1)
                                {
                                    // A non-string value throws here. The catch then ends the
                                    // whole read, and groups already added stay.
                                    temparr[0] = (string)valueArray[i].Value;
                                }
                                else if ((i + 1) % 3 == 2)
                                {
                                    temparr[1] = (string)valueArray[i].Value;
                                }
                                else
                                {
                                    temparr[2] = (string)valueArray[i].Value;
                                    IfcDataGridSource palette = new IfcDataGridSource(temparr[0], temparr[1],
                                        temparr[2]);
                                    palette.MarginLeft = 20;
                                    palette.IsVisible = Visibility.Collapsed;
                                    _palette.Subordinates.Add(palette);

                                    _palette.Bold = "Bold";

                                }

                                // Set only inside the loop, so an empty Xrecord keeps Order 0 and
                                // sorts first.
                                _palette.Order = pX.Handle.Value;
                            }


                            // The group is added even when it has no complete row.
                            RowSource.Add(_palette);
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
        /// RowSource and DataSource keep earlier rows until ClearDate runs. Call it before loading
        /// another object, or earlier groups are added again.
        /// </summary>
        public ObservableCollection<IfcDataGridSource> getDataSources(ObjectId id)
        {
            BuildDataSource(id);
            if (RowSource.Count > 0)
            {                
                // Sorts groups by their Xrecord handle value.
                RowSource = new ObservableCollection<IfcDataGridSource>(RowSource.OrderBy(item => item._Order));
                foreach (var _palette in RowSource)
                {
                    _palette.PropertyChanged += p_PropertyChanged;
                    DataSource.Add(_palette);
                }
            }
            return DataSource;
        }

        private void p_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var temp = sender as IfcDataGridSource;
            if (temp == null)
                return;
            if (temp.IsChecked)
            {
                // If the group is not in DataSource, IndexOf gives -1 and its rows are inserted at
                // the top.
                var indexVal = DataSource.IndexOf(temp) + 1;
                for (var i = 0; i < temp.Subordinates.Count; i++)
                {
                    var person = temp.Subordinates[i];
                    person.PropertyChanged += p_PropertyChanged;
                    // Resetting the child raises this handler for it, which collapses its own
                    // subordinates before it is shown.
                    person.IsChecked = false;
                    DataSource.Insert(indexVal++, person);
                }
            }
            else
            {
                if (!temp.IsChecked)
                {
                    for (var i = 0; i < temp.Subordinates.Count; i++)
                    {
                        var person = temp.Subordinates[i];
                        RemoveNode(person);
                    }
                }
            }
        }

        private void RemoveNode(IfcDataGridSource person)
        {
            for (var i = 0; i < person.Subordinates.Count; i++)
            {
                var temp = person.Subordinates[i];
                RemoveNode(temp);
            }

            for (var i = 0; i < DataSource.Count; i++)
            {
                var temp = DataSource[i];
                // Matches by Name, so every displayed row with that name is removed, not only this
                // instance. Its subordinates are removed first.
                if (temp.Name == person.Name)
                {
                    DataSource.Remove(temp);
                    i--;
                }
            }
        }

        public void ClearDate()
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
