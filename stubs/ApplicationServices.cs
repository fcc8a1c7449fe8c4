// A stand-in for the ZaldeLix host API (namespace EvnoTec.ZaldeLix.ApplicationServices): not the
// host, only the members that the plug-in and its example call.
namespace EvnoTec.ZaldeLix.ApplicationServices
{
    using System;
    using System.Collections.Generic;
    using EvnoTec.ZaldeLix.DatabaseServices;
    using EvnoTec.ZaldeLix.Runtime;

    public class Document : DisposableWrapper
    {
        internal Document()
        {
            Database = new Database();
        }

        public Database Database { get; private set; }
    }

    public class DocumentCollection
    {
        private readonly List<Document> mDocuments = new List<Document>();

        public Document MdiActiveDocument { get; private set; }

        public int Count
        {
            get { return mDocuments.Count; }
        }

        /// <summary>
        /// Opens a new, empty document and makes it the active one.
        /// </summary>
        public Document Add()
        {
            var document = new Document();
            mDocuments.Add(document);
            MdiActiveDocument = document;
            return document;
        }
    }

    public class DocumentCollectionEventArgs : EventArgs
    {
        public DocumentCollectionEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; private set; }
    }

    public class SystemVariableChangedEventArgs : EventArgs
    {
        public SystemVariableChangedEventArgs(string name, bool changed)
        {
            Name = name;
            Changed = changed;
        }

        public string Name { get; private set; }

        /// <summary>
        /// False when the variable was set to the value it already had.
        /// </summary>
        public bool Changed { get; private set; }
    }
}
