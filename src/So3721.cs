/*
 * Builds search URLs from a template and extracts result links from a page fetched through a given
 * proxy. If the page lacks a fixed marker text, the list holds one sentinel string instead of
 * links, so callers must check for that entry before using the list as URLs.
 */
using System;
using System.Collections;

namespace CompanySearcher
{
	/// <summary>
	/// So3721 的摘要说明。
	/// </summary>
	public class So3721
	{
		public So3721()
		{
		}

		public string searchUrl="http://seek.3721.com/index.htm?p={KEYWORD}&coagent=dh&fu=1&page1=40&cnspage={START}&_fpagesize=0&total_list=0";
		public int maxPages=1;
		public int pagesResults=40;
		/// <summary>
		/// 返回搜索设置url
		/// </summary>
		/// <param name="keyword"></param>
		/// <param name="start"></param>
		/// <returns></returns>
		public string SearchUrl(string keyword,string start)
		{
			return searchUrl.Replace("{KEYWORD}",keyword).Replace("{START}",start);
		}

		public ArrayList GetResultUrls(string toUrl,string host,string port)
		{
			ArrayList resultUrls=new ArrayList();
			string webHtml=WebCatcher.CatchWebByProxy(host,port,toUrl);

            // This check runs before the length test. A failed proxy fetch returns a dash string
            // without the marker, so it also ends in the sentinel.
            if (webHtml.IndexOf("雅虎网页搜索") == -1)
			{
				resultUrls.Add("NoYahoo!");
				return resultUrls;
			}
			else
			{
				if(webHtml.Length>0)
				{
                    string beginFlag = "')\" href=\"";
					string endFlag="\"";

					int beginIndex=webHtml.IndexOf(beginFlag);
					while(beginIndex>0)
					{
						// Five characters after the 10-character marker are skipped before the
						// link is read, and Math.Min keeps the search start within the string;
						// marker at 200 and quote at 240 give Substring(215, 25).
						int endIndex=webHtml.IndexOf(endFlag,Math.Min(beginIndex+beginFlag.Length+5,webHtml.Length));
						if(endIndex<0)
							break;
						if(beginIndex<endIndex)
							resultUrls.Add(webHtml.Substring(beginIndex+beginFlag.Length+5,endIndex-beginIndex-beginFlag.Length-5));

						beginIndex=webHtml.IndexOf(beginFlag,endIndex+endFlag.Length);
					}
				}
			
				return resultUrls;
			}
		}
	}
}
