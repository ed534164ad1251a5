/*
 * Builds search URLs from a template and extracts result links from a page fetched with
 * WebCatcher.CatchBody, taking the whole quoted href value after each fixed marker.
 */
using System;
using System.Collections;

namespace CompanySearcher
{
	/// <summary>
	/// ZhongShou 的摘要说明。
	/// </summary>
	public class ZhongShou
	{
		public ZhongShou()
		{
		}

		public string searchUrl="http://p.zhongsou.com/p?w={KEYWORD}&y=y&b={START}&n=0&dt=1";
		public int maxPages=100;
		public int pagesResults=10;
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
			// A failed request gives null, and the check below turns that into an empty list.
			string webHtml=WebCatcher.CatchBody(toUrl);
			if(webHtml!=null&&webHtml.Length>0)
			{
				string beginFlag="')\" href=\"";
				string endFlag="\"";
				int beginIndex=webHtml.IndexOf(beginFlag);
				while(beginIndex>0)
				{
					// The 10-character marker is the same one So3721 uses, but here nothing is
					// skipped: marker at 200 and quote at 240 give Substring(210, 30).
					int endIndex=webHtml.IndexOf(endFlag,beginIndex+beginFlag.Length);
					if(endIndex<0)
						break;
					if(beginIndex<endIndex)
						resultUrls.Add(webHtml.Substring(beginIndex+beginFlag.Length,endIndex-beginIndex-beginFlag.Length));

					beginIndex=webHtml.IndexOf(beginFlag,endIndex+endFlag.Length);
				}
			}
			return resultUrls;
		}
	}
}
