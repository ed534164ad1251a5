using System;
using System.Collections;

namespace CompanySearcher
{
	/// <summary>
	/// Sougou 的摘要说明。
	/// </summary>
	public class Sougou
	{
		public Sougou()
		{
		}

		/// <summary>
		/// {START} is a page number (page=), not a result offset as in the Google URL.
		/// </summary>
		public string searchUrl="http://www.sogou.com/web?query={KEYWORD}&page={START}&num=100&cpc=";
		public int maxPages=10;
		public int pagesResults=100;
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
			// CatchBody returns null when the request fails, and no links are read then.
			string webHtml=WebCatcher.CatchBody(toUrl);
			if(webHtml!=null&&webHtml.Length>0)
			{
				string beginFlag="<a class=\"ff\" href=\"";
				string endFlag="\"";
				int beginIndex=webHtml.IndexOf(beginFlag);
				// A flag found at index 0 ends the loop, the same as not found.
				while(beginIndex>0)
				{
					int endIndex=webHtml.IndexOf(endFlag,beginIndex+beginFlag.Length);
					if(endIndex<0)
						break;
					if(beginIndex<endIndex)
						resultUrls.Add(webHtml.Substring(beginIndex+beginFlag.Length,endIndex-beginIndex-beginFlag.Length));

					// The search resumes just past the closing quote of the link it has read.
					beginIndex=webHtml.IndexOf(beginFlag,endIndex+endFlag.Length);
				}
			}
			return resultUrls;
		}
	}
}
