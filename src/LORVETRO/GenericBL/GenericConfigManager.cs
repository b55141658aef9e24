namespace LORVETRO.GenericBL
{
    /// <summary>
    /// Names of the connection strings in Web.config
    /// </summary>
    public static class GenericConfigManager
    {
        public const string WEBADMIN_CONN_STRING = "WebAdminConnString";
    }
}
