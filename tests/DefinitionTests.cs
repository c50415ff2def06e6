/*
 * Checks that a saved word list carries each word's definition from the dictionary site, and that
 * CutOutHTML strips tags. The test runs the DictionarySite server on a free local port on a
 * background thread and routes web requests through it as proxy. The site's dictionary is imported
 * from a small HTML file, so apple has two definitions, pear one and kiwi none.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WordListMaker.Tests
{
	public class DefinitionTests
	{
		/// <summary>
		/// The text holds apple 3 times, pear 2 and kiwi once, so unalphabetized output follows
		/// that count order. Kiwi, which the site lacks, gets only blank lines. The label ends on
		/// the third of three words and shows that word's definition.
		/// </summary>
		[Theory]
		[InlineData(true, "apple\r\nMain Entry: apple (noun) a red fruit (verb) to pick apples\r\n\r\n\r\nkiwi\r\n\r\n\r\n\r\npear\r\nMain Entry: pear (noun) a green fruit\r\n\r\n\r\n", "3/3 pear : Main Entry: pear (noun) a green fruit")]
		[InlineData(false, "apple\r\nMain Entry: apple (noun) a red fruit (verb) to pick apples\r\n\r\n\r\npear\r\nMain Entry: pear (noun) a green fruit\r\n\r\n\r\nkiwi\r\n\r\n\r\n\r\n", "3/3 kiwi : ")]
		public void SavedListCarriesEachWordsDefinitionFromTheSite(bool alphabetized, string expected, string lastLabel)
		{
			Form1.mDictionary dictionary = new Form1.mDictionary();
			dictionary.ImportFromFile(this.Write("<P><B>apple</B> (<I>noun</I>) a red fruit</P><P><B>apple</B> (<I>verb</I>) to pick apples</P><P><B>pear</B> (<I>noun</I>) a green fruit</P>"));
			dictionary.SortAndCleanUp();
			// Port 0 lets the system pick a free port, which site.Port then reports for the proxy.
			DictionarySite.DictionarySite site = new DictionarySite.DictionarySite(this.Write(dictionary.ToXML()), 0);
			Thread server = new Thread(site.Serve);
			server.IsBackground = true;
			server.Start();
			// The default proxy applies to the whole process, so it is restored in finally.
			IWebProxy before = WebRequest.DefaultWebProxy;
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", site.Port);
			try
			{
				Form1.WordGrabber wg = new Form1.WordGrabber();
				wg.GrabUniqueWordsFromFile(false, this.Write("pear apple kiwi apple pear apple"));
				Label label = new Label();
				string list = Path.GetTempFileName();
				wg.SaveListToFile(label, true, list, true, alphabetized, false);
				Assert.Equal(expected, File.ReadAllText(list).Replace(Environment.NewLine, "\r\n"));
				Assert.Equal(lastLabel, label.Text);
			}
			finally
			{
				WebRequest.DefaultWebProxy = before;
			}
		}

		private string Write(string text)
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, text);
			return file;
		}

		[Fact]
		public void CutOutHtmlRemovesEveryTag()
		{
			Assert.Equal("a b c", new Form1.DefinitionExtractor().CutOutHTML("<td><b>a</b> <i class=\"x\">b</i> <b>c</b></td>"));
		}
	}
}
