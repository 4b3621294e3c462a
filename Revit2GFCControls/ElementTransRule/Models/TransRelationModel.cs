/*
 * Holds a three-level tree of bindable data: each ProfessionItem owns a collection of GLDTypeItem,
 * and each GLDTypeItem owns a collection of TransPair, each pairing a GQIName with a keyword.
 * Every property setter raises PropertyChanged through Prism's NotificationObject, even when the
 * value is unchanged, so bound WPF views refresh. Clone at each level, and the constructors that
 * take collections, copy item by item down to fresh TransPair objects, so editing a copy leaves
 * the source tree untouched.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Controls;
using Autodesk.Revit.DB;

namespace Revit2GFCControls.ElementTransRule.Models
{
    public class TransPair : NotificationObject
    {        
        private string gqiName;		
        private bool isNameReadOnly;
        private string keyword;
        public string GQIName
        {
            set
            {
                this.gqiName = value;
                this.RaisePropertyChanged("GQIName");
            }
            get
            {
                return gqiName;
            }
        }
        
        public bool IsNameReadOnly
        {
            set
            {
                this.isNameReadOnly = value;
                this.RaisePropertyChanged("IsNameReadOnly");
            }
            get
            {
                return isNameReadOnly;
            }
        }

        public string Keyword
        {
            set
            {
                this.keyword = value;
                this.RaisePropertyChanged("Keyword");
            }
            get
            {
                return keyword;
            }
        }
        public TransPair()
        {
            gqiName = "";
            keyword = "";
            isNameReadOnly = true;
        }
        public TransPair(string name, string key)
        {
            gqiName = name;
            keyword = key;          
            isNameReadOnly = true;
        }

        /// <summary>
        /// The read-only flag is copied after construction because the two-argument constructor
        /// always sets it to true, so a pair made editable would otherwise come back read-only.
        /// </summary>
        public TransPair Clone()
        {
            TransPair iPair = new TransPair(gqiName, keyword);
            iPair.isNameReadOnly = isNameReadOnly;
            return iPair;
            
        }

        /// <summary>
        /// Overloads rather than overrides object.Equals, so collection lookups such as Contains
        /// still use reference equality. Both strings are compared with String.CompareTo, which is
        /// culture-sensitive. A null argument, or a null GQIName or Keyword on the argument, throws
        /// NullReferenceException. For example, ("A","k") against ("A","k") gives 0 and 0, so the
        /// result is true.
        /// </summary>
        public bool Equals(TransPair compPair)
        {
            if (compPair.GQIName.CompareTo(gqiName) == 0 && compPair.Keyword.CompareTo(keyword) == 0)
                return true;
            else
                return false;
        }

    }

    /// <summary>
    /// One type entry with its own list of TransPair. Both constructors create the collection
    /// non-null, though the Pairs setter accepts any value.
    /// </summary>
    public class GLDTypeItem :NotificationObject
    {
        private string normerixTypeName;
        
        private ObservableCollection<TransPair> pairs;
        public string GLDTypeName
        {
            set
            {
                this.normerixTypeName = value;
                this.RaisePropertyChanged("GLDTypeName");
            }
            get
            {
                return normerixTypeName;
            }
        }
        public ObservableCollection<TransPair> Pairs
        {
            set
            {
                this.pairs = value;
                this.RaisePropertyChanged("Pairs");
            }
            get
            {
                return pairs;
            }
        }
        public GLDTypeItem()
        {
            normerixTypeName = "";
            pairs = new ObservableCollection<TransPair>();
        }      
        /// <summary>
        /// Copies each incoming pair instead of adopting the caller's collection, so later edits to
        /// either side stay separate. A null iPairs throws.
        /// </summary>
        public GLDTypeItem(string name, ObservableCollection<TransPair> iPairs)
        {
            normerixTypeName = name;
            pairs = new ObservableCollection<TransPair>();
            foreach (TransPair tPair in iPairs)
            {
                TransPair iPair = tPair.Clone();
                pairs.Add(iPair);
            }
        }

        /// <summary>
        /// Sets the name through the public setter and fills the default constructor's empty
        /// collection with cloned pairs. PropertyChanged fires here before any listener can be
        /// attached.
        /// </summary>
        public GLDTypeItem Clone()
        {
            GLDTypeItem iItem = new GLDTypeItem();
            iItem.GLDTypeName = normerixTypeName;
            foreach (TransPair tPair in pairs)
            {
                TransPair iPair = tPair.Clone();
                iItem.Pairs.Add(iPair);
            }
            return iItem;
        }
    }

    public class ProfessionItem : NotificationObject
    {
        private string professionName;
        private string systemKeyword;
        private ObservableCollection<GLDTypeItem> normerixItems;
        public string ProfessionName
        {
            set
            {
                this.professionName = value;
                this.RaisePropertyChanged("ProfessionName");
            }
            get
            {
                return professionName;
            }
        }
        public string SystemKeyword
        {
            set
            {
                this.systemKeyword = value;
                this.RaisePropertyChanged("SystemKeyword");
            }
            get
            {
                return systemKeyword;
            }
        }
        public ObservableCollection<GLDTypeItem> GldItems
        {
            set
            {
                this.normerixItems = value;
                this.RaisePropertyChanged("GldItems");
            }
            get
            {
                return normerixItems;
            }
        }
        public ProfessionItem()
        {
            professionName = "";
            systemKeyword = "";
            normerixItems = new ObservableCollection<GLDTypeItem>();
        }
        /// <summary>
        /// Each GLDTypeItem is cloned, which in turn clones its pairs, so the new item shares no
        /// objects with iNormerixItems.
        /// </summary>
        public ProfessionItem(string name, string keyword, ObservableCollection<GLDTypeItem> iNormerixItems)
        {
            professionName = name;
            systemKeyword = keyword;
            normerixItems = new ObservableCollection<GLDTypeItem>();
            foreach (GLDTypeItem tItem in iNormerixItems)
            {
                GLDTypeItem iItem = tItem.Clone();
                normerixItems.Add(iItem);
            }
        }

        /// <summary>
        /// Deep copy: the profession name and keyword are strings, and each child GLDTypeItem is
        /// cloned down to its pairs.
        /// </summary>
        public ProfessionItem Clone()
        {
            ProfessionItem iItem = new ProfessionItem();
            iItem.ProfessionName = professionName;
            iItem.SystemKeyword = systemKeyword;
            foreach (GLDTypeItem tItem in normerixItems)
            {
                GLDTypeItem iGtem = tItem.Clone();
                // Added through the getter of the fresh collection made by the default
                // constructor, so no PropertyChanged is raised for GldItems.
                iItem.GldItems.Add(iGtem);
            }
            return iItem;
        }
    }
}
