/*
 * Static helpers for URL encoding and decoding, for extracting every anchor href from HTML, for
 * launching an external program with a URL and for checking a proxy. CheckProxy fetches
 * CheckProxyUrl through the given proxy and compares the whole response body with a fixed marker.
 * It reports every failure as text instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.IO;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Web;

namespace CompanySearcher
{
	/// <summary>
	/// Public 的摘要说明。
	/// </summary>
	public class Public
	{
	
		public Public()
		{
		}

		/// <summary>
		/// This page is requested through the proxy under test. CheckProxy accepts the proxy only
		/// when the body of this page is exactly the marker text it compares against.
		/// </summary>
		public static string CheckProxyUrl="http://www.proxycheck.example/SoftUpdate/WebCatcher/CheckProxyResult.htm";
		/// <summary>
		/// url 编码
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		public static string UrlEncoding(string url)
		{
			return HttpUtility.UrlEncode(url); 
		}

		/// <summary>
		/// 对 url 进行解码
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		public static string UrlDecoding(string url)
		{
			return HttpUtility.UrlDecode(url);
		}

		/// <summary>
		/// 获取Html中的所有链接
		/// </summary>
		/// <param name="html"></param>
		/// <returns></returns>
		public static string [] GetAllLink(string html)
		{
			string[] links=new string[0];

			// All three alternatives capture into the one named group href, so the loop reads a
			// single group whatever quoting the attribute uses.
			string strPattern="<a[^>]+href=\\s*(?:''(?<href>[^'']+)''|\"(?<href>[^\"]+)\"|(?<href>[^>\\s]+))\\s*[^>]*>";

			MatchCollection matches = new Regex(strPattern).Matches(html);
			foreach(Match m in matches)
			{
				string t="";
				string mStr =m.ToString();
				string strTag="href=";
				string strSeparator="";
				// The character right after href= decides what Trim strips from the captured
				// value. When it is neither quote, the separator is empty, and Trim with an empty
				// set removes whitespace instead.
				int strtagIndex=mStr.IndexOf(strTag);
				if(strtagIndex>0)
				{
					string mStr1=mStr.Substring(strtagIndex+strTag.Length,1);
					if(mStr1.Equals("\""))
						strSeparator="\"";
					else
						if(mStr1.Equals("'"))
							strSeparator="'";
						else
							strSeparator="";
				}
				t=m.Groups["href"].Value.Trim(strSeparator.ToCharArray());
				// The array grows by one per match, so its length equals the match count, and HTML
				// with no anchors returns an empty array.
				Array.Resize(ref links,links.Length+1);
				links[links.Length-1]=t;
			}
			return links;
		}

		/// <summary>
		/// 调用默认的浏览器打开网页
		/// </summary>
		/// <param name="url"></param>
		public static void OpenSite(string url)
		{
			// This runs the executable named in FileName with the URL as its only argument and
			// does not wait for it to exit.
			Process p=new Process();
			p.StartInfo.FileName="iexplore.exe";
			p.StartInfo.Arguments=url;
			p.Start();

			p=null;
		}

		//检查代理服务器是否可用
		public static string CheckProxy(string host,string port,string proxyType,int timeout)
		{
			// Parsing the port also sits inside the try. A bad port, an unreachable proxy or a
			// timeout, given in milliseconds, all come back as the exception message instead of
			// throwing.
			try
			{
				//真实代理地址、端口
				WebProxy wp=new WebProxy(host,int.Parse(port));
				wp.BypassProxyOnLocal=true;

				//设置访问局域网不经过代理
				System.Net.WebRequest wr=System.Net.WebRequest.CreateDefault(new Uri(CheckProxyUrl));
				wr.Proxy=wp;
				wr.Timeout=timeout;

				//得到响应
				using System.Net.WebResponse ws=wr.GetResponse();

				//获取流输出
				Stream s=ws.GetResponseStream();

				//设置获取的编码
				System.Text.Encoding eg=System.Text.Encoding.Default;
				using StreamReader sr=new StreamReader(s,eg);
				string proxyRes="";
				char[] cbuff=new char[256];
				int wordCount=sr.Read(cbuff,0, 256);
				while(wordCount>0)
				{
					string str =new String(cbuff,0,wordCount);
					proxyRes+=str;
					wordCount=sr.Read(cbuff,0, 256);
				}

				// Only an exact match of the whole body yields "OK". Any other body is returned
				// unchanged, so callers have to compare the result with "OK".
				if(proxyRes=="WebCatcher_OK")
				{
					return "OK";
				}
				else 
				{
					return proxyRes;
				}
			}			
			catch(Exception e)
			{
				return e.Message;
			}
		}
	}
}
