// Stand-in for GUXClientLib.GUXClientClass, the usage-tracking COM client. It keeps the
// application set by InitLog and the actions logged under it in memory; nothing leaves the
// process.
using System.Collections.Generic;

namespace GUXClientLib
{
    public class GUXClientClass
    {
        private string m_appName;
        private string m_version;
        private readonly List<string> m_actions = new List<string>();

        public void InitLog(string appName, string version)
        {
            m_appName = appName;
            m_version = version;
        }

        public void LogAction(string actionType, string info)
        {
            m_actions.Add(m_appName + "\t" + m_version + "\t" + actionType + "\t" + info);
        }
    }
}
