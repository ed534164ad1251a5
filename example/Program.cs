/*
 * Runs each of the six engine classes once for a keyword from the command line and prints the
 * result addresses each one finds. It then prints the outcome of checking the given proxy.
 */
using System;
using System.Collections;
using CompanySearcher;

namespace Example
{
	/// <summary>
	/// 示例：六个搜索引擎查找关键字的网站，再检查代理服务器
	/// dotnet run --project example -- 关键字 代理主机 代理端口
	/// </summary>
	class Program
	{
		/// <summary>
		/// Expects the keyword, the proxy host and the proxy port in that order; with fewer than
		/// three arguments the indexing throws. So3721 is the only engine whose fetch is given the
		/// proxy.
		/// </summary>
		static void Main(string[] args)
		{
			string keyword=Public.UrlEncoding(args[0]);
			string host=args[1];
			string port=args[2];
			Print("Google",new Google().GetResultUrls(new Google().SearchUrl(keyword,"0")));
			Print("Baidu",new Baidu().GetResultUrls(new Baidu().SearchUrl(keyword,"0")));
			Print("Sougou",new Sougou().GetResultUrls(new Sougou().SearchUrl(keyword,"1")));
			Print("Yahoo",new Yahoo().GetResultUrls(new Yahoo().SearchUrl(keyword,"1")));
			Print("So3721",new So3721().GetResultUrls(new So3721().SearchUrl(keyword,"1"),host,port));
			Print("ZhongShou",new ZhongShou().GetResultUrls(new ZhongShou().SearchUrl(keyword,"0")));
			Console.WriteLine("CheckProxy: "+Public.CheckProxy(host,port,"http",20000));
		}

		static void Print(string engine,ArrayList urls)
		{
			Console.WriteLine(engine+":");
			foreach(string url in urls)
				Console.WriteLine("  "+url);
		}
	}
}
