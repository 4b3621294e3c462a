namespace Revit2GFCUI.Properties
{
  /// <summary>
  ///   一个强类型的资源类，用于查找本地化的字符串等。
  /// </summary>
  // 此类是由 StronglyTypedResourceBuilder
  // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
  // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
  // (以 /str 作为命令选项)，或重新生成 VS 项目。
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal class Resources {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Resources() {
    }
    
    /// <summary>
    ///   返回此类使用的缓存的 ResourceManager 实例。
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager {
      get {
        if (object.ReferenceEquals(resourceMan, null)) {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Revit2GFCUI.Properties.Resources", typeof(Resources).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }
    
    /// <summary>
    ///   使用此强类型资源类，为所有资源查找
    ///   重写当前线程的 CurrentUICulture 属性。
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture {
      get {
        return resourceCulture;
      }
      set {
        resourceCulture = value;
      }
    }
    
    internal static string RS_About {
      get {
        return ResourceManager.GetString("RS_About", resourceCulture);
      }
    }
    
    internal static string RS_BatchExport {
      get {
        return ResourceManager.GetString("RS_BatchExport", resourceCulture);
      }
    }
    
    internal static string RS_BatchModifyFamilyName {
      get {
        return ResourceManager.GetString("RS_BatchModifyFamilyName", resourceCulture);
      }
    }
    
    internal static string RS_ChangeUser {
      get {
        return ResourceManager.GetString("RS_ChangeUser", resourceCulture);
      }
    }
    
    internal static string RS_CheckingExample {
      get {
        return ResourceManager.GetString("RS_CheckingExample", resourceCulture);
      }
    }
    
    internal static string RS_CheckingResult {
      get {
        return ResourceManager.GetString("RS_CheckingResult", resourceCulture);
      }
    }
    
    internal static string RS_CheckModel {
      get {
        return ResourceManager.GetString("RS_CheckModel", resourceCulture);
      }
    }
    
    internal static string RS_ElementFloorSet {
      get {
        return ResourceManager.GetString("RS_ElementFloorSet", resourceCulture);
      }
    }
    
    internal static string RS_ElementTrans {
      get {
        return ResourceManager.GetString("RS_ElementTrans", resourceCulture);
      }
    }
    
    internal static string RS_ElementVisibility {
      get {
        return ResourceManager.GetString("RS_ElementVisibility", resourceCulture);
      }
    }
    
    internal static string RS_Ent_Isolated {
      get {
        return ResourceManager.GetString("RS_Ent_Isolated", resourceCulture);
      }
    }
    
    internal static string RS_Ent_PileCap {
      get {
        return ResourceManager.GetString("RS_Ent_PileCap", resourceCulture);
      }
    }
    
    internal static string RS_Ent_Raft {
      get {
        return ResourceManager.GetString("RS_Ent_Raft", resourceCulture);
      }
    }
    
    internal static string RS_Ent_Strip {
      get {
        return ResourceManager.GetString("RS_Ent_Strip", resourceCulture);
      }
    }
    
    internal static string RS_ExampleOverlap {
      get {
        return ResourceManager.GetString("RS_ExampleOverlap", resourceCulture);
      }
    }
    
    internal static string RS_Export {
      get {
        return ResourceManager.GetString("RS_Export", resourceCulture);
      }
    }
    
    internal static string RS_ExportAll {
      get {
        return ResourceManager.GetString("RS_ExportAll", resourceCulture);
      }
    }
    
    internal static string RS_ExportGFC {
      get {
        return ResourceManager.GetString("RS_ExportGFC", resourceCulture);
      }
    }
    
    internal static string RS_ExportReport {
      get {
        return ResourceManager.GetString("RS_ExportReport", resourceCulture);
      }
    }
    
    internal static string RS_ExportToGFC {
      get {
        return ResourceManager.GetString("RS_ExportToGFC", resourceCulture);
      }
    }
    
    internal static string RS_ExportVisible {
      get {
        return ResourceManager.GetString("RS_ExportVisible", resourceCulture);
      }
    }
    
    internal static string RS_FailedExport {
      get {
        return ResourceManager.GetString("RS_FailedExport", resourceCulture);
      }
    }
    
    internal static string RS_FinishModify {
      get {
        return ResourceManager.GetString("RS_FinishModify", resourceCulture);
      }
    }
    
    internal static string RS_FinishSave {
      get {
        return ResourceManager.GetString("RS_FinishSave", resourceCulture);
      }
    }
    
    internal static string RS_FloorTrans {
      get {
        return ResourceManager.GetString("RS_FloorTrans", resourceCulture);
      }
    }
    
    internal static string RS_BraletorBIM {
      get {
        return ResourceManager.GetString("RS_BraletorBIM", resourceCulture);
      }
    }
    
    internal static string RS_HelpDocument {
      get {
        return ResourceManager.GetString("RS_HelpDocument", resourceCulture);
      }
    }
    
    internal static string RS_LegitimacyCheck {
      get {
        return ResourceManager.GetString("RS_LegitimacyCheck", resourceCulture);
      }
    }
    
    internal static string RS_LogOff {
      get {
        return ResourceManager.GetString("RS_LogOff", resourceCulture);
      }
    }
    
    internal static string RS_ModelCheck {
      get {
        return ResourceManager.GetString("RS_ModelCheck", resourceCulture);
      }
    }
    
    internal static string RS_ModifyFamilyName {
      get {
        return ResourceManager.GetString("RS_ModifyFamilyName", resourceCulture);
      }
    }
    
    internal static string RS_ProjectSet {
      get {
        return ResourceManager.GetString("RS_ProjectSet", resourceCulture);
      }
    }
    
    internal static string RS_StandardDocument {
      get {
        return ResourceManager.GetString("RS_StandardDocument", resourceCulture);
      }
    }
    
    internal static string RS_StandardPDFFileName {
      get {
        return ResourceManager.GetString("RS_StandardPDFFileName", resourceCulture);
      }
    }
    
    internal static string RS_SuccessedExport {
      get {
        return ResourceManager.GetString("RS_SuccessedExport", resourceCulture);
      }
    }
    
    internal static string RS_SuccessedSetFloorSetting {
      get {
        return ResourceManager.GetString("RS_SuccessedSetFloorSetting", resourceCulture);
      }
    }
    
    internal static string RS_TestTools {
      get {
        return ResourceManager.GetString("RS_TestTools", resourceCulture);
      }
    }
    
    internal static string RS_UnLogin {
      get {
        return ResourceManager.GetString("RS_UnLogin", resourceCulture);
      }
    }
    
    internal static string RS_UserCenter {
      get {
        return ResourceManager.GetString("RS_UserCenter", resourceCulture);
      }
    }
  }
}
