/*
 * Holds two process-wide CheckResultModel instances, one for check results and one for export,
 * each created on first access and returned as is afterwards.
 */
namespace ModelCheck
{
    public class ResourceManager
    {
        static CheckResultModel mcModel;

        public static CheckResultModel MCModel()
        {
            if (mcModel == null)
            {
                mcModel = new CheckResultModel();
            }
            return mcModel;
        }

        static CheckResultModel exportModel;
        public static CheckResultModel ExportModel()
        {
            if (exportModel == null)
            {
                exportModel = new CheckResultModel();
            }
            return exportModel;
        }

    }
}
