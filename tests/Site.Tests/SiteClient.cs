/*
 * Drives the site over HTTP the way a browser would, with one shared cookie container so a log-on
 * ticket is sent on later requests. Every response passes through Read, which records the final
 * address and HTML. PostBack builds its form from the hidden state fields found in that HTML, so a
 * page must be fetched with Get or an earlier post before PostBack or Click is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;

namespace Site.Tests
{
    /// <summary>
    /// A browser session against the running site (http://127.0.0.1:8080/): keeps cookies and
    /// posts WebForms postbacks with the hidden state fields of the page last seen.
    /// </summary>
    public class SiteClient : IDisposable
    {
        public static readonly Uri BaseUri = new Uri("http://127.0.0.1:8080/");

        public readonly CookieContainer Cookies = new CookieContainer();
        private readonly HttpClient _client;

        public Uri Url { get; private set; }
        public string Html { get; private set; }

        public SiteClient()
        {
            // The handler uses the public Cookies container, so tests can inspect the cookies the
            // site set.
            _client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies }) { BaseAddress = BaseUri };
        }

        public string Get(string path)
        {
            return Read(_client.GetAsync(path).Result);
        }

        /// <summary>
        /// Posts the current page back to its own address with its __VIEWSTATE, __EVENTVALIDATION
        /// and the given fields (for a link: __EVENTTARGET = its UniqueID).
        /// </summary>
        public string PostBack(IDictionary<string, string> fields)
        {
            // Only inputs whose attributes appear in exactly the order name, id, value are
            // matched; values are HTML-decoded because the page encodes them, for example &amp;
            // becomes &.
            var form = Regex.Matches(Html, "name=\"(__[A-Z]+)\" id=\"__[A-Z]+\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            // Caller fields overwrite scraped ones of the same name, so Click's __EVENTTARGET
            // replaces the empty one scraped from the page.
            foreach (var field in fields)
                form[field.Key] = field.Value;
            // Both keys and values are URL-encoded, so "Log In" is sent as Log+In and $ as %24.
            string body = string.Join("&", form.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value)));
            var content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded");
            // Posts to the address of the last response rather than the one first requested, so
            // the form goes to the page that produced it.
            return Read(_client.PostAsync(Url, content).Result);
        }

        public string Click(string eventTarget)
        {
            return PostBack(new Dictionary<string, string> { { "__EVENTTARGET", eventTarget } });
        }

        public string LogOn(string userName, string password, bool rememberMe = false)
        {
            // The log-on page is fetched first so PostBack has its hidden state fields.
            Get("LogOnNew.aspx");
            var fields = new Dictionary<string, string>
            {
                { "lgBellanor$UserName", userName },
                { "lgBellanor$Password", password },
                { "lgBellanor$LoginButton", "Log In" }
            };
            // The checkbox is sent only when ticked, matching a browser, which omits unticked
            // boxes.
            if (rememberMe)
                fields["lgBellanor$RememberMe"] = "on";
            return PostBack(fields);
        }

        private string Read(HttpResponseMessage response)
        {
            // Url and Html are stored before the status check, so they still describe a failed
            // response after the exception.
            Url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException((int)response.StatusCode + " from " + Url + ": " + Html);
            return Html;
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
