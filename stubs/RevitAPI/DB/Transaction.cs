// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The one transaction a document may have open. Roll-back puts the elements back as they were
    /// at Start; Commit raises DocumentChanged with the added, deleted and modified ids.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly Document document;
        private string name;
        private ChangeScope scope;
        private TransactionStatus status = TransactionStatus.Uninitialized;
        private FailureHandlingOptions failureOptions = new FailureHandlingOptions();

        public Transaction(Document document)
        {
            this.document = document;
        }

        public Transaction(Document document, string name)
        {
            this.document = document;
            this.name = name;
        }

        /// <summary>
        /// Start here never checks that a name is set, unlike Revit, which throws when a
        /// transaction without a name is started.
        /// </summary>
        public TransactionStatus Start()
        {
            if (document.readOnly)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The document is read-only while DocumentChanged is handled.");
            }
            if (document.openTransaction != null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Another transaction is already open in the document.");
            }
            scope = document.OpenScope();
            document.openTransaction = this;
            status = TransactionStatus.Started;
            return status;
        }

        public TransactionStatus Start(string transactionName)
        {
            name = transactionName;
            return Start();
        }

        /// <summary>
        /// Commit here goes straight to raising DocumentChanged, with no regeneration or failure
        /// processing first, unlike Revit.
        /// </summary>
        public TransactionStatus Commit()
        {
            CheckStarted();
            ChangeScope done = scope;
            End(false, TransactionStatus.Committed);
            var added = document.elements.Keys.Where(id => !done.Elements.ContainsKey(id)).Select(id => new ElementId(id)).ToList();
            var deleted = done.Elements.Keys.Where(id => !document.elements.ContainsKey(id)).Select(id => new ElementId(id)).ToList();
            var modified = done.Before.Keys.Where(id => document.elements.ContainsKey(id) && done.Elements.ContainsKey(id)).Select(id => new ElementId(id)).ToList();
            if (added.Count + deleted.Count + modified.Count > 0)
            {
                document.readOnly = true;
                try
                {
                    HostEvents.RaiseDocumentChanged(new DocumentChangedEventArgs(document, added, deleted, modified));
                }
                finally
                {
                    document.readOnly = false;
                }
            }
            return status;
        }

        public TransactionStatus RollBack()
        {
            CheckStarted();
            End(true, TransactionStatus.RolledBack);
            return status;
        }

        public TransactionStatus GetStatus()
        {
            return status;
        }

        public bool HasStarted()
        {
            return status != TransactionStatus.Uninitialized;
        }

        public FailureHandlingOptions GetFailureHandlingOptions()
        {
            return failureOptions;
        }

        public void SetFailureHandlingOptions(FailureHandlingOptions options)
        {
            // The options are only stored here, and Commit never reads them; Revit uses them while
            // it processes failures on commit.
            failureOptions = options;
        }

        /// <summary>A transaction still open when disposed is rolled back, as the host does.</summary>
        public void Dispose()
        {
            if (status == TransactionStatus.Started) RollBack();
        }

        private void CheckStarted()
        {
            if (status != TransactionStatus.Started)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has not been started.");
            }
        }

        private void End(bool rollBack, TransactionStatus result)
        {
            document.CloseScope(scope, rollBack);
            document.openTransaction = null;
            status = result;
        }
    }
}
