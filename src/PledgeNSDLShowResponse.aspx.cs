/*
 * Handles posted form data in one of two modes, chosen by the "msgcode" field on the first,
 * non-postback load. In "PledgeRespDisplay" mode a JSON response string is read from the form and
 * turned into a DataTable by ResponseProcessingString. Each row then gets a Desc text built from
 * the cached code dictionary, and the rows are bound to grdResp. In "PledgeRespCheck" mode
 * checkPledgeNSDLResponse queries the database for the order and leaves JSON or an empty string in
 * sResponse. The finally block writes sResponse as the whole response body, and strMsgCode, set in
 * Page_Load, decides whether it does so.
 */
using LORVETRO;
using LORVETRO.GenericBL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// Show response for Pledge of  Demat shares 
/// </summary>
public class PledgeNSDLShowResponse : BasePageUI
{
    #region Controls

    protected HtmlHead Head1;
    protected GridView grdResp;
    protected Panel pnlResp;
    protected Button btn_ok;
    protected HtmlGenericControl dvSubmitButton;
    protected HtmlGenericControl dvrespstatus;
    /// <summary>
    /// Keeps the raw posted response string so it is sent back with the rendered page.
    /// </summary>
    protected HiddenField MTFResponse;
    protected HtmlGenericControl edisdata;
    protected HtmlForm form1;

    #endregion Controls

    #region Private Variables

    /// <summary>
    /// response string
    /// </summary>
    protected string sResponse = string.Empty;



    /// <summary>
    /// Kept as a field because the finally block of Page_Load reads it after the try block sets it.
    /// </summary>
    protected string strMsgCode = string.Empty;

    /// <summary>
    /// Read from the application cache when the page object is created. It maps status and error
    /// codes to display text and is used only in display mode.
    /// </summary>
    Dictionary<string, string> dcErrorCodes = (Dictionary<string, string>)HttpContext.Current.Cache["PledgeErrorCodes"];


    #endregion Private Variables

    #region Page_Load

    /// <summary>
    /// Page Load event
    /// </summary>
    /// <param name="sender">parameter indicating sender object </param>
    /// <param name="e">parameter indicating event args</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        string response = string.Empty;
        try
        {
            // A postback, such as one from btn_ok, skips all processing in this method.
            if (!IsPostBack)
            {
                Database db = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING);
                NameValueCollection nvc = new NameValueCollection();

                // With no form fields strMsgCode stays empty, so nothing is bound and the finally
                // block writes nothing.
                if (Request.Form != null && Request.Form.Keys.Count > 0)
                {
                    nvc = Request.Form;

                    response = Convert.ToString(nvc["response"]);

                    strMsgCode = Convert.ToString(nvc["msgcode"]);
                    MTFResponse.Value = response;


                    if (strMsgCode == "PledgeRespDisplay")
                    {

                        ErrorLog.WriteLog("PledgeNSDLShowResponse.aspx", "Session stored response: ", strMsgCode + " " + response);
                        // An empty response shows a timeout message and hides the submit area
                        // instead of binding the grid.
                        if (response != "")
                        {
                            // If the JSON cannot be parsed this is an empty table, so Desc is its
                            // only column and the row check below skips binding.
                            DataTable dtResp = ResponseProcessingString(response);

                            dtResp.Columns.Add("Desc");



                            if (dtResp.Rows.Count > 0)
                            {
                                for (int i = 0; i < dtResp.Rows.Count; i++)
                                {


                                    // A status of "6" is the only value shown as Success; any
                                    // other status builds its text from the dictionary.
                                    if (dtResp.Rows[i]["sISINPSNStatus"].ToString() == "6")
                                    {
                                        dtResp.Rows[i]["Desc"] = "Success";
                                    }
                                    else
                                    {
                                        string sDesc = string.Empty;
                                        // Example: status "X" mapped to "A" and error code "Y"
                                        // mapped to "B" gives "A & B"; if only "Y" is mapped the
                                        // text is " & B".
                                        if (dcErrorCodes.ContainsKey(dtResp.Rows[i]["sISINPSNStatus"].ToString()))
                                        {
                                            sDesc = dcErrorCodes[dtResp.Rows[i]["sISINPSNStatus"].ToString()];
                                        }
                                        if (dtResp.Rows[i]["sISINPledgeErrorCd"].ToString() != "" && dcErrorCodes.ContainsKey(dtResp.Rows[i]["sISINPledgeErrorCd"].ToString()))
                                        {
                                            sDesc = sDesc + " & " + dcErrorCodes[dtResp.Rows[i]["sISINPledgeErrorCd"].ToString()];
                                        }

                                        // Neither code found in the dictionary leaves the text
                                        // empty, so a generic Failure is shown.
                                        if (sDesc == string.Empty)
                                        {
                                            sDesc = "Failure";
                                        }

                                        dtResp.Rows[i]["Desc"] = sDesc;
                                    }


                                }


                                grdResp.DataSource = dtResp;
                                grdResp.DataBind();
                                // The status area is shown only when at least one row was bound.
                                dvrespstatus.Style["display"] = "block";
                            }




                        }
                        else
                        {
                            dvrespstatus.InnerText = "Response timeout";
                            dvSubmitButton.Style["display"] = "none";
                        }
                    }
                    else if (strMsgCode == "PledgeRespCheck")
                    {
                        string sBrokerOrderNo = Convert.ToString(nvc["BrokerOrderNo"]);
                        // A missing triesCount becomes 0; a non-numeric value throws and is
                        // handled by the catch below.
                        int triesCount = Convert.ToInt32(nvc["triesCount"]);
                        sResponse = checkPledgeNSDLResponse(sBrokerOrderNo, triesCount);
                    }

                }
            }
        }
        catch (Exception ex)
        {
            // In check mode this text goes only to the status control, not to the written reply.
            response = "Failure";
            dvrespstatus.InnerText = response;
            ErrorLog.WriteLog("PledgeNSDLShowResponse.aspx", "EDIS NSDL Response Exception: ", ex.Message.ToString());

        }
        finally
        {

            // In check mode the reply is the raw JSON string, or empty when no answer is ready,
            // rather than page markup.
            if (strMsgCode == "PledgeRespCheck")
            { 
            Response.Write(sResponse);
            Response.End();
            Response.Flush();
            Context.ApplicationInstance.CompleteRequest();
            }
        }

    }

    #endregion Page_Load

    #region Response Decode

    /// <summary>
    /// checkPledgeNSDLResponse
    /// </summary>
    /// <param name="sBrokerOrderNo"></param>
    /// <returns>return the response</returns>
    private string checkPledgeNSDLResponse(string sBrokerOrderNo, int nTriesCount)
    {
        string sPledgeResponse = string.Empty;

        try
        {
            Database db = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING);
            // The configured retry count, compared below with the tries count sent by the client.
            int nRetryTries = Convert.ToInt32(ConfigManager.PLEDGE_RESP_RETRY_TRIES);
            ErrorLog.WriteLog("PledgeNSDLShowResponse.aspx", "Tries Count: ", nTriesCount.ToString());
            // An empty order number skips the query and returns an empty string.
            if (sBrokerOrderNo != "")
            {
                // The order number is passed as the stored procedure's parameter value.
                DataSet dsPledgeNSDLResp = db.ExecuteDataSet("stp_GetPledgeNSDLResponse", sBrokerOrderNo);
                if (dsPledgeNSDLResp != null && dsPledgeNSDLResp.Tables.Count > 0 && dsPledgeNSDLResp.Tables[0].Rows.Count > 0)
                {
                    // At least one row whose sStatus equals "Success", ignoring case.
                    if (dsPledgeNSDLResp.Tables[0].AsEnumerable().Where(x => (x.Field<string>("sStatus").ToUpper() == "Success".ToUpper())).Count() > 0)
                    {
                        // Example: with a configured count of 20, a tries count of 15 returns the
                        // table even if no row has PSN status 6.
                        if (nRetryTries - 5 == nTriesCount)
                        {
                            sPledgeResponse = JsonConvert.SerializeObject(dsPledgeNSDLResp.Tables[0]);
                            ErrorLog.WriteLog("PledgeNSDLShowResponse.aspx", "PledgeRespCheck:", "last tries " + sPledgeResponse);
                        }
                        else if (dsPledgeNSDLResp.Tables[0].AsEnumerable().Where(x => (x.Field<string>("sISINPSNStatus") == "6")).Count() > 0)
                        {
                            sPledgeResponse = JsonConvert.SerializeObject(dsPledgeNSDLResp.Tables[0]);
                            ErrorLog.WriteLog("PledgeNSDLShowResponse.aspx", "PledgeRespCheck: ", "all success " + sPledgeResponse);
                        }
                    }


                    else
                    {
                        // With no Success row the table is returned at once so the failure can be
                        // shown.
                        sPledgeResponse = JsonConvert.SerializeObject(dsPledgeNSDLResp.Tables[0]);
                        ErrorLog.WriteLog("PledgeNSDLShowResponse.aspx", "PledgeRespCheck: ", "request failure");
                    }


                }
                else
                {




                    // No rows found gives an empty reply, the same as a result that is not ready
                    // yet.
                    sPledgeResponse = string.Empty;
                    ErrorLog.WriteLog("PledgeNSDLShowResponse.aspx", "Data not found: ", sBrokerOrderNo);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception is logged, and the value built so far, usually empty, is returned.
            ErrorLog.WriteLog("PledgeNSDLShowResponse.aspx", "checkNSDLResponse: ", ex.Message.ToString());
        }

        return sPledgeResponse;
    }

    /// <summary>
    /// Process response
    /// </summary>
    /// <param name="sResp"></param>
    /// <returns></returns>
    private DataTable ResponseProcessingString(string sResp)
    {
        DataTable dt = new DataTable();
        try
        {
            // An empty input returns a new table with no columns or rows.
            if (sResp.Length > 0)
            {
                dt = JsonConvert.DeserializeObject<DataTable>(sResp);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("PledgeNSDLShowResponse.aspx", "ResponseProcessingString: ", ex.Message.ToString());
        }
        return dt;
    }

    #endregion Response Decode
    /// <summary>
    /// Row data binding handler with no body; grid rows keep their bound values.
    /// </summary>
    protected void grdResp_RowDataBound(object sender, GridViewRowEventArgs e)
    {

    }
}
