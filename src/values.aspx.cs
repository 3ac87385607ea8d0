/*
 * Renders one page of messages as HTML fragments. Page_Load reads the page parameter, and
 * PageContent queries up to pagenumber rows with the newest id first and writes one msglist div
 * per row. Text columns pass through HtmlEncode before output, while id and AddTime are written as
 * they come.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Data.SqlClient;

public partial class values : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            int pagenumber = 6;
            // A missing or non-numeric page parameter throws here, and no handler catches it.
            int mypage = Convert.ToInt32(Request["page"].ToString());           
            PageContent(pagenumber,mypage);

        }
    }

    public void PageContent(int pagenumber,int mypage)
    {
        int page;

        // Zero or negative page numbers fall back to the first page.
        if (mypage>0)
        {
            page = mypage;
        }
        else
        {
            page = 1;
        }
        
        
        if (page == 1)
        {

            // The first page needs no exclusion, so it takes the top rows directly.
            string mysql = "select top " + pagenumber + " * from A_Message order by id desc";
            SqlDataReader mysdr = DbHelp.ExecuteReader(mysql);

            StringBuilder str = new StringBuilder();
            // Each row yields one msglist div with six labelled child divs in the order id, title,
            // content, user, IP, time.
            while (mysdr.Read())
            {

                str.Append("<div class=\"msglist\">");
                str.Append("<div>留言编号:" + mysdr["id"].ToString() + "</div>");
                str.Append("<div>留言标题：" + HttpUtility.HtmlEncode(mysdr["Title"].ToString()) + "</div>");
                str.Append("<div>留言内容：" + HttpUtility.HtmlEncode(mysdr["Contents"].ToString()) + "</div>");
                str.Append("<div>留言人：" + HttpUtility.HtmlEncode(mysdr["M_user"].ToString()) + "</div>");
                str.Append("<div>留言IP" + HttpUtility.HtmlEncode(mysdr["M_Ip"].ToString()) + "</div>");
                str.Append("<div>添加时间：" + mysdr["AddTime"].ToString() + "</div>");
                str.Append("</div>");
            }
            mysdr.Close();
            Response.Write(str.ToString());

        }
        else
        {
            // Offset paging: the subquery takes the first pagenumber * (page - 1) ids in
            // descending order and the outer query skips them, so page 3 with six per page skips
            // 12 ids and returns the next six.
            string mysql = "select top " + pagenumber + " * from A_Message where id not in(select top " + (pagenumber * (page - 1)) + " id from A_Message order by id desc) order by id desc";
            SqlDataReader mysdr = DbHelp.ExecuteReader(mysql);
            StringBuilder str = new StringBuilder();
              while (mysdr.Read())
            {


                str.Append("<div class=\"msglist\">");
                str.Append("<div>留言编号:" + mysdr["id"].ToString() + "</div>");
                str.Append("<div>留言标题：" + HttpUtility.HtmlEncode(mysdr["Title"].ToString()) + "</div>");
                str.Append("<div>留言内容：" + HttpUtility.HtmlEncode(mysdr["Contents"].ToString()) + "</div>");
                str.Append("<div>留言人：" + HttpUtility.HtmlEncode(mysdr["M_user"].ToString()) + "</div>");
                str.Append("<div>留言IP" + HttpUtility.HtmlEncode(mysdr["M_Ip"].ToString()) + "</div>");
                str.Append("<div>添加时间：" + mysdr["AddTime"].ToString() + "</div>");
                str.Append("</div>");
            }
            mysdr.Close();
            Response.Write(str.ToString());
        }
    }
}
