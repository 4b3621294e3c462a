/*
 * Two analysis method choices, with the explicit values 0 and 1.
 */
using System;

namespace RevitAnalyzer.RevitConverter.Converter
{
    public enum AnalysisMethod
    {
        eCommonMethod = 0,
        eSolidMethod = 1
    }
}
