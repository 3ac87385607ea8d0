/*
 * On a first request, counts the A_Message rows through DbHelp.ExecuteReader and writes that
 * number alone as the response body.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class getCount : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string mysql = "select  count(*) as mycount from A_Message";
            SqlDataReader mysdr = DbHelp.ExecuteReader(mysql);
            // Read moves to the single row that a count(*) query returns.
            mysdr.Read();

            Response.Write(mysdr["mycount"].ToString());
            mysdr.Close();
        }
    }
}
