using System.Runtime;
using std;
using cliext;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.ApplicationServices;

namespace GeometryGenerator
{
}
