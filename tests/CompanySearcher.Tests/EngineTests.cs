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
			Assert.Equal("（搜索用时 <b>0.1</b>） results ",new Google().ResultsHtml(page));
			Assert.Equal("",new Google().ResultsHtml("<html>（搜索用时 <b>0.1</b>） no end"));
			Assert.Equal("",new Google().ResultsHtml("<html> no begin <font size=-1>结果页码: 1"));
		}
	}
}
