/*
 * Checks doors, windows and openings against the element that hosts them. Check keeps only
 * elements whose GLD type is in the opening list and finds the host from Opening.Host or
 * FamilyInstance.Host. It reports 无主体 when there is no host or when the host's GLD type is not an
 * allowed host. Hosts that pass go to Handle, which, for wall hosts, reads an exterior side face
 * and uses DoorContainWall and OutWall to decide whether the opening lies outside its wall.
 * ErrInfo is overridden to put the description before the related host ids.
 */
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCOperation;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelCheck
{
      /// <summary>
    /// 门窗洞口与门窗洞口所在母体的检查器
    /// </summary>
    class OpenningAndHostChecker : ElementChecker
    {
        /// <summary>
        /// 门窗洞口所允许的构件类型范围
        /// </summary>
        private string[] OPENNING = new string[] { "墙洞", "天窗", "飘窗", "窗", "门", "板洞" };

        /// <summary>
        /// 门窗洞口所允许的母体类型范围
        /// </summary>
        private string[] HOST = new string[] { "墙", "内墙", "剪力墙", "砌体墙", "保温墙", "幕墙", "墙面", "踢脚", "墙裙", "保温层", "楼地面", "天棚", "屋面", "吊顶", "现浇板", "屋顶", "板" };

        /// <summary>
        /// 检查相关内容类型
        /// </summary>
        public override CheckKind CheckKind
        {
            get
            {
                return CheckKind.OpenningAndHost;
            }
        }

        public OpenningAndHostChecker(RevitData data) : base(data) { }

        /// <summary>
        /// 检查
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public override CheckResult Check(Element element)
        {
            // The GLD type decides both the filter and the GLDType stored in any result. Matching
            // against the list is exact and case-insensitive.
            string gldType = RevitController.GetGLDType(element, curData);
            if (!OPENNING.ToList().Exists(delegate (string e) {
                return string.Compare(e, gldType, true) == 0;
            }))
            {
                return null;
            }
            Element host = null;
            // Elements that are neither an Opening nor a FamilyInstance keep host null and are
            // reported as having no host.
            if (element is Opening)
            {
                host = (element as Opening).Host;
            }
            else if (element is FamilyInstance)
            {
                host = (element as FamilyInstance).Host;
            }
            if (host == null)
            {
                var res = new CheckResult();
                res.GLDType = gldType;
                res.State = RepairState.Manual;
                res.Perfect = false;
                res.CurElement = element.Id.IntegerValue;
                res.CheckKind = CheckKind;
                res.Content = CheckKindUtil.ToString(CheckKind);
                res.Descript = ErrInfo(res, "无主体");
                return res;
            }
            // A missing host and a host of a disallowed type produce the same manual 无主体 result,
            // with no relation to the host.
            string hostGLDType = RevitController.GetGLDType(host, curData);
            if (!HOST.ToList().Exists(delegate (string e) {
                return string.Compare(e, hostGLDType, true) == 0;
            }))
            {
                var res = new CheckResult();
                res.GLDType = gldType;
                res.State = RepairState.Manual;
                res.Perfect = false;
                res.CurElement = element.Id.IntegerValue;
                res.CheckKind = CheckKind;
                res.Content = CheckKindUtil.ToString(CheckKind);
                res.Descript = ErrInfo(res, "无主体");
                return res;
            }
            // A host that is not a Wall becomes null through the as cast, and Handle returns null
            // for it. An exception anywhere in Handle also yields null.
            try
            {
                // Handle's result is returned; an exception during the check yields null.
                return Handle(element, host as Wall);
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// 判断门窗洞口超出所在母体的检查
        /// </summary>
        /// <param name="element">门窗洞口构件</param>
        /// <param name="host">门窗所在母体</param>
        /// <returns></returns>
        public CheckResult Handle(Element element, Wall host)
        {
            if (host == null)
            {
                return null;
            }

            // The first exterior side-face reference that resolves to geometry is used. If none
            // does, faceObject stays null.
            IList<Reference> references = HostObjectUtils.GetSideFaces(host, ShellLayerType.Exterior);
            GeometryObject faceObject = null;
            foreach (Reference r in references)
            {
                faceObject = host.GetGeometryObjectFromReference(r);
                if (faceObject != null)
                {
                    break;
                }
            }
            // A face that is not planar also leaves face null, and OutWall then returns false.
            PlanarFace face = faceObject as PlanarFace;
            string gldType = RevitController.GetGLDType(element, curData);
            bool zeroFace = false;
            // The DoorContainWall test runs only when the face's area is exactly 0. Any other area
            // leaves zeroFace false.
            if (face!=null&& face.Area.Equals(0))
            {
                zeroFace = DoorContainWall(element, host);
            }
            bool outWall = OutWall(element, face, host);
            
            if (zeroFace||outWall)
            {
                var res = new CheckResult();
                res.GLDType = gldType;
                res.State = RepairState.Manual;
                res.Perfect = false;
                res.CurElement = element.Id.IntegerValue;
                // The host id goes into Relations, so ErrInfo appends the host's id and family
                // detail after 超出主体.
                res.Relations.Add(host.Id.IntegerValue);
                res.CheckKind = CheckKind;
                res.Content = CheckKindUtil.ToString(CheckKind);
                res.Descript = ErrInfo(res, "超出主体");
                return res;
            }
            return null;
        }

        /// <summary>
        /// 判断构件是否被挤压冲淡为一个平面的检查
        /// </summary>
        /// <param name="element"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        private bool DoorContainWall(Element element, Wall host)
        {
            try
            {
                // hostSize multiplies the wall's computed volume by its user height parameter.
                // With volume 2 and height 10 it is 20, so an element area of 25 returns true.
                double hostSize = host.get_Parameter(BuiltInParameter.HOST_VOLUME_COMPUTED).AsDouble()
                    * host.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();
                var r = element.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble();
                return r >= hostSize;
            }
            catch (Exception ex)
            {
                // A missing parameter gives a null Parameter, whose AsDouble call throws. That and
                // any other error return false.
                return false;
            }
        }

        /// <summary>
        /// 通过face构件和zeroface构件判断门窗洞口挤出墙的检查
        /// </summary>
        /// <param name="element"></param>
        /// <param name="face"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        private bool OutWall(Element element, PlanarFace face, Wall host)
        {
            if (face == null)
            {
                return false;
            }
            // get_BoundingBox(null) gives the model-space box. An element or wall without one
            // makes the next lines throw, which Check catches and turns into null.
            BoundingBoxXYZ u = element.get_BoundingBox(null);
            BoundingBoxXYZ ouWall = host.get_BoundingBox(null);
            XYZ ulmin = u.Min;
            XYZ ulmax = u.Max;
            // Besides Min and Max, two mixed corners are tested: max X and Y with min Z, and min X
            // and Y with max Z.
            XYZ urmin = new XYZ(u.Max.X, u.Max.Y, u.Min.Z);
            XYZ urmax = new XYZ(u.Min.X, u.Min.Y, u.Max.Z);
            // Face.Project returns null when a point has no projection onto the face, so the
            // height test below runs only when none of the four corners projects. That test is
            // true when the element's Z range lies wholly above or below the wall's, touching
            // included; for example, a wall spanning Z 0 to 10 and an element spanning Z 10 to 12.
            if (face.Project(ulmin)==null&& face.Project(ulmax) == null && face.Project(urmin) == null && face.Project(urmax) == null)
            {
                //如果构件不在墙体内,或者构件不在墙体高度范围内
                if (u.Min.Z >= ouWall.Max.Z || u.Max.Z <= ouWall.Min.Z)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same as the base ErrInfo except for ordering: the description comes before the related
        /// ids, as in 101(...)超出主体202(...). Several relations are still joined by /.
        /// </summary>
        public override string ErrInfo(CheckResult result, string descript = "")
        {
            if (result == null)
            {
                return "";
            }
            if (result.CurElement == -1)
            {
                return "";
            }
            if (string.IsNullOrEmpty(descript))
            {
                descript = result.Content;
            }
            string infos = "";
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
            return curelement + descript + infos;
        }
    }
}
