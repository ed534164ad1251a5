// Stand-in, not part of the library: it stands in for the remote web sites that the library fetches
// (the search engines, the proxy check page) and for an HTTP proxy at once. It listens on 127.0.0.1 and
// answers each GET, in proxy form or plain, with the bytes of the file FOLDER/<host><path>, 404 when
// there is no such file.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandInWeb
{
	/// <summary>
	/// 本机的网站和代理服务器替身
	/// </summary>
	public class StandInServer
	{
		private TcpListener listener;
		private string folder="";

		public StandInServer(int port,string folder)
		{
			this.folder=folder;
			listener=new TcpListener(IPAddress.Loopback,port);
			listener.Start();
			new Thread(Serve){IsBackground=true}.Start();
		}

		/// <summary>
		/// 监听的端口
		/// </summary>
		public int Port
		{
			get{return ((IPEndPoint)listener.LocalEndpoint).Port;}
		}

		private void Serve()
		{
			while(true)
			{
				TcpClient client=listener.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(_=>Answer(client));
			}
		}

		//GET http://host/path HTTP/1.1（代理）或 GET /path HTTP/1.1 加 Host 头
		private void Answer(TcpClient client)
		{
			using(client)
			{
				try
				{
					NetworkStream stream=client.GetStream();
					StreamReader reader=new StreamReader(stream,Encoding.ASCII);
					string target=reader.ReadLine().Split(' ')[1];
					string host="";
					string line=reader.ReadLine();
					while(!string.IsNullOrEmpty(line))
					{
						if(line.StartsWith("Host:",StringComparison.OrdinalIgnoreCase))
							host=line.Substring(5).Trim();
						line=reader.ReadLine();
					}
					Uri uri=new Uri(new Uri("http://"+host+"/"),target);
					string file=Path.Combine(folder,uri.Host+uri.AbsolutePath);
					bool found=File.Exists(file);
					byte[] body=found?File.ReadAllBytes(file):Encoding.ASCII.GetBytes("Not Found");
					stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 "+(found?"200 OK":"404 Not Found")+"\r\nContent-Length: "+body.Length+"\r\nConnection: close\r\n\r\n"));
					stream.Write(body);
				}
				catch(IOException)
				{
				}
			}
		}
	}
}
