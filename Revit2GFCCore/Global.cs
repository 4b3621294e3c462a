/*
 * A lazily created singleton returned by Current() that holds the export's working, user and image
 * paths and the project name.
 */
using Autodesk.Revit.DB;
using System;

namespace Revit2GFCCore
{
    public class Global
    {
       private static Global global;
        private Global()
        {

        }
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

            // ImgPath is derived only here, so setting WorkPath directly later does not update it.
            // For example, Init(@"C:\Work") gives C:\Work\Image\.
            ImgPath = WorkPath + @"\Image\";
        }

        private string userPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
            @"\GrandSoft\Revit2GFC For ";


        public string WorkPath
        {
            get;
            set;
        }

        public string UserPath
        {
            get;
            set;
        }

        public string ImgPath
        {
            get;
            set;
        }

        public string ProjectName
        {
            get;
            set;
        }

    }
}
