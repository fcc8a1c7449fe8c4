// A stand-in for the ZaldeLix host API (namespace EvnoTec.ZaldeLix.Internal.IFC): not the host,
// only the members that the plug-in and its example call. The host raises the IFC service's events
// as the user works; here the On... methods do that, and only while the service is enabled.
namespace EvnoTec.ZaldeLix.Internal.IFC
{
    using System;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using EvnoTec.ZaldeLix.ApplicationServices;
    using EvnoTec.ZaldeLix.DatabaseServices;

    /// <summary>
    /// What the host asks of the plug-in that shows the IFC palette.
    /// </summary>
    public interface IFCInterfaceCondition
    {
        IntPtr GetIFCPaletteSetWnd();
    }

    /// <summary>
    /// The ids of the objects whose geometry changed.
    /// </summary>
    public class ModificationRecordCollection : Collection<ObjectId>
    {
    }

    public class ModificationRecordCollectionEventArgs : EventArgs
    {
        public ModificationRecordCollectionEventArgs(ModificationRecordCollection records)
        {
            Records = records;
        }

        public ModificationRecordCollection Records { get; private set; }
    }

    public static class IFCServices
    {
        public static IFCInterfaceCondition mCondition;

        public static bool IsEnabled { get; set; }

        public static event EventHandler<DocumentCollectionEventArgs> DocumentActivatedEvent;

        public static event EventHandler<DocumentCollectionEventArgs> DocumentToBeDestroyedEvent;

        /// <summary>
        /// NewItems are the ObjectIds of the new selection.
        /// </summary>
        public static event NotifyCollectionChangedEventHandler SelectionChangedEvent;

        public static event EventHandler<ModificationRecordCollectionEventArgs> GeomsModifiedEvent;

        public static event EventHandler PropertyChangedEvent;

        public static void OnDocumentActivated(Document document)
        {
            if (IsEnabled)
            {
                DocumentActivatedEvent?.Invoke(null, new DocumentCollectionEventArgs(document));
            }
        }

        public static void OnDocumentToBeDestroyed(Document document)
        {
            if (IsEnabled)
            {
                DocumentToBeDestroyedEvent?.Invoke(null, new DocumentCollectionEventArgs(document));
            }
        }

        public static void OnSelectionChanged(IList selectedIds)
        {
            if (IsEnabled)
            {
                SelectionChangedEvent?.Invoke(null, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, selectedIds));
            }
        }

        public static void OnGeomsModified(ModificationRecordCollection records)
        {
            if (IsEnabled)
            {
                GeomsModifiedEvent?.Invoke(null, new ModificationRecordCollectionEventArgs(records));
            }
        }

        public static void OnPropertyChanged()
        {
            if (IsEnabled)
            {
                PropertyChangedEvent?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
