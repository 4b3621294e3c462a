/*
 * Converts a cached element into insulating-layer draw objects by running the wall-finish
 * conversion with GInsulatingLayer as the produced type.
 */
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using System;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Converter
{
    internal class GInsulatingLayerConverter : GWallFinishConverter
    {
        protected override List<GDrawObject> convert(GCacheObject obj)
        {
            return this.convert<GInsulatingLayer>(obj);
        }
    }
}
