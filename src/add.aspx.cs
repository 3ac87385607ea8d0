/*
 * Stores a posted message. On a first request with a non-empty action value, it reads the title,
 * the URL-decoded contents and the user from the request, and adds the client address from getIp
 * and today's date. It then inserts one A_Message row through DbHelp.ExecuteSql and writes ok or
 * erro as plain text. Any exception is written back as its full text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class add : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // A missing action parameter makes Request return null, so ToString throws and the
                // catch writes the exception, while an empty action writes nothing.
                if (Request["action"].ToString() != "")
                {
                    string title = Request["title"].ToString();
                    string contents = Server.UrlDecode(Request["contents"].ToString());
                    string muser = Request["muser"].ToString();
                    string mip = getIp();
                    DateTime date = System.DateTime.Now;
                    String Dates = date.ToString("yyyy-MM-dd");
                    // Single quotes are doubled so each value stays inside its SQL string literal,
                    // and the same yyyy-MM-dd date fills both date positions.
                    int insert = DbHelp.ExecuteSql("insert into A_Message values('" + title.Replace("'", "''") + "','" + contents.Replace("'", "''") + "','" + muser.Replace("'", "''") + "','" + (mip ?? "").Replace("'", "''") + "','','" + Dates + "','" + Dates + "')");
                    if (insert > 0)
                    {
                        Response.Write("ok");
                    }
                    else
                    {
                        Response.Write("erro");
                    }
                }


            }
            catch (Exception err)
            {

                Response.Write(err.ToString());
            }
        }
       
    }

    /// <summary>
    /// When the request carries a Via header and X-Forwarded-For, the first comma-separated entry of
    /// X-Forwarded-For is used. Otherwise the connecting address is used.
    /// </summary>
    private static string getIp()
    {
        if (HttpContext.Current.Request.ServerVariables["HTTP_VIA"] != null && HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null)
        {
            return HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].Split(',')[0];
        }
        else
            return HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
    }
}
