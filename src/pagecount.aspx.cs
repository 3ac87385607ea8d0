/*
 * Writes how many pages of six messages A_Message fills, using the same count query as getCount.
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

public partial class pagecount : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string mysql = "select  count(*) as mycount from A_Message";
            SqlDataReader mysdr = DbHelp.ExecuteReader(mysql);
            mysdr.Read();

            int user_page_count = 6;
            int count = Convert.ToInt32(mysdr["mycount"].ToString());
            mysdr.Close();
            // The division is done in doubles so Ceiling rounds up: 13 rows give 13 / 6 ≈ 2.17,
            // written as 3, and zero rows give 0.
            string PageCount = Math.Ceiling(Convert.ToDouble(count) / Convert.ToDouble(user_page_count)).ToString();
            Response.Write(PageCount);
        }
    }
}
