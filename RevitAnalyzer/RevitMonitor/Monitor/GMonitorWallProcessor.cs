/*
 * Extends the default processor for walls: it builds GMonitorWall snapshots and adds a layer
 * comparison on top of the base check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.RevitMonitor.Entity;

namespace RevitAnalyzer.RevitMonitor.Monitor
{
    internal class GMonitorWallProcessor : GMonitorProcessor
    {
        protected override List<GElementChangedType> check(GMonitorObject obj, GMonitorObject newObj)
        {
            var results = base.check(obj, newObj);
            // The layer check runs only when no base result is ePosition or higher in enum order,
            // which includes an empty list, and only when both snapshots are walls.
            if (results.All(e=>e < GElementChangedType.ePosition) 
                && obj is GMonitorWall 
                && newObj is GMonitorWall)
            {
                var wallObj = obj as GMonitorWall;
                var newWallObj = newObj as GMonitorWall;
                // Layers are compared as JSON text, ignoring case; any difference is reported as a
                // body change.
                if (String.Compare(newWallObj.Layers, wallObj.Layers, true) != 0)
                {
                    results.Add(GElementChangedType.eBody);
                }
            }
            return results;
        }
        protected override GMonitorObject createMonitorObject(GCacheObject obj)
        {
            return new GMonitorWall(obj);
        }
    }
}
