/*
 * Holds process-wide paths and the project name in one lazily created instance reached through
 * Current().
 */
using System;

namespace Revit2GFCCore
{
    /// <summary>
    /// 全局变量
    /// </summary>
    public class Global
    {
        /// <summary>
        /// 单件
        /// </summary>
        static Global global;

        private Global() { }

        public static Global Current()
        {
            if (global == null)
            {
                global = new Global();
            }
            return global;
        }

        public void Init(string path)
        {
            WorkPath = path;
            // Init must run before ImgPath is read: with path "C:\Work", ImgPath becomes
            // "C:\Work\Image\", so file names can be appended directly.
            ImgPath = WorkPath + "\\Image\\";
        }


        public string WorkPath
        { get; set; }

        private string userPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\SoltaVan\\Revit2GFC For ";

        public string UserPath { get; set; }


        public string ImgPath { get; set; }

        public string ProjectName { get; set; }
    }
}
