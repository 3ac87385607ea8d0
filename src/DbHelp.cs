using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

public class DbHelp
{
    private static readonly string connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;

    /// <summary>
    /// Runs one statement and returns the number of rows it changed.
    /// </summary>
    public static int ExecuteSql(string sql)
    {
        using (SqlConnection conn = new SqlConnection(connectionString))
        {
            conn.Open();
            return new SqlCommand(sql, conn).ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Returns an open reader on the query. Closing the reader also closes its connection.
    /// </summary>
    public static SqlDataReader ExecuteReader(string sql)
    {
        SqlConnection conn = new SqlConnection(connectionString);
        conn.Open();
        return new SqlCommand(sql, conn).ExecuteReader(CommandBehavior.CloseConnection);
    }
}
