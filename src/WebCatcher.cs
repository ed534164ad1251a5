/*
 * Downloads web pages as strings in several ways that differ in decoding, timeout and failure
 * handling. CatchHtml decodes as GB2312 and lets exceptions escape. CatchBody decodes with
 * Encoding.Default and returns null on failure. CatchWebByProxy routes through a proxy and returns
 * a dash string on failure. The ASCII-based helpers read raw bytes, and one of them looks for a
 * charset declaration. The static constructor registers GB2312, and the runtime runs it before any
 * static member is used.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;


namespace CompanySearcher
{

    public class WebCatcher
    {
        public WebCatcher()
        {

        }

        //注册 GB2312 等代码页编码
        static WebCatcher()
        {
            // Without the code-pages provider, .NET Core and later have no GB2312 encoding, and
            // GetEncoding in CatchHtml and GetWebEncoding would throw.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Uses a 20000 ms timeout and no try block, so timeouts and HTTP error statuses reach the
        /// caller as a WebException.
        /// </summary>
        public static string CatchHtml(string sourceUrl)
        {
            //新建一个Web请求
            System.Net.WebRequest webrequest = System.Net.WebRequest.CreateDefault(new Uri(sourceUrl));

            //设置超时
            webrequest.Timeout = 20000;

            //得到响应
            using System.Net.WebResponse webResponse = webrequest.GetResponse();

            //获取流输出
            Stream sOut = webResponse.GetResponseStream();

            //web编码格式
            System.Text.Encoding sEncode = System.Text.Encoding.GetEncoding("GB2312");

            using StreamReader sr = new StreamReader(sOut, sEncode);
            string strResponse = "";
            Char[] cbuff = new Char[256];
            // Reads in 256-character chunks and appends each one to the result, stopping when Read
            // returns 0 at the end of the stream.
            int wordCount = sr.Read(cbuff, 0, 256);
            while (wordCount > 0)
            {
                string str = new String(cbuff, 0, wordCount);
                strResponse += str;
                wordCount = sr.Read(cbuff, 0, 256);
            }

            return strResponse;
        }

        public static System.Text.Encoding GetWebEncoding(string targetUri)
        {
            // Group 1 takes the letters, digits, underscores and hyphens after charset= and an
            // optional quote, so charset="utf-8" yields utf-8.
            Regex myRegex = new Regex("charset=[\"']?([\\w-]*)\\.*");
            Encoding encode = Encoding.ASCII;
            WebClient wc = new WebClient();
            // The whole page is downloaded and decoded as ASCII only to find the charset text,
            // which is itself ASCII. With no match gb2312 is assumed, and an unrecognised name
            // makes GetEncoding throw.
            String content = encode.GetString(wc.DownloadData(targetUri));
            Match m = myRegex.Match(content);
            if (m.Success)
                return System.Text.Encoding.GetEncoding(m.Groups[1].ToString());
            else
                return System.Text.Encoding.GetEncoding("gb2312");
        }

        public static string _CatchHtml(string targetUri)
        {
            // ASCII decoding turns every byte above 127 into a question mark, so non-ASCII text
            // does not survive.
            Encoding encode = Encoding.ASCII;
            WebClient wc = new WebClient();
            String content = encode.GetString(wc.DownloadData(targetUri));

            return content;
        }
        /// <summary>
        /// Returns null instead of throwing on any failure. Callers in the search classes test for
        /// null before reading links.
        /// </summary>
        public static string CatchBody(string url)
        {
            string _result = null;
            Stream _s = null;
            StreamReader _sr = null;
            HttpWebResponse _response = null;
            HttpWebRequest _request = null;

            try
            {
                _request = (HttpWebRequest)WebRequest.Create(url);
                // Setting KeepAlive to false asks for the connection to be closed after this
                // single response.
                _request.Accept = "*/*";
                _request.KeepAlive = false;
                _response = (HttpWebResponse)_request.GetResponse();
                _s = _response.GetResponseStream();
                _sr = new StreamReader(_s, Encoding.Default);
                _result = _sr.ReadToEnd();
                _s.Close();
                _sr.Close();
                _response.Close();
                _request = null;
            }
            catch (Exception)
            {
                if (_s != null)
                {
                    _s.Close();
                }
                if (_sr != null)
                {
                    _sr.Close();
                }
                if (_response != null)
                {
                    _response.Close();
                }
                _request = null;
            }
            finally
            {
                // The finally block releases whatever was opened, on success and on failure alike.
                if (_s != null)
                {
                    _s.Close();
                }
                if (_sr != null)
                {
                    _sr.Close();
                }
                if (_response != null)
                {
                    _response.Close();
                }
                _request = null;
            }
            return _result;
        }

        /// <summary>
        /// 通过代理服务器，返回站点的html
        /// </summary>
        /// <param name="host"></param>
        /// <param name="port"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string CatchWebByProxy(string host, string port, string url)
        {
            // Parsing the port, building the proxy and the 30000 ms request all sit in the try.
            // Any failure there or while reading ends in the fallback string.
            try
            {
                //真实代理地址、端口
                WebProxy wp = new WebProxy(host, int.Parse(port));
                wp.BypassProxyOnLocal = true;

                //设置访问局域网不经过代理
                System.Net.WebRequest wr = System.Net.WebRequest.CreateDefault(new Uri(url));
                wr.Proxy = wp;
                wr.Timeout = 30000;

                //得到响应
                using System.Net.WebResponse ws = wr.GetResponse();

                //获取流输出
                Stream s = ws.GetResponseStream();

                //设置获取的编码
                System.Text.Encoding eg = System.Text.Encoding.Default;
                using StreamReader sr = new StreamReader(s, eg);
                string html = "";
                char[] cbuff = new char[256];
                int wordCount = sr.Read(cbuff, 0, 256);
                while (wordCount > 0)
                {
                    string str = new String(cbuff, 0, wordCount);
                    html += str;
                    wordCount = sr.Read(cbuff, 0, 256);
                }

                return html;
            }
            catch (Exception)
            {
                // The fallback is non-empty and holds no search markup. Callers that only test the
                // length treat it as a page with no results.
                return "------------";
            }
        }
    }
}
