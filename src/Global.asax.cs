/*
 * Reads the database connection string from configuration once, when the application starts, and
 * stores it for all pages to use; the other application and session handlers do nothing.
 */
using System;
using System.Web;
using System.Web.Routing;

namespace DemoData
{
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// Used by every SqlHelper call in the pages; it is null until Application_Start runs.
        /// </summary>
        public static string DemoDataStr;

        protected void Application_Start(object sender, EventArgs e)
        {
            InitConnection();
        }

        protected void Application_End(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {

        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        private static void InitConnection()
        {
            // If the DemoDataStr entry is missing, the indexer returns null and ToString throws.
            DemoDataStr = System.Configuration.ConfigurationManager.ConnectionStrings["DemoDataStr"].ToString();
        }
    }
}
