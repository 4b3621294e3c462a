/*
 * Keeps one shared factory instance, created on the first GetInstance call and stored in a static
 * field, plus a string-keyed table of export contexts.
 */
using System;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    class GfcExprterContextFactory
    {
        static GfcExprterContextFactory g_Factory = null;
        public GfcExprterContextFactory GetInstance()
        {
            if (g_Factory == null)
            {
                g_Factory = new GfcExprterContextFactory();
            }
            return g_Factory;
        }

        private void register()
        {
        }

        Dictionary<String, GfcExportContext> table = new Dictionary<string, GfcExportContext>();
        

    }
}
