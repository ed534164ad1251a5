/*
 * Checks the engine code that needs no network, all on fixed strings: the search addresses it
 * builds, URL encoding that round-trips, cutting the results region out of a page, pulling out
 * links and counting pages.
 */
using System;
using CompanySearcher;
using Xunit;

namespace CompanySearcher.Tests
{
	/// <summary>
	/// 不需要网络的测试：搜索地址、url 编码、结果截取
	/// </summary>
	public class EngineTests
	{
		string keyword=Public.UrlEncoding("公司");

		[Fact]
		public void SearchUrlHoldsEncodedKeywordAndStart()
		{
			// All six engines get the same start of 100, so each address must carry both the
			// encoded keyword and that value after an equals sign.
			string[] urls={new Google().SearchUrl(keyword,"100"),new Baidu().SearchUrl(keyword,"100"),new Sougou().SearchUrl(keyword,"100"),
				new Yahoo().SearchUrl(keyword,"100"),new So3721().SearchUrl(keyword,"100"),new ZhongShou().SearchUrl(keyword,"100")};
			foreach(string url in urls)
			{
				Assert.Contains("%e5%85%ac%e5%8f%b8",url);
				Assert.Contains("=100",url);
				Assert.DoesNotContain("{",url);
			}
		}

		[Fact]
		public void UrlDecodingGivesTheKeywordBack()
		{
			Assert.Equal("公司 A&B",Public.UrlDecoding(Public.UrlEncoding("公司 A&B")));
		}

		[Fact]
		public void ResultsHtmlCutsBetweenTheMarkers()
		{
			string page="<html>（搜索用时 <b>0.1</b>） results <font size=-1>结果页码: 1";
			// The cut keeps the start marker and stops just before the end marker; if either
			// marker is absent, the result is empty.
			Assert.Equal("（搜索用时 <b>0.1</b>） results ",new Google().ResultsHtml(page));
			Assert.Equal("",new Google().ResultsHtml("<html>（搜索用时 <b>0.1</b>） no end"));
			Assert.Equal("",new Google().ResultsHtml("<html> no begin <font size=-1>结果页码: 1"));
		}

		[Fact]
		public void GetAllLinkGivesEachHrefWithoutQuotes()
		{
			// Covers a double-quoted, a single-quoted and an unquoted href, plus a tag that is not
			// a link and must add nothing.
			string page="<a href=\"http://a.com/1\">1</a><b class=x>b</b><a class=l href='http://b.com/2'>2</a> <a href=http://c.com/3 target=_blank>3</a>";
			Assert.Equal(new string[]{"http://a.com/1","http://b.com/2","http://c.com/3"},Public.GetAllLink(page));
			Assert.Empty(Public.GetAllLink("<p>no link</p>"));
		}

		[Fact]
		public void MaxPagesGivesTheHighestPageLinked()
		{
			Baidu baidu=new Baidu();
			string page="<html>";
			// Links for pages 2 to 5 carry start (n-1)*100, so the last one is 400 and MaxPages
			// should report 5; a link without such a start gives 0.
			for(int n=2;n<=5;n++)
				page+="<a href=\""+baidu.SearchUrl(keyword,Convert.ToString((n-1)*100))+"\">"+n+"</a>";
			Assert.Equal(5,baidu.MaxPages(page,keyword));
			Assert.Equal(0,baidu.MaxPages("<html><a href=\"http://www.baidu.com/s?wd=x\">1</a>",keyword));
		}
	}
}
