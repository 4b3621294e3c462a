// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>A part of the open transaction that can be rolled back on its own.</summary>
    public class SubTransaction
    {
        private readonly Document document;
        private ChangeScope scope;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public SubTransaction(Document document)
        {
            this.document = document;
        }

        public TransactionStatus Start()
        {
            document.CheckModifiable();
            scope = document.OpenScope();
            status = TransactionStatus.Started;
            return status;
        }

        public TransactionStatus RollBack()
        {
            document.CloseScope(scope, true);
            status = TransactionStatus.RolledBack;
            return status;
        }

        public TransactionStatus GetStatus()
        {
            return status;
        }
    }
}
