using LORVETRO.GenericBL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;

/// <summary>
/// Application of the site
/// </summary>
public class Global : HttpApplication
{
    /// <summary>
    /// Loads the pledge error codes into the cache, code to description
    /// </summary>
    protected void Application_Start(object sender, EventArgs e)
    {
        Database db = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING);
        DataSet dsErrorCodes = db.ExecuteDataSet("stp_GetPledgeErrorCodes");
        Dictionary<string, string> dcErrorCodes = new Dictionary<string, string>();
        foreach (DataRow dr in dsErrorCodes.Tables[0].Rows)
        {
            dcErrorCodes[dr["sErrorCode"].ToString()] = dr["sErrorDesc"].ToString();
        }
        HttpContext.Current.Cache["PledgeErrorCodes"] = dcErrorCodes;
    }
}
