/*
 * Exercises fetching against a StandInServer running inside the test process. Each test writes a
 * page into a temporary folder under the host and path of its address, and the default web proxy
 * sends requests to that server, which answers with the file. The engine tests check that each
 * engine takes only the complete result links from its own markup. The other tests cover page
 * decoding, charset detection, proxy checking, launching the browser and the values returned on
 * failure. The static fields and constructor set up the folder, the server and the proxy once for
 * all tests.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using CompanySearcher;
using StandInWeb;
using Xunit;

namespace CompanySearcher.Tests
{
	/// <summary>
	/// 取网页的测试：网页写在临时目录，经进程内的 StandInWeb 代理取回
	/// </summary>
	public class FetchTests
	{
		static string folder=Directory.CreateTempSubdirectory().FullName;
		/// <summary>
		/// Port 0 lets the system pick a free port, which is read back through server.Port.
		/// </summary>
		static StandInServer server=new StandInServer(0,folder);
		static string keyword=Public.UrlEncoding("公司");
		static Encoding gb2312;

		static FetchTests()
		{
			WebRequest.DefaultWebProxy=new WebProxy("127.0.0.1",server.Port);
			// GB2312 is there only through WebCatcher's own registration.
			RuntimeHelpers.RunClassConstructor(typeof(WebCatcher).TypeHandle);
			gb2312=Encoding.GetEncoding("GB2312");
		}

		//把网页写到地址对应的文件，返回地址
		static string Page(string url,string html,Encoding encoding)
		{
			Uri uri=new Uri(url);
			string file=folder+"/"+uri.Host+uri.AbsolutePath;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file,encoding.GetBytes(html));
			return url;
		}

		[Fact]
		public void GoogleReadsItsGb2312Page()
		{
			Google google=new Google();
			// The page is encoded in GB2312, and its third link is cut off mid-address, so only
			// the first two are expected.
			string url=Page(google.SearchUrl(keyword,"0"),"<p>甲<a class=l href=\"http://a.example/\">公司</a><a class=l href=\"http://b.example/\">乙</a><a class=l href=\"http://c.exa",gb2312);
			Assert.Equal(new ArrayList{"http://a.example/","http://b.example/"},google.GetResultUrls(url));
		}

		[Fact]
		public void BaiduReadsItsPage()
		{
			Baidu baidu=new Baidu();
			string link="<table border=\"0\" cellpadding=\"0\" cellspacing=\"0\"><tr><td class=f><a href=\"";
			string url=Page(baidu.SearchUrl(keyword,"0"),"<p>"+link+"http://a.example/\">公司</a>"+link+"http://b.example/\">",Encoding.UTF8);
			Assert.Equal(new ArrayList{"http://a.example/","http://b.example/"},baidu.GetResultUrls(url));
		}

		[Fact]
		public void SougouReadsItsPage()
		{
			Sougou sougou=new Sougou();
			string url=Page(sougou.SearchUrl(keyword,"1"),"<p><a class=\"ff\" href=\"http://a.example/\">公司</a><a class=\"ff\" href=\"http://b.example/\"><a class=\"ff\" href=\"http://c.exa",Encoding.UTF8);
			Assert.Equal(new ArrayList{"http://a.example/","http://b.example/"},sougou.GetResultUrls(url));
		}

		[Fact]
		public void YahooSkipsFiveCharacters()
		{
			Yahoo yahoo=new Yahoo();
			// Each href starts with /url?, five characters that are dropped to leave the target
			// address.
			string url=Page(yahoo.SearchUrl(keyword,"1"),"<p><a rel=\"nofollow\" href=\"/url?http://a.example/\">公司</a><a rel=\"nofollow\" href=\"/url?http://b.example/\"><a rel=\"nofollow\" href=\"/url?http://c.exa",Encoding.UTF8);
			Assert.Equal(new ArrayList{"http://a.example/","http://b.example/"},yahoo.GetResultUrls(url));
			// An href cut off before those five characters yields no address at all.
			Assert.Empty(yahoo.GetResultUrls(Page(url,"<p><a rel=\"nofollow\" href=\"/ur",Encoding.UTF8)));
		}

		[Fact]
		public void So3721ReadsItsPageThroughTheProxy()
		{
			So3721 so3721=new So3721();
			string url=Page(so3721.SearchUrl(keyword,"1"),"雅虎网页搜索<a onclick=\"c('1')\" href=\"/url?http://a.example/\">公司</a><a onclick=\"c('2')\" href=\"/url?http://b.example/\"><a onclick=\"c('3')\" href=\"/url?http://c.exa",Encoding.UTF8);
			Assert.Equal(new ArrayList{"http://a.example/","http://b.example/"},so3721.GetResultUrls(url,"127.0.0.1",server.Port.ToString()));
			Assert.Empty(so3721.GetResultUrls(Page(url,"雅虎网页搜索<a onclick=\"c('1')\" href=\"/ur",Encoding.UTF8),"127.0.0.1",server.Port.ToString()));
		}

		[Fact]
		public void ZhongShouReadsItsPage()
		{
			ZhongShou zhongShou=new ZhongShou();
			string url=Page(zhongShou.SearchUrl(keyword,"0"),"<p><a onclick=\"c('1')\" href=\"http://a.example/\">公司</a><a onclick=\"c('2')\" href=\"http://b.example/\"><a onclick=\"c('3')\" href=\"http://c.exa",Encoding.UTF8);
			Assert.Equal(new ArrayList{"http://a.example/","http://b.example/"},zhongShou.GetResultUrls(url));
		}

		[Fact]
		public void CatchersDecodeThePage()
		{
			Assert.Equal("<p>公司</p>",WebCatcher.CatchHtml(Page("http://www.site.example/gb.htm","<p>公司</p>",gb2312)));
			string url=Page("http://www.site.example/utf8.htm","<p>公司</p>",Encoding.UTF8);
			Assert.Equal("<p>公司</p>",WebCatcher.CatchBody(url));
			// _CatchHtml is expected to lose the non-ASCII text, leaving question marks where the
			// characters were.
			Assert.Equal("<p>??????</p>",WebCatcher._CatchHtml(url));
			Assert.Equal("<p>公司</p>",WebCatcher.CatchWebByProxy("127.0.0.1",server.Port.ToString(),url));
		}

		[Fact]
		public void GetWebEncodingGivesTheNamedCharsetOrGb2312()
		{
			// The charset is taken from a meta tag, quoted or not; with no meta tag, GB2312 is
			// expected as the fallback.
			Assert.Equal("utf-8",WebCatcher.GetWebEncoding(Page("http://www.site.example/named.htm","<meta charset=utf-8>",Encoding.UTF8)).WebName);
			Assert.Equal("utf-8",WebCatcher.GetWebEncoding(Page("http://www.site.example/quoted.htm","<meta charset=\"utf-8\">",Encoding.UTF8)).WebName);
			Assert.Equal("gb2312",WebCatcher.GetWebEncoding(Page("http://www.site.example/plain.htm","<p>公司</p>",Encoding.UTF8)).WebName);
		}

		[Fact]
		public void CheckProxyWantsWebCatcherOk()
		{
			string port=server.Port.ToString();
			// The check page holds WebCatcher_OK, which is expected to give OK; any other page
			// text is expected back as it is.
			Page(Public.CheckProxyUrl,"WebCatcher_OK",Encoding.UTF8);
			Assert.Equal("OK",Public.CheckProxy("127.0.0.1",port,"http",5000));
			Page(Public.CheckProxyUrl,"Proxy Error",Encoding.UTF8);
			Assert.Equal("Proxy Error",Public.CheckProxy("127.0.0.1",port,"http",5000));
		}

		[Fact]
		public void OpenSiteGivesTheAddressToTheBrowser()
		{
			string log=folder+"/iexplore.log";
			string stubs=Path.GetFullPath(AppContext.BaseDirectory+"../../../../../stubs");
			// Putting the stubs folder first on PATH makes a browser program found there take
			// precedence, and IEXPLORE_LOG names the log file that the test then reads.
			Environment.SetEnvironmentVariable("PATH",stubs+":"+Environment.GetEnvironmentVariable("PATH"));
			Environment.SetEnvironmentVariable("IEXPLORE_LOG",log);
			Public.OpenSite("http://www.site.example/?a=1&b=2");
			// The log may appear only after OpenSite returns, so the test polls up to 100 times at
			// 100 ms each, about ten seconds, for a non-empty log.
			for(int i=0;i<100&&!(File.Exists(log)&&new FileInfo(log).Length>0);i++)
				Thread.Sleep(100);
			// The whole address, including the query and the ampersand, must be logged unchanged
			// and followed by a newline.
			Assert.Equal("http://www.site.example/?a=1&b=2\n",File.ReadAllText(log));
		}

		[Fact]
		public void FailuresGiveTheirMarkers()
		{
			// Binding to port 0 and stopping at once gives a local port with nothing listening, so
			// connections to it are refused.
			TcpListener closed=new TcpListener(IPAddress.Loopback,0);
			closed.Start();
			string port=((IPEndPoint)closed.LocalEndpoint).Port.ToString();
			closed.Stop();
			Assert.Null(WebCatcher.CatchBody("http://www.site.example/missing.htm"));
			Assert.Empty(new Baidu().GetResultUrls("http://www.site.example/missing.htm"));
			Assert.Empty(new Sougou().GetResultUrls("http://www.site.example/missing.htm"));
			Assert.Empty(new Yahoo().GetResultUrls("http://www.site.example/missing.htm"));
			Assert.Empty(new ZhongShou().GetResultUrls("http://www.site.example/missing.htm"));
			// A refused proxy connection is expected to give the dash string from CatchWebByProxy
			// and a single NoYahoo! entry from So3721.
			Assert.Equal("------------",WebCatcher.CatchWebByProxy("127.0.0.1",port,"http://www.site.example/utf8.htm"));
			Assert.Equal(new ArrayList{"NoYahoo!"},new So3721().GetResultUrls(new So3721().SearchUrl(keyword,"1"),"127.0.0.1",port));
			// A port that is not a number is expected to come back as the text of a format error.
			Assert.Contains("not in a correct format",Public.CheckProxy("127.0.0.1","80a","http",5000));
		}
	}
}
