/*
 * Holds one row of the grid tree. A row has a label, value and unit, an Order sort key, layout
 * hints (left margin, visibility, bold text) and a collection of child rows. Only IsChecked raises
 * PropertyChanged, so changes to the other properties are not announced to bindings. CompareTo
 * orders rows by Order.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace WPF_Palette
{
    public class IfcDataGridSource : INotifyPropertyChanged, IComparable
    {
        private string _name;
        public string _value;
        public string _unit;
        public long _Order;
        private double _marginLeft;
        private string _Bold;

        private bool _isChecked;

        private Visibility _isVisible;

        /// <summary>
        ///     Belirlenen seçenekteki alt öğeler bu bölüme gelir.
        /// </summary>
        public ObservableCollection<IfcDataGridSource> _subordinates;

        /// <summary>
        ///     Etiket
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        ///     Değer
        /// </summary>
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        /// <summary>
        ///     Birim
        /// </summary>
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        public long Order
        {
            get { return _Order; }
            set { _Order = value; }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // The event fires on every assignment, even when the value does not change;
                // DataGridTree expands or collapses the row's children in response.
                _isChecked = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
                }
            }
        }

        public Visibility IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public double MarginLeft
        {
            get { return _marginLeft; }
            set { _marginLeft = value; }
        }

        public string Bold
        {
            get { return _Bold; }
            set { _Bold = value; }
        }

        public ObservableCollection<IfcDataGridSource> Subordinates
        {
            // The collection is created on first read, so callers never get null, and a leaf row
            // gets an empty one. This lets the recursive walks in DataGridTree stop at leaves.
            get { return _subordinates ?? (_subordinates = new ObservableCollection<IfcDataGridSource>()); }
            set { _subordinates = value; }
        }

        public IfcDataGridSource()
        {
        }

        /// <summary>
        /// DataGridTree builds group rows with this constructor, passing null for value and unit.
        /// </summary>
        public IfcDataGridSource(string name, string value, string unit)
        {
            Value = value;
            Name = name;
            Unit = unit;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Another row is compared by _Order. Anything else goes to long.CompareTo(object), which
        /// returns 1 for null and throws ArgumentException unless obj is a boxed long.
        /// </summary>
        public int CompareTo(object obj)
        {
            // Compare to another num
            var other = obj as IfcDataGridSource;
            if (other != null)
                return _Order.CompareTo(other._Order);
            return _Order.CompareTo(obj);
        }
    }
}
