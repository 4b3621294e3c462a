// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>Groups transactions: RollBack undoes all the transactions committed inside it.</summary>
    public class TransactionGroup
    {
        private readonly Document document;
        private string name;
        private ChangeScope scope;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document)
        {
            this.document = document;
        }

        public void SetName(string name)
        {
            this.name = name;
        }

        public TransactionStatus Start()
        {
            scope = document.OpenScope();
            status = TransactionStatus.Started;
            return status;
        }

        public TransactionStatus Start(string transGroupName)
        {
            name = transGroupName;
            return Start();
        }

        /// <summary>
        /// Commit and RollBack here skip any check that the group was started, unlike Revit, which
        /// throws when it was not.
        /// </summary>
        public TransactionStatus Commit()
        {
            document.CloseScope(scope, false);
            status = TransactionStatus.Committed;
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
