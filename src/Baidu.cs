/*
 * Builds title-restricted search URLs from a template, finds how many result pages a results page
 * links to, and pulls result links out of a fetched page. SearchUrl and MaxPages fill the same
 * template, so MaxPages finds links only when its keyword matches how the page encoded it.
 * GetResultUrls fetches through WebCatcher.CatchBody and cuts out each href after fixed table
 * markup.
 */
using System;
using System.Drawing.Imaging;
using System.Collections;

namespace CompanySearcher
{
	public class Baidu
	{
		public int maxPages = 8;
		/// <summary>
		/// Offset step between pages, so page 3 starts at 200.
		/// </summary>
		public int pagesResults = 100;

		public string searchUrl="http://www.baidu.com/s?lm=0&si=&rn=100&tn=baiduadv&ie=gb2312&ct=0&wd=title%3A+%28{KEYWORD}%29&pn={START}&cl=3";
		private string[] badUrl = {"baidu.com"};

		public Baidu()
		{

		}

		public string SearchUrl(string keyword,string start)
		{
			// The keyword is inserted as given, with no encoding here.
			return searchUrl.Replace("{KEYWORD}",keyword).Replace("{START}",start);
		}
		public int MaxPages(string html,string keyword)
		{
			int m = 0;
			for(int n = maxPages;n>=1;n--)
			{
				// Scans n from maxPages down to 1 and stops at the first page whose link appears,
				// so the result is the highest page linked, or 0 when none match.
				if( html.ToLower().IndexOf(searchUrl.Replace("{KEYWORD}",keyword).Replace("{START}",Convert.ToString((n-1)*pagesResults)).ToLower()) > 0 )
				{
					m = n;
					break;
				}
			}
			return m;
		}

		public ArrayList GetResultUrls(string toUrl)
		{
			ArrayList resultUrls = new ArrayList();
			string body = WebCatcher.CatchBody(toUrl);
			if(body != null && body.Length > 0)
			{
				string startLable = "<table border=\"0\" cellpadding=\"0\" cellspacing=\"0\"><tr><td class=f><a href=\"";
				string endLable = "\"";
				int start = body.IndexOf(startLable);
				while(start > 0)
				{
					int end = body.IndexOf(endLable,start+startLable.Length);
					if(end < 0)
					{
						break;
					}
					if(start < end)
					{
						// Takes the text between the prefix's end and the next quote, which is the
						// href value.
						resultUrls.Add(body.Substring(start+startLable.Length,(end-start-startLable.Length)));
					}
					// Resumes after the closing quote so each link is read once.
					start = body.IndexOf(startLable,end+endLable.Length);
				}
			}
			return resultUrls;
		}


	}
}
