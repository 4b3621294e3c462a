/*
 * Holds the records that a model check produces. CheckObject names one element by its id, a
 * document id and its GLD type text, with value equality and a total order by document, then id,
 * then type. CheckResult ties a checked element (CurElement) to related elements and a check kind,
 * and carries display and repair state for a bound view through Prism's NotificationObject. Its
 * ToString sorts all involved elements into one key. Equals compares that key plus the kind, so a
 * result found from either side of a pair counts as a duplicate.
 */
using System;
using Microsoft.Practices.Prism.ViewModel;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Text;
using RevitAnalyzer;
namespace ModelCheck
{
    /// <summary>
    /// Element reference, used both as the main element of a result and as each related element. It
    /// holds plain ints and a string, not Revit objects.
    /// </summary>
    public class CheckObject
    {
        public CheckObject(int id, int docId, string gldType)
        {
            Id = id;
            Document = docId;
            GLDType = gldType;
        }
        /// <summary>
        /// Leaves Id and Document at 0 and GLDType null.
        /// </summary>
        public CheckObject()
        {
        }
        public int Id { get; set; }
        public int Document { get; set; }
        public string GLDType { get; set; }

        /// <summary>
        /// Uses an exact runtime type check, so an instance of a class derived from CheckObject
        /// never equals a plain one, even with the same fields. GLDType is compared
        /// case-sensitively, and two null GLDType values compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {

            if (obj == null || obj.GetType() != typeof(CheckObject))
            {
                return false;
            }

            CheckObject tmp = obj as CheckObject;

            if (Id == tmp.Id && Document == tmp.Document && string.Compare(tmp.GLDType, GLDType, false) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Produces "Id-Document-GLDType". For example, id 5, document 0 and type "Beam" give
        /// "5-0-Beam"; a null type leaves the tail empty. CheckResult.ToString joins these pieces
        /// into its comparison key.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(Id);
            builder.Append('-');
            builder.Append(Document);
            builder.Append('-');
            builder.Append(GLDType);
            return builder.ToString();
        }

        /// <summary>
        /// Comparison for List.Sort. It returns 0 when the objects are equal; otherwise it returns
        /// -1 or 1 from operator &lt;, ranking by Document, then Id, then GLDType.
        /// </summary>
        public static int Sort(CheckObject x, CheckObject y)
        {
            if (x.Equals(y))
            {
                return 0;
            }
            if (x < y)
            {
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// Document decides first, so (id 9, document 0) sorts before (id 3, document 1). GLDType
        /// is compared only when both ids match, using a case-sensitive, culture-based string
        /// comparison.
        /// </summary>
        public static bool operator <(CheckObject x, CheckObject y)
        {
            if (x.Document < y.Document)
            {
                return true;
            }
            if (x.Document == y.Document)
            {
                if (x.Id < y.Id)
                {
                    return true;
                }
                if (x.Id == y.Id && string.Compare(x.GLDType, y.GLDType, false) < 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True exactly when the pair is neither equal nor ordered by &lt;. Together, &lt;, &gt;
        /// and Equals place every pair in one of three cases.
        /// </summary>
        public static bool operator >(CheckObject x, CheckObject y)
        {
            if (x.Equals(y) || x < y)
            {
            }
            else
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// One finding of a check. CurElement is the element reported, Relations holds the other
    /// elements involved, and CheckKind, Content and Descript say what was found. Setters that call
    /// RaisePropertyChanged update bound views. CurElement, Relations, CheckKind, CanLocation,
    /// Ignore, Perfect and ViewId change without notification.
    /// </summary>
    public class CheckResult : NotificationObject
    {
        /// <summary>
        /// Starts at -1, which ViewId returns until it is set.
        /// </summary>
        private int viewId = -1;
        /// <summary>
        /// Defaults to true, so a new result can be located unless CanLocation is cleared.
        /// </summary>
        private bool canLocation = true;
        public CheckObject CurElement
        {
            get;
            set;
        }

        private string _content;

        public string Content
        {
            get { return _content; }
            set 
            { 
                _content = value;
                RaisePropertyChanged(() => Content);
            }
        }
        /// <summary>
        /// Public backing list, created empty so that Relations is not null unless it is set to
        /// null. RelationIDs and ToString read this field directly.
        /// </summary>
        public List<CheckObject> _relations = new List<CheckObject>();

        /// <summary>
        /// The setter replaces the whole list and raises no notification.
        /// </summary>
        public List<CheckObject> Relations
        {
            get { return _relations; }
            set
            {
                _relations = value;
            }
        }
        public CheckKind CheckKind
        {
            get;
            set;
        }

        private string _gldType;

        public string GLDType
        {
            get { return _gldType; }
            set 
            { 
                _gldType = value;
                RaisePropertyChanged(()=>GLDType);
            }
        }

        private string _descript;

        public string Descript
        {
            get { return _descript; }
            set 
            { 
                _descript = value;
                RaisePropertyChanged(()=>Descript);
            }
        }

        public bool CanLocation
        {
            get { return canLocation; }
            set { canLocation = value; }
        }

        private RepairState _state;

        public RepairState State
        {
            get { return _state; }
            set 
            { 
                _state = value;
                RaisePropertyChanged(()=>State);
            }
        }

        public bool Ignore
        {
            get;
            set;
        }

        public bool Perfect
        {
            get;
            set;
        }

        /// <summary>
        /// Holds a new GUID text for each instance, so two results that Equals treats as the same
        /// still have different values. It plays no part in equality.
        /// </summary>
        public string UniqueID
        {
            get;
            protected set;
        }

        public int ViewId
        {
            get { return viewId; }
            set { viewId = value; }
        }

        private ImageSourceCategory _locateState;

        public ImageSourceCategory LocateState
        {
            get { return _locateState; }
            set 
            { 
                _locateState = value;
                RaisePropertyChanged(()=>LocateState);
            }
        }
        /// <summary>
        /// The refresh, ignore and auto-correct icons start at their own categories, while
        /// LocateState starts at the enum's default value.
        /// </summary>
        private ImageSourceCategory _refreshState = ImageSourceCategory.eRefresh;

        public ImageSourceCategory RefreshState
        {
            get { return _refreshState; }
            set 
            { 
                _refreshState = value;
                RaisePropertyChanged(()=>RefreshState);
            }
        }

        private ImageSourceCategory _ignoreState = ImageSourceCategory.eIgnore;

        public ImageSourceCategory IgnoreState
        {
            get { return _ignoreState; }
            set 
            { 
                _ignoreState = value;
                RaisePropertyChanged(()=>IgnoreState);
            }
        }

        private ImageSourceCategory _autoCorrectState = ImageSourceCategory.eAutoCorrect;

        public ImageSourceCategory AutoCorrectState
        {
            get { return _autoCorrectState; }
            set 
            { 
                _autoCorrectState = value;
                RaisePropertyChanged(()=>AutoCorrectState);
            }
        }

        private int _foregroundColor;

        public int ForegroundColor
        {
            get 
            {
                return _foregroundColor;
            }
            set
            {
                _foregroundColor = value;
                RaisePropertyChanged(() => ForegroundColor);
            }
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set 
            { 
                _isSelected = value;
                RaisePropertyChanged(()=>IsSelected);
            }
        }

        public CheckResult()
        {
          UniqueID  = Guid.NewGuid().ToString();

        }


        /// <summary>
        /// Converts relations to Revit ElementIds, taking only those whose Document is 0 or below.
        /// Relations with a positive Document are left out, and the rest keep their order.
        /// </summary>
        public IList<ElementId> RelationIDs()
        {
            IList<ElementId> result = new List<ElementId>();
            foreach (var item in _relations)
            {
                if (item.Document < 1)
                {
                    result.Add(new ElementId(item.Id));
                }
            }
            return result;
        }

        /// <summary>
        /// Throws NullReferenceException if CurElement has not been set.
        /// </summary>
        public ElementId CurElementId()
        {
            return new ElementId(CurElement.Id);
        }

        /// <summary>
        /// Builds an order-independent key by putting the main element and all relations in one
        /// list and sorting it. A result on A with relation B and a result on B with relation A
        /// therefore give the same text. For example, main (5,0,"A") and relation (3,0,"B") sort to
        /// "3-0-B-5-0-A".
        /// </summary>
        public override string ToString()
        {
            List<CheckObject> lst = new List<CheckObject>();
            lst.Add(CurElement);
            lst.AddRange(_relations);
            lst.Sort(CheckObject.Sort);
            StringBuilder builder = new StringBuilder();
            for (int i = 0, icount = lst.Count; i < icount; i++)
            {
                builder.Append(lst[i].ToString());
                if (i < icount - 1)
                {
                    builder.Append('-');
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Two results are equal when they share CheckKind and their ToString keys match, ignoring
        /// case. Ignore, State, Descript and UniqueID play no part. Instances of classes derived
        /// from CheckResult also pass the is test.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is CheckResult))
            {
                return false;
            }
            CheckResult result = obj as CheckResult;
            if (this.CheckKind != result.CheckKind)
            {
                return false;
            }
            if (string.Compare(result.ToString(), this.ToString(), true) != 0)
            {
                return false;
            }

            return true;
        }

        public void Print()
        { 
            
        }
    }
}
