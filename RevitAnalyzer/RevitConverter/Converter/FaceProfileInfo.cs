/*
 * Holds one Solid together with three face lists: its top faces, its bottom faces and a general
 * face list. Each list starts empty rather than null, and the setters can replace it. No method
 * here fills the lists or checks that they match the solid.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;

namespace RevitAnalyzer.RevitConverter.Converter
{
    public class FaceProfileInfo
    {
        Solid _solid;
        public Solid Solid
        {
            get { return _solid; }
            set { _solid = value; }
        }
        List<Face> _topFaces = new List<Face>();
        public List<Face> TopFaces
        {
            get { return _topFaces; }
            set { _topFaces = value; }
        }
        List<Face> _bottomFaces = new List<Face>();
        public List<Face> BottomFaces
        {
            get { return _bottomFaces; }
            set { _bottomFaces = value; }
        }
        List<Face> _faces = new List<Face>();
        public List<Face> Faces
        {
            get { return _faces; }
            set { _faces = value; }
        }
    }
}
