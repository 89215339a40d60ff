using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Admin.Tests
{
    /// <summary>
    /// A browser on the admin site that scripts/start.sh serves: it keeps the page it was last given and posts its
    /// form back the way a click does (hidden fields, text boxes, checked boxes, each list's chosen option, the
    /// event target and argument), with the fields the user changed.
    /// </summary>
    public class Site
    {
        public const string Root = "http://127.0.0.1:8080/admin/";
        private readonly CookieContainer cookies = new CookieContainer();
        public string Html;

        public Site Get(string page = "_default.aspx") { return Send(page, null, null); }

        private Site Send(string page, string contentType, byte[] body)
        {
            var request = (HttpWebRequest)WebRequest.Create(Root + page);
            request.CookieContainer = cookies;
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = contentType;
                using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
            }
            using (WebResponse response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
                Html = reader.ReadToEnd();
            return this;
        }

        private static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        public Dictionary<string, string> Form()
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
            {
                string name = Attr(m.Value, "name"), type = Attr(m.Value, "type") ?? "text";
                if (name != null && type != "image" && type != "submit" && (type != "checkbox" || m.Value.Contains("checked")))
                    form[name] = Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "");
            }
            foreach (Match m in Regex.Matches(Html, "(<select[^>]*>)(.*?)</select>", RegexOptions.Singleline))
            {
                Match chosen = Regex.Match(m.Groups[2].Value, "<option value=\"(\\d+)\" selected");
                if (!m.Groups[1].Value.Contains("disabled"))
                    form[Attr(m.Groups[1].Value, "name")] = chosen.Success ? chosen.Groups[1].Value : "0";
            }
            return form;
        }

        /// <summary>Posts the form back to the control named by target; fields are name, value pairs.</summary>
        public Site Post(string target, string argument, params string[] fields)
        {
            Dictionary<string, string> form = Form();
            form["__EVENTTARGET"] = target;
            form["__EVENTARGUMENT"] = argument;
            for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            string body = string.Join("&", form.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)));
            return Send("_default.aspx", "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(body));
        }

        /// <summary>Clicks a toolbar action of the current screen.</summary>
        public Site Act(string action, params string[] fields) { return Post("abMain$lb" + action, "", fields); }

        /// <summary>Clicks the navigation tree's node with this text.</summary>
        public Site Node(string text)
        {
            return Post("rtNavigation", Regex.Match(Html, "__doPostBack\\(&#39;rtNavigation&#39;,&#39;(\\d+)&#39;\\)\">" + Regex.Escape(text) + "<").Groups[1].Value);
        }

        /// <summary>The index of the first grid row holding text in a cell.</summary>
        public string Row(string text)
        {
            return Regex.Match(Html, "<tr data-i=\"(\\d+)\"[^>]*>(?:(?!</tr>).)*<td>" + Regex.Escape(WebUtility.HtmlEncode(text)) + "</td>", RegexOptions.Singleline).Groups[1].Value;
        }

        /// <summary>The posted value (the index) of the option with this text in the list named select.</summary>
        public string Option(string select, string text)
        {
            string list = Regex.Match(Html, "<select name=\"" + Regex.Escape(select) + "\".*?</select>", RegexOptions.Singleline).Value;
            return Regex.Match(list, "<option value=\"(\\d+)\"[^>]*>" + Regex.Escape(WebUtility.HtmlEncode(text)) + "</option>").Groups[1].Value;
        }

        /// <summary>The page's visible text: tags dropped, field values shown in brackets.</summary>
        public string Text
        {
            get
            {
                string t = Regex.Replace(Html, "<script.*?</script>|<style.*?</style>|<input type=\"hidden\"[^>]*>", "", RegexOptions.Singleline);
                t = Regex.Replace(t, "<input[^>]*value=\"([^\"]*)\"[^>]*>", "[$1]");
                t = Regex.Replace(t, "<option value=\"\\d+\" selected=\"selected\">([^<]*)", "[$1]");
                return Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(t, "<[^>]+>", " ")), "\\s+", " ");
            }
        }

        /// <summary>Uploads a file through the upload window's page, as its Upload button does.</summary>
        public static string Upload(string fileName, byte[] content)
        {
            var page = new Site().Get("controls/FileUpload.aspx");
            string boundary = "----" + Guid.NewGuid().ToString("N");
            var body = new MemoryStream();
            Action<string> write = s => { byte[] b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); };
            foreach (KeyValuePair<string, string> f in page.Form().Concat(new Dictionary<string, string> { { "ibUpload.x", "1" }, { "ibUpload.y", "1" } }))
                write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
            write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"fuFirmware\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            body.Write(content, 0, content.Length);
            write("\r\n--" + boundary + "--\r\n");
            page.Send("controls/FileUpload.aspx", "multipart/form-data; boundary=" + boundary, body.ToArray());
            return page.Form()["hfUploadedFile"];
        }
    }
}
