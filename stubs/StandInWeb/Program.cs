// Stand-in, not part of the library: dotnet run --project stubs/StandInWeb -- PORT FOLDER
using System;
using System.Threading;

namespace StandInWeb
{
	class Program
	{
		static void Main(string[] args)
		{
			StandInServer server=new StandInServer(int.Parse(args[0]),args[1]);
			Console.WriteLine("StandInWeb on 127.0.0.1:"+server.Port+", serving "+args[1]);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
