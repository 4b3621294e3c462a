/*
 * Keeps one shared model, reached through Current(), that holds the active Revit document, the
 * configuration tables, the collected RevitData list, floor-splitting settings and product text.
 * It also offers static helpers that turn Revit elements into FamilyTag labels. ElementType is the
 * main helper: it reads ProductType to choose GGJ parameter naming or DORLETOR quote replacement,
 * and it names wall sweeps after their profile. For device categories it calls GetDevicePosfix,
 * which calls ElementType again on the connected pipe with the lowest id. Category, ElementType
 * and Family catch exceptions and return null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using GLDRevitAPI;
using Revit2GFCModel.DataStorager;

namespace Revit2GFCModel
{
    public class RevitModel
    {
        private Document _curDocument;

        public Document CurDocument
        {
            get { return _curDocument; }
            // Assigning a non-null document always builds a fresh DocStorager for it. Assigning
            // null leaves the previous DocStorager in place.
            set
            {
                _curDocument = value;

                if (null != _curDocument)
                {
                    DocStorager = new DocumentStoragerMananger(_curDocument);
                }
            }
        }

        public Dictionary<int, string> GGJPropertyTable
        {
            get { return ggjPropertyTable; }
        }

        List<RevitData> revitDataCollection = new List<RevitData>();
        List<int> contents = new List<int>();
        List<BuiltInCategory> categories = new List<BuiltInCategory>();
        /// <summary>
        /// Each HashSet here is built with its own comparer, so that comparer decides which entries
        /// count as duplicates, not reference equality.
        /// </summary>
        HashSet<ProfessionKeywordConfig> professionKeywordTable = new HashSet<ProfessionKeywordConfig>(ProfessionKeywordConfigComparer.Comparer);
        HashSet<KeywordConfig> elementKeywordTable = new HashSet<KeywordConfig>(KeywordConfigComparer.Comparer);
        Dictionary<string, HashSet<KeywordConfig>> elementKeywordTableGTJ = new Dictionary<string, HashSet<KeywordConfig>>();
        HashSet<GLDTypeConfig> gldTypeConfigTable = new HashSet<GLDTypeConfig>(GLDTypeConfigComparer.Comparer);
        HashSet<PressionPartition> professionTable = new HashSet<PressionPartition>(PressionPartitionComparer.Comparer);
        HashSet<GLDElementConfig> gldElementCategoryTable = new HashSet<GLDElementConfig>(GLDElementConfigComparer.Comparer);
        /// <summary>
        /// Keys are compared against element.Category.Id.IntegerValue in ElementType. Values are
        /// parameter names whose string value replaces the type name when ProductType is "GGJ".
        /// </summary>
        Dictionary<int, string> ggjPropertyTable = new Dictionary<int, string>() { {-2001330, "柱名" }, {-2000100, "柱名" }, {-2000011, "名称" } , {-2001320, "梁名" }  };
        public Dictionary<string, IList<string>> WallAttchElementTable = new Dictionary<string, IList<string>>();
        public Dictionary<string, string> ChildParentTable = new Dictionary<string, string>();
        public IDictionary<string, string> ProjectInfoSettingTable = new Dictionary<string, string>();
        public Dictionary<string, List<int>> NoParentElemTable = new Dictionary<string, List<int>>();

        #region -break property define-
        private bool _breakByFLoor = true;
        /// <summary>
        /// This public list is the same instance that RevitLinks returns, so changes through either
        /// name are seen by both.
        /// </summary>
        public List<ElementId> _revitLinks = new List<ElementId>();

        private double _floorBelongValue = 0.5;
        private bool _isFirstSetProject = true;
        private bool _isFirstAnalysisData = true;
        private bool _isIdlingProcessChanged = false;
        private bool _isIdlingStoreAnalysisDataElement = false;

        private double wallRefValue = 100;
        private double groundRefValue = 80;
        #endregion

        private bool _changeProduct;
        private string _copyRight;
        private string _company;
        private string _title;
        private string _descript;
        private string _version;
        private string _productName;
        private string _productType;
        private DocumentStoragerMananger _docStorager;
        private RevitData _curRevitData;

        /// <summary>
        /// The private constructor means the only instance is the one Current() creates.
        /// </summary>
        private RevitModel()
        {
        }

        HashSet<SubKeywordConfig> subKeywordTable = new HashSet<SubKeywordConfig>(SubKeywordConfigComparer.Comparer);

        private static RevitModel currentModel = null;

        public bool BreakByFloor
        {
            get { return _breakByFLoor; }
            set { _breakByFLoor = value; }
        }

        public bool DocumentChanged { get; set; }

        public List<ElementId> RevitLinks
        {
            get { return _revitLinks; }
        }

        public double FloorBelongValue
        {
            get { return _floorBelongValue; }
            set { _floorBelongValue = value; }
        }

        public bool IsFirstSetProject
        {
            get { return _isFirstSetProject; }
            set { _isFirstSetProject = value; }
        }

        public bool IsFirstAnalysisData
        {
            get { return _isFirstAnalysisData; }
            set { _isFirstAnalysisData = value; }
        }

        public bool IsIdlingProcessChanged
        {
            get { return _isIdlingProcessChanged; }
            set { _isIdlingProcessChanged = value; }
        }

        public bool IsIdlingStoreAnalysisDataElement
        {
            get { return _isIdlingStoreAnalysisDataElement; }
            set { _isIdlingStoreAnalysisDataElement = value; }
        }

        public double WallRefValue
        {
            get { return wallRefValue; }
            set { wallRefValue = value; }
        }

        public double GroundRefValue
        {
            get { return groundRefValue; }
            set { groundRefValue = value; }
        }

        public bool ChangeProduct { get => _changeProduct; set => _changeProduct = value; }
        public string CopyRight { get => _copyRight; set => _copyRight = value; }
        public string Company { get => _company; set => _company = value; }
        public string Title { get => _title; set => _title = value; }
        public string Descript { get => _descript; set => _descript = value; }
        public string Version { get => _version; set => _version = value; }
        public string ProductName { get => _productName; set => _productName = value; }
        public string ProductType { get => _productType; set => _productType = value; }
        public DocumentStoragerMananger DocStorager { get => _docStorager; set => _docStorager = value; }
        public RevitData CurRevitData { get => _curRevitData; set => _curRevitData = value; }

        /// <summary>
        /// The instance is created on the first call and then reused, so all static helpers and
        /// callers share its tables and settings.
        /// </summary>
        public static RevitModel Current()
        {
            if (currentModel == null)
                currentModel = new RevitModel();
            return currentModel;
        }

        public HashSet<PressionPartition> ProfessionTable
        {
            get { return professionTable; }
        }

        public HashSet<ProfessionKeywordConfig> ProfessionKeywordTable
        {
            get { return professionKeywordTable; }
        }

        public HashSet<GLDTypeConfig> DORLETORTypeConfigTable
        {
            get { return gldTypeConfigTable; }
        }

        public List<RevitData> RevitDataCollection
        {
            get { return revitDataCollection; }
        }

        public List<int> CheckContents
        {
            get { return contents; }
        }

        public List<BuiltInCategory> Categories
        {
            get { return categories; }
        }

        public HashSet<KeywordConfig> KeywordTable
        {
            get { return elementKeywordTable; }
        }

        public Dictionary<string, HashSet<KeywordConfig>> KeywordTableGTJ
        {
            get { return elementKeywordTableGTJ; }
        }

        public HashSet<GLDElementConfig> GLDElementCategoryTable
        {
            get { return gldElementCategoryTable; }
        }

        /// <summary>
        /// Replacing the set drops the comparer given in the initializer unless the new set brings
        /// its own.
        /// </summary>
        public HashSet<SubKeywordConfig> SubKeywordTable
        {
            get { return subKeywordTable; }
            set { subKeywordTable = value; }
        }

        /// <summary>
        /// This empties eight collections. It leaves elementKeywordTableGTJ,
        /// gldElementCategoryTable, ggjPropertyTable, the public dictionaries, the links list and
        /// all settings untouched.
        /// </summary>
        public void Clear()
        {
            revitDataCollection.Clear();
            contents.Clear();
            categories.Clear();
            professionKeywordTable.Clear();
            elementKeywordTable.Clear();
            gldTypeConfigTable.Clear();
            professionTable.Clear();
            subKeywordTable.Clear();
        }

        /// <summary>
        /// List.Find returns the first entry whose UniqueID matches, or null when none does.
        /// </summary>
        public static RevitData FindRevtiDataById(int id)
        {
            return Current().revitDataCollection.Find((RevitData e) => { return e.UniqueID == id; });
        }

        /// <summary>
        /// Any exception, such as an element without a category, yields null rather than a tag.
        /// </summary>
        public static FamilyTag Category(Element element)
        {
            FamilyTag category;
            try
            {
                category = new FamilyTag(element.Category.Name, element.Category.Id.IntegerValue);
            }
            catch
            {
                category = null;
            }

            return category;
        }

        /// <summary>
        /// This is non-empty only for Pipe elements that have the named parameter. All other
        /// elements get an empty string, which ElementType uses as the default postfix.
        /// </summary>
        public static string GetSystemTypeName(Element element)
        {
            if (element is Pipe)
            {
                Parameter p = MultiVersionFunctions.GetElementParameter(element, "系统类型");
                if (null != p)
                {
                    string systemTypeName = p.AsValueString();
                    return systemTypeName;
                }
            }

            return "";
        }
        
        /// <summary>
        /// The postfix is built from one connected pipe. For a pipe type named "PVC" with system
        /// type "Cold", the result is "PVC,Cold[" followed by the JSON of that pipe's FamilyTag.
        /// Without a system type it is "PVC[" plus the JSON. If no pipes are found, it returns an
        /// empty string.
        /// </summary>
        public static string GetDevicePosfix(Element TransElement)
        {
            string postfix = "";
            HashSet<MEPCurve> pipes = new HashSet<MEPCurve>(ElementComparer.Comparer);
            HashSet<FamilyInstance> junctions = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            HashSet<FamilyInstance> tees = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            // The lookup fills all three sets, but only the pipes are read below.
            EdoCommonOperation.GetPipeOfDevice(TransElement, ref pipes, ref junctions, ref tees);
            if (pipes.Count > 0)
            {
                // The lowest integer id is chosen so the result does not depend on HashSet order.
                // For pipe ids 512, 307 and 900, pipe 307 supplies the postfix.
                int minId = pipes.First().Id.IntegerValue;
                MEPCurve minModeCurve = pipes.First();
                foreach (var p in pipes)
                {
                    if (p.Id.IntegerValue < minId)
                    { 
                        minId = p.Id.IntegerValue;
                        minModeCurve = p;
                    }
                }

                MEPCurve pipe = minModeCurve;
                // This re-enters ElementType for the pipe, so ProductType rules also apply to the
                // pipe's name.
                FamilyTag ft = ElementType(pipe);
                if (!string.IsNullOrEmpty(ft.SystemTypeName))
                {
                    postfix = ft.Name + "," + ft.SystemTypeName;
                }
                else
                {
                    postfix = ft.Name;
                }
                
                JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
                postfix += "[" + javaScriptSerializer.Serialize(ft);
            }
            return postfix;
        }

        /// <summary>
        /// ProductType must be set before this runs. Otherwise the Equals call throws, the catch
        /// runs, and the method returns null.
        /// </summary>
        public static FamilyTag ElementType(Element element)
        {
            FamilyTag elemType;
            try
            {
                string tName = string.Empty;
                if (null == element)
                {
                    elemType = null;
                    return elemType;
                }

                // Under GGJ, if the category is in the table and the named parameter holds a
                // non-empty string, that string becomes the name with id -1. The type lookup is
                // skipped. Otherwise the code falls through to the normal rules.
                if (RevitModel.Current().ProductType.Equals("GGJ"))
                {
                    if (Current().GGJPropertyTable.ContainsKey(element.Category.Id.IntegerValue))
                    {
                        string pptStr = Current().GGJPropertyTable[element.Category.Id.IntegerValue];
                        Parameter p = MultiVersionFunctions.GetElementParameter(element, pptStr);
                        if (null != p)
                        {
                            tName = p.AsString();
                            if (!string.IsNullOrEmpty(tName))
                            {
                                elemType = new FamilyTag(tName, -1);
                                return elemType;
                            }
                        }
                    }
                }

                // Wall sweeps are named after their profile element when one is set, and otherwise
                // after the default literal. The id is -1, and no postfix is added.
                if (element is WallSweep)
                {
                    tName = "默认";
                    WallSweep wallSweep = element as WallSweep;
                    WallSweepInfo wsI = wallSweep.GetWallSweepInfo();
                    if (wsI.ProfileId != ElementId.InvalidElementId)
                    {
                        tName = element.Document.GetElement(wsI.ProfileId).Name;
                    }

                    // For "DORLETOR", single quotes become spaces. Ordinary type names below follow the
                    // same rule.
                    if (RevitModel.Current().ProductType.Equals("DORLETOR"))
                        if (tName.Contains('\''))
                            tName = tName.Replace('\'', ' ');
                    elemType = new FamilyTag(tName, -1);
                    return elemType;
                }

                ElementId typeId = element.GetTypeId();
                Document doc = element.Document;
                Element curType = doc.GetElement(typeId);
                // The postfix starts as the pipe system type name, which is empty for non-pipes.
                // The device branch below may replace it.
                string posfix = GetSystemTypeName(element);
                // A missing category gives null here, because the fallback names below are built
                // from the category name.
                if (null == element.Category)
                {
                    elemType = null;
                    return elemType;
                }
                string cateName = element.Category.Name;
                List<string> devTypes = new List<string>
                {
                    "机械设备", "常规模型", "专用设备"
                };

                // Matching is done on Category.Name strings against these three literals. Elements
                // in those categories take their postfix from a connected pipe instead.
                if (devTypes.Contains(cateName))
                {
                    posfix = GetDevicePosfix(element);
                }

                // An element without a usable type is labelled by its category name with id -1. It
                // keeps the postfix worked out above.
                if (null == curType || !(curType is Autodesk.Revit.DB.ElementType))
                {
                    elemType = new FamilyTag(element.Category.Name, -1, posfix);
                    return elemType;
                }

                ElementType elementType = curType as ElementType;
                tName = elementType.Name;
                if (RevitModel.Current().ProductType.Equals("DORLETOR"))
                    if (tName.Contains('\''))
                        tName = tName.Replace('\'', ' ');
                // The tag carries the type element's integer id, unlike the fallbacks above, which
                // use -1.
                elemType = new FamilyTag(tName, elementType.Id.IntegerValue, posfix);
            }
            catch
            {
                // Any exception in the steps above, including one raised inside GetDevicePosfix,
                // ends as a null result.
                elemType = null;
            }

            return elemType;
        }

        /// <summary>
        /// The result depends on the kind of element. A FamilyInstance whose type is a FamilySymbol
        /// gets its family's name and id. Any other FamilyInstance gets its category name with id
        /// -1. A non-instance gets the name from FilterFamilyName with id -1.
        /// </summary>
        public static FamilyTag Family(Element element)
        {
            try
            {
                if (null == element)
                    return null;

                ElementId typeId = element.GetTypeId();
                Document doc = element.Document;
                Element curType = doc.GetElement(typeId);

                // With no ElementType, the category name is used. If the category is also missing,
                // the exception is caught and the method returns null.
                if (null == curType || !(curType is Autodesk.Revit.DB.ElementType))
                {
                    return new FamilyTag(element.Category.Name, -1);
                }

                ElementType elementType = curType as ElementType;
                if (element is FamilyInstance)
                {
                    if (elementType is FamilySymbol)
                    {
                        Family fa = (elementType as FamilySymbol).Family;
                        return new FamilyTag(fa.Name, fa.Id.IntegerValue);
                    }
                    else
                    {
                        return new FamilyTag(element.Category.Name, -1);
                    }

                }
                else
                {
                    return new FamilyTag(MultiVersionFunctions.FilterFamilyName(element), -1);
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
