/*
 * Base class for the per-element checks. A subclass overrides CheckKind and Check, returning a
 * CheckResult when an element fails and null otherwise. The RevitData constructor stores the data
 * and its Document, which Update, GetFamilyDetail and ErrInfo rely on; the parameterless
 * constructor leaves both null. Update reruns Check on a stored result's element to decide whether
 * the result can be dropped. ErrInfo formats the description text that checkers put into
 * CheckResult.Descript.
 */
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCOperation;

namespace ModelCheck
{
    /// <summary>
    /// 审查构件的基类
    /// </summary>
    public abstract class ElementChecker
    {
        /// <summary>
        /// 系统数据
        /// </summary>
        protected RevitData curData = null;
        /// <summary>
        /// 文件
        /// </summary>
        protected Document curDoc = null;
        /// <summary>
        /// 检查相关内容类型
        /// </summary>
        public virtual CheckKind CheckKind
        {
            get
            {
                return CheckKind.Others;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ElementChecker() { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data"></param>
        public ElementChecker(RevitData data)
        {
            curData = data;
            curDoc = data.Document;
        }
        /// <summary>
        /// 检查
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public virtual CheckResult Check(Element element)
        {
            return null;
        }
        /// <summary>
        /// 尝试更新，当检查不出问题时，返回manager移除该结果
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool Update(CheckResult result)
        {
            // Results marked Perfect are reported as removable without looking up the element.
            if (result.Perfect)
            {
                return true;
            }
            bool needRemove = false;
            // A deleted element makes GetElement return null and takes the else branch.
            Element element=  curDoc.GetElement(new ElementId(result.CurElement));
            if (element!=null)
            {
                // The rerun uses the subclass Check, and null means the problem is gone. A
                // non-null rerun keeps the old result unchanged rather than replacing it.
                CheckResult recheckResult = Check(element);
                if (recheckResult == null)
                {
                    needRemove = true;
                }
            }
            else
            {
                // A result whose element no longer exists is marked as not locatable and is
                // removed.
                result.CanLocation = false;
                needRemove = true;
            }
            return needRemove;
        }

        /// <summary>
        /// 修复
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool Repair(CheckResult result)
        {
            return false;
        }
        public string GetFamilyDetail(ElementId elementId)
        {
            string familyDetail = string.Empty;

            Element element = curDoc.GetElement(elementId);
            FamilyTag tag1 = RevitController.Category(element);
            FamilyTag tag2 = RevitController.Family(element);
            FamilyTag tag3 = RevitController.ElementType(element);
            // Joins the category, family and type names with backslashes, as Category\Family\Type.
            // This is the text ErrInfo shows in brackets after each id.
            return tag1.Name + "\\" + tag2.Name + "\\" + tag3.Name;
        }

        /// <summary>
        /// 错误描述结果
        /// </summary>
        /// <param name="result"></param>
        /// <param name="descript"></param>
        /// <returns></returns>
        public virtual string ErrInfo(CheckResult result, string descript = "")
        {
            // A null result and the element id -1 both give an empty description.
            if (result == null)
            {
                return "";
            }
            if (result.CurElement == -1)
            {
                return "";
            }
            // An empty descript falls back to the result's Content text.
            if (string.IsNullOrEmpty(descript))
            {
                descript = result.Content;
            }
            string infos = "";
            // Each id is followed by its family detail in brackets, and related ids are joined by
            // /. For example, CurElement 101 with Relations 202 and 303 and text X gives
            // 101(...)与202(...)/303(...)X, and with no relations just 101(...)X.
            string curelement = result.CurElement.ToString() + "(" + GetFamilyDetail(new ElementId(result.CurElement)) + ")";
            int idx = 0;
            foreach (int id in result.Relations)
            {
                infos += id.ToString();
                ElementId elemId = new ElementId(id);
                infos += "(" + GetFamilyDetail(elemId) + ")";
                if (idx != result.Relations.Count - 1)
                {
                    infos += "/";
                }
                idx++;
            }
            if (string.IsNullOrEmpty(infos))
            {
                return curelement + descript;
            }
            return curelement + "与" + infos + descript;
        }
    }
}
