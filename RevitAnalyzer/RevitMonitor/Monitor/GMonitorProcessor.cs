/*
 * Gives the default snapshot factory and change check used by GMonitorExecutor. The public
 * CreateMonitorObject and Check only forward to protected virtual methods, which lets
 * GMonitorWallProcessor replace both.
 */
using System;
using System.Collections.Generic;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.RevitMonitor.Entity;

namespace RevitAnalyzer.RevitMonitor.Monitor
{
    internal class GMonitorProcessor
    {
        public List<GElementChangedType> Check(GMonitorObject obj, GMonitorObject newObj)
        {
            return check(obj, newObj);
        }

        /// <summary>
        /// A change in class, position, body or element type returns a single-item list at the
        /// first difference found. Otherwise, differences in material, concrete grade and name each
        /// add an item, which gives up to three, and an empty list means no change.
        /// </summary>
        protected virtual List<GElementChangedType> check(GMonitorObject obj, GMonitorObject newObj)
        {
            var results = new List<GElementChangedType>();
            if (obj.GetType() != newObj.GetType())
            {
                results.Add(GElementChangedType.eUnmapped);
                return results;
            }

            // The angle must differ by more than 0.001, and the points are compared with Revit's
            // default tolerance, so noise from floating-point arithmetic does not count as a move.
            if (Math.Abs(newObj.Angle - obj.Angle) > 0.001 || !newObj.InsertPt.IsAlmostEqualTo(obj.InsertPt))
            {
                results.Add(GElementChangedType.ePosition);
                return results;
            }
            // The same 0.001 margin applies here: volumes of 10.0 and 10.0005 give no eBody, while
            // 10.0 and 10.002 do.
            if (Math.Abs(newObj.Volumne - obj.Volumne) > 0.001 || Math.Abs(newObj.SurfaceArea - obj.SurfaceArea) > 0.001)
            {
                results.Add(GElementChangedType.eBody);
                return results;
            }
            if (obj.CurElementType != newObj.CurElementType)
            {
                results.Add(GElementChangedType.eUnmapped);
                return results;
            }
            // These string comparisons ignore case, and two nulls compare as equal.
            if (String.Compare(obj.MaterialDesc, newObj.MaterialDesc, true) != 0)
            {
                results.Add(GElementChangedType.eMaterial);
            }
            if (String.Compare(obj.ConcGradeDesc, newObj.ConcGradeDesc, true) != 0)
            {
                results.Add(GElementChangedType.eConType);
            }
            if (String.Compare(obj.ElementNameDesc, newObj.ElementNameDesc, true) != 0)
            {
                results.Add(GElementChangedType.eName);
            }
            return results;
        }
        protected virtual GMonitorObject createMonitorObject(GCacheObject obj)
        {
            return new GMonitorObject(obj);
        }

        public GMonitorObject CreateMonitorObject(GCacheObject obj)
        {
            return createMonitorObject(obj);
        }
    }
}
