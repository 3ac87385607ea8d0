/*
 * Answers a first request with ok when the username parameter equals the literal you, and with no
 * for any other value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class login : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                string username = Request["username"].ToString();
                if (username=="you")
                {
                    Response.Write("ok");
                }
                else
                {
                    Response.Write("no");
                }
            }
            catch (Exception)
            {

                // A missing username makes Request return null and ToString throw, which lands
                // here and also yields no.
                Response.Write("no");
            }

        }
    }
}
