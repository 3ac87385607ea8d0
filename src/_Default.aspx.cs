/*
 * On the first GET, runs a counting loop and writes the final counter followed by a line break,
 * while postbacks write nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class _Default : System.Web.UI.Page
{
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Trace: A goes 1, 4, 7, 10, 13, 16, 19, 22 while i goes from 1 to 8, and at A = 22
            // the loop breaks, so the page writes 8.
            int i = 1;
            int A = 1;
            while (i <= 100)
            {


                if (A < 20)
                {
                    if (A % 3 == 1)
                    {
                        A = A + 3;

                    }
                    else
                    {
                        A = A - 5;

               
                    }

               
                }
                else
                {
                    break;
                }

                i++;

            }

            
            Response.Write(i+"<br/>");
            
            
        
        
        }

        
    }
}
