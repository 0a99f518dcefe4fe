// Stand-in for Microsoft.Web.Administration (IIS 7's ServerManager). This machine has no IIS: the
// ServerManager keeps the configuration sections and the attribute values set on them in memory;
// CommitChanges writes nothing anywhere.
using System;
using System.Collections.Generic;

namespace Microsoft.Web.Administration
{
    public class ConfigurationElement
    {
        private readonly Dictionary<string, object> _dictAttributes = new Dictionary<string, object>();

        public object this[string attributeName]
        {
            get { object o; return _dictAttributes.TryGetValue(attributeName, out o) ? o : null; }
            set { _dictAttributes[attributeName] = value; }
        }
    }

    public class ConfigurationSection : ConfigurationElement { }

    public class Configuration
    {
        private readonly Dictionary<string, ConfigurationSection> _dictSections = new Dictionary<string, ConfigurationSection>();

        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            string sKey = sectionPath + "|" + locationPath;
            ConfigurationSection oSection;
            if (!_dictSections.TryGetValue(sKey, out oSection)) _dictSections[sKey] = oSection = new ConfigurationSection();
            return oSection;
        }
    }

    public class ServerManager : IDisposable
    {
        private readonly Configuration _oAppHost = new Configuration();

        public ServerManager() { }

        public static ServerManager OpenRemote(string serverName) { return new ServerManager(); }

        public Configuration GetApplicationHostConfiguration() { return _oAppHost; }

        public void CommitChanges() { }

        public void Dispose() { }
    }
}
