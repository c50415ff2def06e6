// Stand-in for the online dictionary site that DefinitionExtractor downloads from, which can't be
// reached from here. A small HTTP server, on 127.0.0.1 only, that callers reach as their HTTP proxy:
// it answers GET /cgi-bin/dictionary?...&va=WORD... with a page holding WORD's entry, looked up in a
// dictionary in Form1's Dictionary.xml format, in a table cell that begins with "Main Entry:" and
// ends with "</td>". A word the dictionary does not hold gets a page without that cell.
// Start: mono DictionarySite.exe DICTIONARY.xml PORT
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using WordListMaker;

namespace DictionarySite
{
	public class DictionarySite
	{
		private Form1.mDictionary dictionary = new Form1.mDictionary();
		private TcpListener listener;

		public DictionarySite(string DictionaryFile, int Port)
		{
			this.dictionary.FromXML(File.ReadAllText(DictionaryFile));
			this.listener = new TcpListener(IPAddress.Loopback, Port);
			this.listener.Start();
		}

		public int Port
		{
			get { return ((IPEndPoint)this.listener.LocalEndpoint).Port; }
		}

		public void Serve()
		{
			while (true)
			{
				using (TcpClient client = this.listener.AcceptTcpClient())
				{
					this.Answer(client.GetStream());
				}
			}
		}

		private void Answer(NetworkStream stream)
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			// A proxy's request line holds the whole address: GET http://host/path?query HTTP/1.1
			string target = reader.ReadLine().Split(' ')[1];
			string header = reader.ReadLine();
			while (!string.IsNullOrEmpty(header))
			{
				header = reader.ReadLine();
			}
			Uri address = new Uri(new Uri("http://127.0.0.1/"), target);
			Match word = Regex.Match(address.Query, "[?&]va=([^&]*)");
			string status = "404 Not Found";
			string page = "<html><body>Not found</body></html>";
			if (address.AbsolutePath == "/cgi-bin/dictionary")
			{
				status = "200 OK";
				page = "<html><body>" + this.Entry(Uri.UnescapeDataString(word.Groups[1].Value.Replace('+', ' '))) + "</body></html>";
			}
			byte[] body = Encoding.UTF8.GetBytes(page);
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 " + status + "\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(body, 0, body.Length);
		}

		private string Entry(string word)
		{
			Form1.mDictionaryEntry entry = this.dictionary.GetEntry(word);
			if (entry.Word.Length == 0)
			{
				return "<p>The word you've entered isn't in the dictionary.</p>";
			}
			StringBuilder cell = new StringBuilder("<table><tr><td><b>Main Entry:</b> " + WebUtility.HtmlEncode(entry.Word));
			for (int i = 0; i < entry.Definition.Length; i++)
			{
				cell.Append(" (<i>" + WebUtility.HtmlEncode(entry.Definition[i].WordPart) + "</i>) " + WebUtility.HtmlEncode(entry.Definition[i].Definition));
			}
			return cell.Append("</td></tr></table>").ToString();
		}

		public static void Main(string[] args)
		{
			DictionarySite site = new DictionarySite(args[0], Convert.ToInt32(args[1]));
			Console.WriteLine("Dictionary site stand-in on 127.0.0.1:" + site.Port);
			site.Serve();
		}
	}
}
