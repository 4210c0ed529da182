using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace DemoData.Tests
{
    public class Site
    {
        public readonly HttpClient Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new System.Uri("http://127.0.0.1:8080/") };
        public string Url;

        public string Get(string url)
        {
            HttpResponseMessage response = Client.GetAsync(url).Result;
            Url = response.RequestMessage.RequestUri.PathAndQuery;
            return response.Content.ReadAsStringAsync().Result;
        }

        // Posts the page's form back: its hidden fields, the fields whose names end with the given keys, and the submit button with the given text.
        public string Submit(string page, string button, params string[] fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(page, "<input[^>]*>"))
            {
                string type = Attribute(input.Value, "type"), name = Attribute(input.Value, "name");
                int field = System.Array.FindIndex(fields, f => name.EndsWith("$" + f));
                if (type == "hidden" || (type == "submit" && Attribute(input.Value, "value") == button))
                    form[name] = Attribute(input.Value, "value");
                else if (field >= 0 && field % 2 == 0)
                    form[name] = fields[field + 1];
            }
            string action = WebUtility.HtmlDecode(Attribute(Regex.Match(page, "<form[^>]*>").Value, "action"));
            HttpResponseMessage response = Client.PostAsync(new System.Uri(new System.Uri(Client.BaseAddress, Url), action), new FormUrlEncodedContent(form)).Result;
            Url = response.RequestMessage.RequestUri.PathAndQuery;
            return response.Content.ReadAsStringAsync().Result;
        }

        public static string Attribute(string tag, string name)
        {
            return WebUtility.HtmlDecode(Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"").Groups[1].Value);
        }

        public static object Sql(string sql, params object[] values)
        {
            using (MySqlConnection connection = new MySqlConnection("Server=/run/mysqld/mysqld.sock;Protocol=Unix;User ID=root;Database=DemoData"))
            {
                connection.Open();
                MySqlCommand command = new MySqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                object result = command.ExecuteScalar();
                return sql.StartsWith("INSERT") ? command.LastInsertedId : result;
            }
        }
    }
}
