/*
 * Builds search URLs from a template and extracts result links from a page fetched with
 * WebCatcher.CatchBody, reading the text after each anchor marker that carries a rel attribute.
 */
using System;
using System.Collections;

namespace CompanySearcher
{
	/// <summary>
	/// Yahoo 的摘要说明。
	/// </summary>
	public class Yahoo
	{
		public Yahoo()
		{
		}

		public string searchUrl="http://www.yahoo.com.cn/search?p={KEYWORD}&meta=vl%3Dlang_zh-cn&pid=&source=&ei=UTF-8&cns=-1&b={START}";
		public int maxPages=100;//最大搜索页数
		public int pageResults=10;//搜索结果一页的记录数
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

		public ArrayList GetResultUrls(string toUrl)
		{
			ArrayList resultUrls=new ArrayList();
			// CatchBody can return null, and no links are read then.
			string webHtml=WebCatcher.CatchBody(toUrl);
			if(webHtml!=null&&webHtml.Length>0)
			{
				string beginFlag="<a rel=\"nofollow\" href=\"";
				string endFlag="\"";
				int beginIndex=webHtml.IndexOf(beginFlag);
				while(beginIndex>0)
				{
					// Five characters after the 24-character marker are skipped, and the link runs
					// up to the next double quote; marker at 50 and quote at 100 give
					// Substring(79, 21). Math.Min keeps the search start inside the string when
					// the marker sits near its end.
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
