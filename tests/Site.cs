/*
 * A small browser for the tests. It sends requests to a local server on port 8080, keeps cookies
 * between calls and records the URL each response ended on. Submit rebuilds an ASP.NET postback
 * from the page's own markup, while Sql writes to and reads from the database directly.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace DemoData.Tests
{
    public class Site
    {
        /// <summary>
        /// The cookie container keeps the sign-in cookie between calls; a new Site starts without
        /// it.
        /// </summary>
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        public Uri Url = new Uri("http://127.0.0.1:8080/");

        /// <summary>
        /// The leading "/" resolves url from the root, whatever page Url points to.
        /// </summary>
        public string Get(string url) => Read(client.GetAsync(new Uri(Url, "/" + url)).Result);

        // Posts the form back with its hidden fields, the given (name ending, value) pairs and the button or postback link named.
        public string Submit(string page, string button, params string[] fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(page, "<input[^>]*>"))
            {
                string type = Attribute(input.Value, "type"), name = Attribute(input.Value, "name");
                // fields alternates names and values, and an input matches when its name ends in
                // "$" plus a given name. For example, "a$b$UserName" matches "UserName", and the
                // value taken is the entry after it.
                int field = Array.FindIndex(fields, f => name.EndsWith("$" + f));
                // && binds tighter than ||. Every hidden field, such as view state, is posted, but
                // only the submit button whose value equals `button` is posted, which tells the
                // server which button was pressed.
                if (type == "hidden" || type == "submit" && Attribute(input.Value, "value") == button)
                    form[name] = Attribute(input.Value, "value");
                else if (field >= 0)
                    form[name] = fields[field + 1];
            }
            // Finds a link whose text is `button` and that calls __doPostBack with HTML-encoded
            // quotes; its target goes into __EVENTTARGET.
            Match link = Regex.Match(page, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">" + button + "<");
            if (link.Success)
                form["__EVENTTARGET"] = link.Groups[1].Value;
            return Read(client.PostAsync(new Uri(Url, Attribute(Regex.Match(page, "<form[^>]*>").Value, "action")), new FormUrlEncodedContent(form)).Result);
        }

        private string Read(HttpResponseMessage response)
        {
            // RequestUri is the URI after HttpClientHandler has followed any redirects, which the
            // tests check through Url.PathAndQuery.
            Url = response.RequestMessage.RequestUri;
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Gives "" when the attribute is missing, since the failed group's Value is empty.
        /// </summary>
        private static string Attribute(string tag, string name) => WebUtility.HtmlDecode(Regex.Match(tag, " " + name + "=\"([^\"]*)\"").Groups[1].Value);

        public static object Sql(string sql, params object[] values)
        {
            using (MySqlConnection connection = new MySqlConnection("Server=/run/mysqld/mysqld.sock;Protocol=Unix;User ID=root;Database=DemoData"))
            {
                MySqlCommand command = new MySqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                connection.Open();
                // An INSERT returns no result set, so ExecuteScalar gives null and the new row's
                // id is returned instead.
                return command.ExecuteScalar() ?? command.LastInsertedId;
            }
        }
    }
}
