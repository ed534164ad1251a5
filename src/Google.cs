/*
 * Builds paged search-request URLs from a template and pulls result links out of the fetched HTML.
 * SearchUrl fills the placeholders. GetResultUrls downloads the page through WebCatcher.CatchHtml
 * and collects the text after each anchor that opens with a fixed marker. ResultsHtml cuts out the
 * block between two fixed markers of a page the caller already holds.
 */
using System;
using System.Collections;

namespace CompanySearcher
{
	/// <summary>
	/// Google 的摘要说明。
	/// </summary>
	public class Google
	{
		public Google()
		{
		}


		private string searchUrl="http://www.google.com/search?q=allintitle:{KEYWORD}&num=100&hl=zh-CN&lr=lang_zh-CN&newwindow=1&as_qdr=all&start={START}&sa=N";
		public int maxPages=10;//最大搜索页数
		public int pagesResults=100;//搜索结果一页的记录数
		private string[] badUrl={"google.com"};

		private string html=null;
		
		/// <summary>
		/// 返回搜索设置url
		/// </summary>
		/// <param name="keyword"></param>
		/// <param name="start"></param>
		/// <returns></returns>
		public string SearchUrl(string keyword,string start)
		{
			// This is plain text substitution, so the keyword goes in unencoded and any URL
			// encoding has to happen before the call; keyword abc and start 100 put
			// q=allintitle:abc and start=100 into the URL.
			return searchUrl.Replace("{KEYWORD}",keyword).Replace("{START}",start);
		}
		


		/// <summary>
		/// 从web搜索返回结果中提取出的有用结果
		/// </summary>
		/// <param name="webHtml"></param>
		/// <returns></returns>
		public string ResultsHtml(string webHtml)
		{
			string resultsHtml="";

			string beginFlag="（搜索用时 <b>";
			string endFlag="<font size=-1>结果页码:";
			// The slice keeps the start marker and stops just before the end marker. If the start
			// marker is missing or sits at index 0, or no end marker follows it, the result stays
			// empty. Markers at 120 and 5000 give the 4880 characters from index 120.
			int beginIndex=webHtml.IndexOf(beginFlag);
			if(beginIndex>0)
			{
				int endIndex=webHtml.IndexOf(endFlag,beginIndex+beginFlag.Length);
				if(beginIndex<endIndex)
					resultsHtml=webHtml.Substring(beginIndex,endIndex-beginIndex);
			}

			return resultsHtml;
		}


        
        /// <summary>
		/// 从web搜索结果中提取Url
		/// </summary>
		/// <param name="toUrl"></param>
		/// <returns></returns>
		public ArrayList GetResultUrls(string toUrl)
		{
			ArrayList resultUrls=new ArrayList();
			// Exceptions from CatchHtml are not caught here and reach the caller.
			string webHtml=WebCatcher.CatchHtml(toUrl);
			if(webHtml.Length>0)
			{
                string beginFlag = "<a class=l href=\"";
				string endFlag="\"";
				// Each pass takes the text between the 17-character marker and the next double
				// quote, then resumes searching after that quote; with the marker at 100 and the
				// quote at 130, Substring(117, 13) is added.
				int beginIndex=webHtml.IndexOf(beginFlag);
				while(beginIndex>0)
				{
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
