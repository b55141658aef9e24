using System.Configuration;

namespace LORVETRO
{
    /// <summary>
    /// Settings of the site from Web.config's appSettings
    /// </summary>
    public static class ConfigManager
    {
        public static string PLEDGE_RESP_RETRY_TRIES
        {
            get { return ConfigurationManager.AppSettings["PLEDGE_RESP_RETRY_TRIES"]; }
        }
    }
}
