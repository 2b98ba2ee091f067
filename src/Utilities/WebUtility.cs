using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Adviser.NetStd.Library.Core;

namespace Adviser.NetStd.Library.Utilities
{
    public static class WebUtility
    {
        public static string DefaultUserAgent { get; set; } =
            "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 5.2; .NET CLR 1.0.3705;)";


        public static bool Download(string url, string filePath, bool overwrite)
        {
            if (File.Exists(filePath) && !overwrite)
            {
                return true;
            }

            var result = false;
            using (var wc = new WebClient())
            {
                try
                {
                    wc.DownloadFile(url, filePath);
                    result = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return result;
        }

        public static bool Download(string url, string filePath)
        {
            return Download(url, filePath, true);
        }

        /// <summary>
        /// Retrieve the content of a page with a specified encoding
        /// </summary>
        /// <param name="url">url to retrieve</param>
        /// <param name="referer">refererer url</param>
        /// <param name="cookieContainer">set a cookie container</param>
        /// <param name="encoding">encoding of the response</param>
        public static string GetPageContent(string url, string referer, CookieContainer cookieContainer, Encoding encoding)
        {
            if (string.IsNullOrEmpty(url))
                return string.Empty;

            var sb = new StringBuilder();

            HttpWebRequest webReq = (HttpWebRequest)HttpWebRequest.Create(url);
            webReq.UserAgent = DefaultUserAgent;
            webReq.Timeout = 2 * 60000;

            if (!string.IsNullOrEmpty(referer))
                webReq.Referer = referer;

            webReq.CookieContainer = cookieContainer;
            webReq.AllowAutoRedirect = true;

            HttpWebResponse webResp = null;
            try
            {
                webResp = (HttpWebResponse)webReq.GetResponse();

                if (webResp.StatusCode == HttpStatusCode.OK)
                {
                    StreamReader sr = new StreamReader(webResp.GetResponseStream(), encoding);
                    string line = null;

                    while ((line = sr.ReadLine()) != null)
                        sb.Append(line + Environment.NewLine);
                    sr = null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (webResp != null)
                {
                    webResp.Close();
                    webResp = null;
                }
            }

            return sb.ToString();
        }


        /// <summary>
        /// Retrieve the content of a page (UTF-8)
        /// </summary>
        /// <param name="url">l'url à retourner</param>
        public static string GetPageContent(string url)
        {
            return GetPageContent(url, null, null, Encoding.UTF8);
        }

        /// <summary>
        /// Retrieve the content of a page (UTF-8)
        /// </summary>
        /// <param name="url">url to retrieve</param>
        /// <param name="referer">refererer url</param>
        public static string GetPageContent(string url, string referer)
        {
            return GetPageContent(url, referer, null, Encoding.UTF8);
        }

        /// <summary>
        /// Retrieve the content of a page with a specified encoding
        /// </summary>
        /// <param name="url">url to retrieve</param>
        /// <param name="referer">refererer url</param>
        /// <param name="encoding">encoding of the response</param>
        public static string GetPageContent(string url, string referer, Encoding encoding)
        {
            return GetPageContent(url, referer, null, encoding);
        }

        /// <summary>
        /// Retrieve the content of a page with a specified encoding
        /// </summary>
        /// <param name="url">url to retrieve</param>
        /// <param name="encoding">encoding of the response</param>
        public static string GetPageContent(string url, Encoding encoding)
        {
            return GetPageContent(url, null, null, encoding);
        }

        /// <summary>
        /// Effectue un POST
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <param name="referer"></param>
        /// <param name="cookieContainer"></param>
        /// <param name="timeoutMinutes">timeout in minutes, 0 for 2 minutes</param>
        /// <returns></returns>
        public static string Post(string url, string postData, string referer, CookieContainer cookieContainer, int timeoutMinutes = 0)
        {
            var sb = new StringBuilder();
            byte[] postBytes = Encoding.UTF8.GetBytes(postData);

            // create the request body and response
            HttpWebRequest requestObj = null;
            Stream postStream = null;

            try
            {
                requestObj = (HttpWebRequest)HttpWebRequest.Create(url);
                requestObj.Method = "POST";
                requestObj.KeepAlive = false;
                requestObj.Timeout = (timeoutMinutes == 0 ? 120 : timeoutMinutes * 60) * 1000;     // default 2 mins
                requestObj.CookieContainer = cookieContainer;
                requestObj.ContentType = "application/x-www-form-urlencoded";
                requestObj.ContentLength = postBytes.Length;
                requestObj.UserAgent = DefaultUserAgent;
                requestObj.Referer = referer;

                postStream = requestObj.GetRequestStream();
                postStream.Write(postBytes, 0, postBytes.Length);
                using (WebResponse response = requestObj.GetResponse())
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    string line = null;

                    while ((line = sr.ReadLine()) != null)
                    {
                        sb.Append(line);
                        sb.Append(Environment.NewLine);
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                Logger.Log($"{System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss")} - TaskCanceledException : {ex.ToString()}");
                throw;
            }
            catch (Exception ex)
            {
                Logger.Log(ex.StackTrace);
                throw;
            }
            finally
            {
                if (postStream != null)
                    postStream.Close();
            }

            return sb.ToString();

        }

        /// <summary>
        /// Post form parameters with headers and cookies
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <param name="headers"></param>
        /// <param name="timeoutMinutes">timeout in minutes, 0 for 4 minutes</param>
        /// <returns></returns>
        public static async Task<string> Post(CookieContainer cookie,string url, Dictionary<string, string> parameters, Dictionary<string, string> headers, int timeoutMinutes = 0)
        {
            if (cookie == null)
                cookie = new CookieContainer();

            HttpClientHandler handler = new HttpClientHandler();
            handler.CookieContainer = cookie;

            var responseString = "";
            using (HttpClient client = new HttpClient(handler))
            {
                client.Timeout = timeoutMinutes == 0 ? TimeSpan.FromMinutes(4) : TimeSpan.FromMinutes(timeoutMinutes);
                // add the headers
                if (headers.Count > 0)
                    headers.Keys.ToList().ForEach(k => client.DefaultRequestHeaders.Add(k, headers[k]));
                FormUrlEncodedContent contentParams = new FormUrlEncodedContent(parameters);
                try
                {
                    var response = await client.PostAsync(url, contentParams);
                    response.EnsureSuccessStatusCode();
                    responseString = await response.Content.ReadAsStringAsync();
                }
                catch (OperationCanceledException ex)
                {
                    if (!ex.CancellationToken.IsCancellationRequested)
                        responseString = string.Empty;
                }
            }
            return responseString;
        }

        /// <summary>
        /// Récupère la valeur dans la source entre les tags et après (optionnel) l'index
        /// </summary>
        /// <param name="input">source sur laquelle effectuer la recherche</param>
        /// <param name="searchTag">tag de recherche</param>
        /// <param name="endTag">tag de fin</param>
        /// <param name="startIndex">index (optionnel), démarre à 0</param>
        /// <returns></returns>
        public static string GetValue(string input, string searchTag, string endTag, int startIndex)
        {
            if (string.IsNullOrEmpty(input))
                return string.Empty;

            var index = input.IndexOf(searchTag, startIndex);
            if (index == -1)  // not found
                return string.Empty;

            index += searchTag.Length;
            var end = input.IndexOf(endTag, index);
            if (end == -1)
                return input.Substring(index);
            return input.Substring(index, end - index);
        }

        public static string GetValue(string input, string searchTag, string endTag)
        {
            return GetValue(input, searchTag, endTag, 0);
        }

        public static List<string> GetValues(string input, string searchTag, string endTag)
        {
            var values = new List<string>();

            var startPos = input.IndexOf(searchTag);

            for (var j = startPos; j > -1; j = input.IndexOf(searchTag, j))
            {
                j += searchTag.Length;
                var end = input.IndexOf(endTag, j);
                if (end == -1)
                    break;
                values.Add(input.Substring(j, end - j));
                j = end + endTag.Length;
            }

            return values;
        }
    }
}
