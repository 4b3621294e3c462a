/*
 * Keeps one lazily created object that maps numeric function codes to (group, name) pairs and
 * sends operation records through a GUX client. The constructor builds the code table once.
 * SendTrackingInfo looks up a code, collects product details, account id, Revit version and
 * optional project details into a dictionary, serializes it to JSON and logs it.
 * SendNavigationTracking turns a wizard step index into one of four fixed codes. A few string and
 * bool properties hold export settings for callers, and a helper computes a file's MD5 from a
 * temporary copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using System.Security.Cryptography;
using System.IO;
using System.Web.Script.Serialization;
using Revit2GFCModel;
using Revit2GFCLogin;
using Revit2GFCControls.NavigationPage;

namespace Revit2GFCControls
{
    public class UserTrackingAction
    {
        /// <summary>
        /// Written into every payload under the key "产品线名称".
        /// </summary>
        private const string ProductLineName = "广联达BIM接口";

        public const string ExportModeAll = "导出全部图元";
        public const string ExportModeVisible = "导出可见图元";

        private static UserTrackingAction uniqueInstance;

        /// <summary>
        /// Created in the constructor and recreated in SendTrackingInfo if it is null.
        /// </summary>
        private JavaScriptSerializer jsonSerializer;
        /// <summary>
        /// Client that receives InitLog and LogAction calls. SendTrackingInfo recreates it if it is
        /// null.
        /// </summary>
        private GUXClientLib.GUXClientClass clint;
        /// <summary>
        /// Key is a code built by GetFunctionCode. Value is (group, name), which become fngroup and
        /// fnname in the payload.
        /// </summary>
        private Dictionary<string, KeyValuePair<string, string>> functionData;

        private string floorSet;

        public string FloorSet
        {
            get { return floorSet; }
            set { floorSet = value; }
        }

        private string exportMode;

        public string ExportMode
        {
            get { return exportMode; }
            set { exportMode = value; }
        }

        /// <summary>
        /// The defaults are "是" and true. Nothing in this class reads these fields.
        /// </summary>
        private string exportAllElement = "是";

        public string ExportAllElement
        {
            get { return exportAllElement; }
            set { exportAllElement = value; }
        }

        private bool isExportAll = true;

        public bool IsExportAll
        {
            get { return isExportAll; }
            set { isExportAll = value; }
        }

        private string hasLinkRevit;
        public string HasLinkRevit
        {
            get { return hasLinkRevit; }
            set { hasLinkRevit = value; }
        }

        /// <summary>
        /// Private, so the only way to get an instance is GetInstance. i is the leading digit, j
        /// the two-digit group and k the two-digit item inside the group. Each group below raises j
        /// and resets k to 0, so its first entry gets item 01.
        /// </summary>
        private UserTrackingAction()
        {
            functionData = new Dictionary<string, KeyValuePair<string, string>>();
            jsonSerializer = new JavaScriptSerializer();
            clint = new GUXClientLib.GUXClientClass();

            floorSet = "";
            exportMode = "";
            hasLinkRevit = "";

            //登录
            int i = 0 ;
            int j = 0 ;
            int k = 0 ;
            // All three counters go from 0 to 1 here, so login is code "10101".
            functionData[GetFunctionCode(++i, ++j, ++k)] = new KeyValuePair<string, string>("登录", "登录"); 

            //三个菜单启动
            functionData[GetFunctionCode(i, ++j, k)] = new KeyValuePair<string, string>("文档", "启动规范文档");
            // The previous entry passed k unchanged, so it kept k=1 as "10201". This entry and the
            // next become "10202" and "10203".
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("文档", "启动帮助文档");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("文档", "启动关于");

            // Resetting both counters before ++i starts the second business digit with group 01
            // again, so install is "20101" and uninstall "20102".
            j = 0;
            k = 0;

            //装机卸载
            functionData[GetFunctionCode(++i, ++j, ++k)] = new KeyValuePair<string, string>("装机/卸载", "安装GFC");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("装机/卸载", "卸载GFC");

            //备注：三个setting界面统一归类：工程概况、楼层转化、构件转化

            k = 0;

            //工程概况
            functionData[GetFunctionCode(i, ++j, ++k)] = new KeyValuePair<string, string>("工程概况", "工程名称");
            // This group is j=2, so its entries run from "20201" (工程名称) to "20210". Note that
            // "20209" is 取消.
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("工程概况", "结构类型");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("工程概况", "设防烈度");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("工程概况", "檐高");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("工程概况", "抗震等级");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("工程概况", "室内外地坪相对标高");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("工程概况", "链接模型勾选");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("工程概况", "完成");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("工程概况", "取消");
            // Entries with an empty name still get a code, here "20210". SendTrackingInfo would
            // then send fnname as "".
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("工程概况", "");

            k = 0;

            //楼层转化
            functionData[GetFunctionCode(i, ++j, ++k)] = new KeyValuePair<string, string>("楼层转化", "建筑标高/结构标高/全部标高");
            // The floor group is j=3. 完成 is "20307" and 取消 is "20308".
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层转化", "修改“首层标高”");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层转化", "勾选/不勾选revit标高");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层转化", "修改砼标号");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层转化", "修改保护层厚度");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层转化", "复制到其他楼层");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层转化", "完成");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层转化", "取消");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层转化", "");
            // Once k reaches 10, GetFunctionCode stops padding, so these two entries are "20310"
            // and "20311".
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层转化", "revit标高列表-右键【全选】");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层转化", "revit标高列表-右键【全消】");

            k = 0;

            //构件转化
            functionData[GetFunctionCode(i, ++j, ++k)] = new KeyValuePair<string, string>("构件转化", "点击未转化构件");
            // The component group is j=4. 完成 is "20410" and 取消 is "20411".
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化", "点击全部构件");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化", "点击应用到未转化");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化", "启动三维模型浏览");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化", "修改算量类别");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化", "修改算量子类别");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化", "修改混凝土标号");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化", "批量修改族名称");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化", "构件转化规则");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化", "完成");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化", "取消");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化", "");

            k = 0;

            //批量修改族名称
            functionData[GetFunctionCode(i, ++j, ++k)] = new KeyValuePair<string, string>("批量修改族名称", "复制族名称");
            // Batch family rename is group j=5, with codes "20501" to "20505".
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("批量修改族名称", "复制族类型名称");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("批量修改族名称", "替换族类型名称");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("批量修改族名称", "添加前缀");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("批量修改族名称", "添加后缀");

            k = 0;

            //构件转化规则
            functionData[GetFunctionCode(i, ++j, ++k)] = new KeyValuePair<string, string>("构件转化规则", "修改关键字");
            // Conversion rules are group j=6, with codes "20601" to "20607".
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化规则", "修改楼地面设定值");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化规则", "修改墙面设定值");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化规则", "导出规则");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化规则", "导入规则");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化规则", "应用");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件转化规则", "保存");
            
            k = 0;

            //楼层归属设置
            functionData[GetFunctionCode(i, ++j, ++k)] = new KeyValuePair<string, string>("楼层归属设置", "修改“设定值”");
            // Floor ownership is group j=7. 取消 is "20704" and the empty entry is "20705".
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层归属设置", "是否勾选“按楼层分割柱”");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层归属设置", "完成");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层归属设置", "取消");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("楼层归属设置", "");
            
            k = 0;

            //模型检查
            functionData[GetFunctionCode(i, ++j, ++k)] = new KeyValuePair<string, string>("模型检查", "启动模型检查");
            // Model check is group j=8. Its 19 entries run from "20801" to "20819".
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "当前楼层");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "选择楼层");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "构件选择");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "检查内容");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "检查已忽略项");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "过滤-构件");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "过滤-原因类型");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "查看维度-构件");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "查看维度-原因");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "批量刷新");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "批量修复");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "定位");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "刷新");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "忽略");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "智能修复");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "重新检查");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "导出EXCEL");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("模型检查", "执行检查");

            k = 0;

            //构件显隐
            functionData[GetFunctionCode(i, ++j, ++k)] = new KeyValuePair<string, string>("构件显隐", "启动构件显隐");
            // Visibility is group j=9, with codes "20901" to "20906".
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件显隐", "修改“算量维度”选择状态");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件显隐", "修改“revit维度”选择状态");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件显隐", "修改“楼层维度”选择状态");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件显隐", "即时刷新");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("构件显隐", "应用");

            k = 0;

            //导出
            functionData[GetFunctionCode(i, ++j, ++k)] = new KeyValuePair<string, string>("导出", "“勾选/不勾选“导出界面楼层”");
            // Export is group j=10, so the group part is "10" unpadded and codes run from "21001"
            // to "21012". 导出全部图元-导出 is "21003" and 可见 is "21004".
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("导出", "勾选/不勾选“导出界面构件”");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("导出", "“导出全部图元”-【导出】");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("导出", "“导出可见图元”-【导出】");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("导出", "");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("导出", "再次打开导出报告");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("导出", "“导出界面楼层”-右键【全选】");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("导出", "“导出界面楼层”-右键【全消】");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("导出", "“导出界面构件”-右键【全选】");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("导出", "“导出界面构件”-右键【全消】");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("导出", "“导出全部图元”-【取消】、【×】");
            functionData[GetFunctionCode(i, j, ++k)] = new KeyValuePair<string, string>("导出", "“导出可见图元”-【取消】、【×】");
        }

        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static UserTrackingAction GetInstance()
        {
            // The object is built on the first call and the same instance is returned afterwards,
            // so the code table is filled only once.
            if (uniqueInstance == null)
            {
                uniqueInstance = new UserTrackingAction();
            }
            return uniqueInstance;
        }

        /// <summary>
        /// 获取功能码
        /// </summary>
        /// <param name="professionCode">业务Code</param>
        /// <param name="functionGroupCode">功能组Code</param>
        /// <param name="fuctionCode">功能码</param>
        /// <returns></returns>
        private string GetFunctionCode(int professionCode, int functionGroupCode, int fuctionCode)
        {
            // The first number is not padded. The other two are padded to two digits only when
            // below 10. Example: (2, 10, 3) gives "2" + "10" + "03", which is "21003". (1, 2, 1)
            // gives "10201".
            string professionStr = professionCode.ToString();

            string functionGroupStr = "";
            if (functionGroupCode < 10)
            {
                functionGroupStr = "0" + functionGroupCode.ToString();
            }
            else
            {
                functionGroupStr = functionGroupCode.ToString();
            }

            string fuctionStr = "";
            if (fuctionCode < 10)
            {
                fuctionStr = "0" + fuctionCode.ToString();
            }
            else
            {
                fuctionStr = fuctionCode.ToString();
            }

            return professionStr + functionGroupStr + fuctionStr;
        }

        /// <summary>
        /// 取得文件的MD5，取文件副本
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public string GetMD5HashFromFile(string filePath)
        {
            // Any exception from copy, open, hash or delete makes this return "" instead of a
            // hash.
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    // The hash is computed on a copy named by appending "e" to the path. File.Copy
                    // without overwrite throws if that name already exists, which leads to the ""
                    // result.
                    File.Copy(filePath, filePath + "e");
                    using (var fileStream = new FileStream(filePath + "e", FileMode.Open))
                    {
                        byte[] retVal = md5.ComputeHash(fileStream);
                        // Each of MD5's 16 bytes becomes two lowercase hex digits, which gives a
                        // 32-character string.
                        for (int i = 0; i < retVal.Length; i++)
                        {
                            stringBuilder.Append(retVal[i].ToString("x2"));
                        }
                    }
                    // The copy is deleted only after its stream has been closed by the inner using
                    // block.
                    File.Delete(filePath + "e");
                }
                return stringBuilder.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 根据当前revit产品类型，返回对应产品名称、appname和pcode
        /// </summary>
        /// <param name="productName"></param>
        /// <param name="appName"></param>
        /// <param name="pcode"></param>
        /// <param name="vername"></param>
        private void GetProductInfo(ref string productName, ref string appName, ref string pcode, ref string vername)
        {
            #region 典型一体化
            // Only the "GMP" product type assigns values. For any other type the ref arguments
            // keep what the caller passed, which in SendTrackingInfo is "".
            string type = RevitModel.Current().ProductType;
            switch (type)
            {
                case "GMP":
                    productName = "广联达Revit-GFC2.0-GTJ";
                    appName = "Revit2GFC4GMP";
                    pcode = "-102010";
                    vername = "revit for GFC2.0 to GTJ2018";
                    break;
            }

            #endregion
        }
        /// <summary>
        /// 获取 AccountID
        /// </summary>
        /// <returns></returns>
        private string GetAccountID()
        {
            // Sent as "gid" in each tracking payload.
            return LoginUtil.CurrentUserInfo().CloudId;
        }

        public void SendTrackingInfo(Document doc,string fncode, string query, string sessionid = "")
        {
            string fngroup = "";
            string fnname = "";

            // A code missing from the table sends nothing at all, and nothing is logged.
            if (functionData != null && functionData.ContainsKey(fncode))
            {
                KeyValuePair<string, string> kvp = functionData[fncode];
                fngroup = kvp.Key;
                fnname = kvp.Value;

                string productName = "";
                string appName = "";
                string pcode = "";
                string vername = "";

                GetProductInfo(ref productName, ref appName, ref pcode, ref vername);

                if (null == clint)
                {
                    clint = new GUXClientLib.GUXClientClass();
                }

                // InitLog is called before every LogAction, with the app name from GetProductInfo
                // and the current Revit version.
                clint.InitLog(appName, RevitModel.Current().Version);

                Dictionary<string, string> hashTable = new Dictionary<string, string>();
                hashTable["产品线名称"] = ProductLineName;
                hashTable["产品名称"] = productName;
                hashTable["Appname"] = appName;
                hashTable["pcode"] = pcode;
                hashTable["fncode"] = fncode;
                hashTable["fnname"] = fnname;
                hashTable["fngroup"] = fngroup;
                // "sessionid" appears in the payload only when the caller supplies a non-empty
                // value.
                if (!string.IsNullOrEmpty(sessionid))
                {
                    hashTable["sessionid"] = sessionid;  
                }
                hashTable["gid"] = GetAccountID();
                hashTable["vername"] = vername;
                hashTable["ver"] = RevitModel.Current().Version;
                // Project id and project name are added only when a document is passed. With a
                // null doc those keys are left out.
                if (null != doc)
                {
                    hashTable["projectid"] = ProjectSetting.ProjectId;
                    hashTable["prjname"] = Utility.GetProjectName(doc);
                }
                hashTable["query"] = query;
                
                if (null == jsonSerializer)
                {
                    jsonSerializer = new JavaScriptSerializer();  
                }
                // The dictionary becomes a JSON object whose keys are the string keys above.
                string info = jsonSerializer.Serialize(hashTable);
                
                clint.LogAction("OPERATION", info);
            }
        }

        public void SendNavigationTracking(int stepIndex)
        {
            // Each step sends the 取消 entry of a settings page. Step 0 sends "20209" (工程概况), step 1
            // "20308" (楼层转化), step 2 "20411" (构件转化) and step 3 "20704" (楼层归属设置).
            switch (stepIndex)
            {
                case 0:
                    {
                        SendTrackingInfo(RevitModel.Current().CurDocument, "20209", "", "");
                        break;
                    }
                case 1:
                    {
                        SendTrackingInfo(RevitModel.Current().CurDocument, "20308", "", "");
                        break;
                    }
                case 2:
                    {
                        SendTrackingInfo(RevitModel.Current().CurDocument, "20411", "", "");
                        break;
                    }
                case 3:
                    {
                        SendTrackingInfo(RevitModel.Current().CurDocument, "20704", "", "");
                        break;
                    }
                // Any other index sends nothing.
                default:
                    {
                        break; 
                    }
            }
        } 
    }
}
