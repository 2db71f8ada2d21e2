/*
 * Plays a browser without script against the running site, and each Site keeps its own cookies, so
 * every instance is a separate session. Get, PostJson and Post all end in Read, which keeps the
 * last response, the address it came from after any redirects, and its HTML. Post builds the next
 * form from that HTML through Fields, so every Post needs a page read before it. The query methods
 * read the last HTML with regular expressions keyed on the ASP.NET client ids under
 * ctl00_MainContent_. Parallel runs are switched off for the assembly, so tests use the one site
 * and database one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Jalsano.TDS.Tests
{
    /// <summary>
    /// A signed-in browser session on the running site: reads the page's fields and posts them back.
    /// </summary>
    public class Site
    {
        /// <summary>
        /// Paths are resolved against Url, so it must end with a slash, or its last segment is
        /// replaced.
        /// </summary>
        public static readonly string Url = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8081/";
        /// <summary>
        /// Null when SITE_DIR is unset, but SetBranchAdminRo and the tests that look into the
        /// site's folder need it.
        /// </summary>
        public static readonly string Dir = Environment.GetEnvironmentVariable("SITE_DIR");
        public const string Prefix = "ctl00$MainContent$";

        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(3) };
        /// <summary>
        /// Where the last response came from; Post posts back there, as a form posts to its own
        /// page.
        /// </summary>
        private Uri address;
        public string Html { get; private set; }
        public HttpResponseMessage Response { get; private set; }

        public static Site SignIn(string userName)
        {
            Site site = new Site();
            site.Get("Default.aspx");
            site.Post(new Dictionary<string, string> { { "txtUserName", userName } }, "btnSignIn", prefix: "");
            // Sign-in must redirect to GrievanceAddressal.aspx, whereas an unknown name stays on
            // the start page and fails here.
            Assert.Contains("GrievanceAddressal.aspx", site.address.AbsolutePath);
            return site;
        }

        /// <summary>Sets CorrBranchAdminRo in the site copy's web.config; the site restarts, so sign in again afterwards.</summary>
        public static void SetBranchAdminRo(string value)
        {
            string path = Path.Combine(Dir, "web.config");
            string config = Regex.Replace(File.ReadAllText(path), "key=\"CorrBranchAdminRo\" value=\"[^\"]*\"", "key=\"CorrBranchAdminRo\" value=\"" + value + "\"");
            File.WriteAllText(path, config);
            System.Threading.Thread.Sleep(3000);
        }

        public string Get(string path)
        {
            return Read(client.GetAsync(new Uri(new Uri(Url), path)).Result);
        }

        public string PostJson(string path, string json)
        {
            // Used for the AutoComplete web methods; afterwards Html and address hold the JSON
            // reply, so a later Post would start from that reply.
            return Read(client.PostAsync(new Uri(new Uri(Url), path), new StringContent(json, System.Text.Encoding.UTF8, "application/json")).Result);
        }

        private string Read(HttpResponseMessage response)
        {
            Response = response;
            address = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                // A failing status fails the test with the page's text, with tags and runs of
                // white space turned into single spaces.
                Assert.Fail(Regex.Replace(Html, "<[^>]+>|\\s+", " "));
            }
            return Html;
        }

        /// <summary>Posts the form back with the given changes (ids without the content prefix), as a click of the button or a postback of the target.</summary>
        public string Post(Dictionary<string, string> changes = null, string button = null, string target = null, string file = null, byte[] fileBytes = null, string prefix = Prefix)
        {
            Dictionary<string, string> fields = Fields();
            foreach (var change in changes ?? new Dictionary<string, string>())
            {
                // As in a browser, only the controls that the page shows and enables take a value.
                if (fields.ContainsKey(prefix + change.Key))
                {
                    fields[prefix + change.Key] = change.Value;
                }
            }
            if (button != null)
            {
                // Any value will do, because ASP.NET raises the click of a submit button whose
                // name is posted.
                fields[prefix + button] = "x";
            }
            // The target is what __doPostBack would set for an auto-postback list or a link, and
            // it is empty for a button click.
            fields["__EVENTTARGET"] = target ?? "";
            fields["__EVENTARGUMENT"] = "";
            HttpContent content = new StringContent(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))),
                System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
            if (file != null)
            {
                // With a file the whole form is sent as multipart with the file under fupZipFile,
                // and fileBytes must then not be null.
                MultipartFormDataContent multipart = new MultipartFormDataContent();
                foreach (var field in fields)
                {
                    multipart.Add(new StringContent(field.Value), field.Key);
                }
                multipart.Add(new ByteArrayContent(fileBytes), prefix + "fupZipFile", file);
                content = multipart;
            }
            return Read(client.PostAsync(address, content).Result);
        }

        /// <summary>The values that a browser would post: inputs, the selected options of enabled lists, text areas.</summary>
        public Dictionary<string, string> Fields()
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
            {
                string name = Attribute(input.Value, "name"), type = Attribute(input.Value, "type") ?? "text";
                // Submit, button and file inputs are left out because a browser posts them only
                // when clicked or uploaded, and any tag containing the text disabled is left out
                // too.
                if (name != null && type != "submit" && type != "button" && type != "file" && !input.Value.Contains("disabled"))
                {
                    fields[name] = HttpUtility.HtmlDecode(Attribute(input.Value, "value") ?? "");
                }
            }
            foreach (Match select in Regex.Matches(Html, "<select([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                // Only the select tag's own attributes are checked for disabled, not its options.
                if (!select.Groups[1].Value.Contains("disabled"))
                {
                    fields[Attribute(select.Value, "name")] = SelectedValue(select.Groups[2].Value);
                }
            }
            foreach (Match area in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            {
                // ASP.NET writes a line break after the opening textarea tag, and a browser drops
                // it from the value.
                fields[area.Groups[1].Value] = HttpUtility.HtmlDecode(area.Groups[2].Value).TrimStart('\r', '\n');
            }
            return fields;
        }

        /// <summary>(value, text) of each option of a list.</summary>
        public List<Tuple<string, string>> Options(string id)
        {
            return Regex.Matches(SelectBody(id), "<option[^>]*value=\"([^\"]*)\"[^>]*>([^<]*)</option>").Cast<Match>()
                .Select(m => Tuple.Create(m.Groups[1].Value, HttpUtility.HtmlDecode(m.Groups[2].Value))).ToList();
        }

        public string Selected(string id)
        {
            return SelectedValue(SelectBody(id));
        }

        public string Value(string id)
        {
            Match input = Regex.Match(Html, "<input[^>]*id=\"ctl00_MainContent_" + id + "\"[^>]*>");
            return HttpUtility.HtmlDecode(Attribute(input.Value, "value") ?? "");
        }

        public bool Disabled(string id)
        {
            // Looks at the element's opening tag up to the next <, so a missing element gives
            // false.
            return Regex.Match(Html, "<[^<]*id=\"ctl00_MainContent_" + id + "\"[^<]*").Value.Contains("disabled");
        }

        public string Text(string id)
        {
            return HttpUtility.HtmlDecode(Regex.Match(Html, "id=\"ctl00_MainContent_" + id + "\"[^>]*>([^<]*)<").Groups[1].Value);
        }

        /// <summary>The messages of the alert() calls that the page registered, with the \n escapes as they stand.</summary>
        public List<string> Alerts()
        {
            return Regex.Matches(Html, "alert\\('(.*?)'\\);").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        /// <summary>The postback target of a link (by its id) in the table row that holds the text ">argument&lt;", or in the first row when argument is null.</summary>
        public string LinkTarget(string linkId, string argument = null)
        {
            foreach (Match row in Regex.Matches(Html, "<tr>(?:(?!</tr>).)*</tr>", RegexOptions.Singleline))
            {
                // The quotes appear as &#39; in the rendered onclick, and the control name must
                // end in $ followed by the link id.
                Match postBack = Regex.Match(row.Value, "__doPostBack\\(&#39;([^&]*\\$" + linkId + ")&#39;");
                // The argument must come right after > and right before <, so one reference number
                // cannot match inside a longer one.
                if (postBack.Success && (argument == null || row.Value.Contains(">" + argument + "<")))
                {
                    return postBack.Groups[1].Value;
                }
            }
            // Null when no row has that link, as for superadmin, who gets no delete links.
            return null;
        }

        private string SelectBody(string id)
        {
            return Regex.Match(Html, "<select[^>]*id=\"ctl00_MainContent_" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
        }

        private static string SelectedValue(string body)
        {
            // Relies on ASP.NET writing selected before value; when no option is selected, the
            // first option's value is taken, as a browser would post it, and a missing list gives
            // an empty string.
            Match selected = Regex.Match(body, "<option selected=\"selected\" value=\"([^\"]*)\"");
            return selected.Success ? selected.Groups[1].Value : Regex.Match(body, "<option[^>]*value=\"([^\"]*)\"").Groups[1].Value;
        }

        private static string Attribute(string tag, string name)
        {
            // The leading white space keeps the name from matching the end of a longer attribute
            // name.
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }
    }
}
