/*
 * Checks which words WordGrabber pulls from a file under each combination of its pattern options,
 * and the three orders SaveListToFile writes. Each test writes its own temporary file, which
 * Dispose deletes.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace WordListMaker.Tests
{
	public class WordGrabberTests : IDisposable
	{
		private string file = Path.GetTempFileName();

		public void Dispose()
		{
			File.Delete(this.file);
		}

		private Form1.WordGrabber Grab(string text, bool allButWordBoundry, bool allowapostrophe, bool allowNumbers)
		{
			File.WriteAllText(this.file, text, Encoding.Default);
			Form1.WordGrabber wg = new Form1.WordGrabber();
			wg.AllButWordBoundry = allButWordBoundry;
			wg.AllowNumbers = allowNumbers;
			int count = wg.GrabUniqueWordsFromFile(allowapostrophe, this.file);
			// The count that is returned must equal the number of words collected in every case.
			Assert.Equal(wg.al.Count, count);
			return wg;
		}

		/// <summary>
		/// Without the all-but-boundary option, words are lowercased and each kept once, in
		/// first-seen order. Apostrophes off split don't into don and t, and numbers off drop both
		/// x2 and 42.
		/// </summary>
		[Theory]
		[InlineData(true, false, false, "café Привет don't x2 42", "café Привет don't x2 42")]
		[InlineData(false, true, false, "don't x2 42", "don't")]
		[InlineData(false, false, true, "don't x2 42", "don t x2 42")]
		[InlineData(false, true, true, "don't x2 42", "don't x2 42")]
		[InlineData(false, false, false, "The CAT the, don't 42", "the cat don t")]
		[InlineData(false, false, false, "", "")]
		public void EachPatternBranchFindsItsWords(bool allButWordBoundry, bool allowapostrophe, bool allowNumbers, string text, string words)
		{
			Form1.WordGrabber wg = this.Grab(text, allButWordBoundry, allowapostrophe, allowNumbers);
			Assert.Equal(words, string.Join(" ", (string[])wg.al.ToArray(typeof(string))));
		}

		/// <summary>
		/// Alphabetized gives a, b, c. Otherwise words go by count (b 3, a 2, c 1), and
		/// addFrequency adds a header line and each word's count.
		/// </summary>
		[Theory]
		[InlineData(true, false, "a\r\nb\r\nc\r\n")]
		[InlineData(false, false, "b\r\na\r\nc\r\n")]
		[InlineData(false, true, "Word : Frequency\r\n\r\nb : 3\r\na : 2\r\nc : 1\r\n")]
		public void SaveListToFileWritesEachOrder(bool alphabetized, bool addFrequency, string expected)
		{
			Form1.WordGrabber wg = this.Grab("b a b c b a", false, false, false);
			wg.SaveListToFile(new Label(), false, this.file, true, alphabetized, addFrequency);
			Assert.Equal(expected, File.ReadAllText(this.file).Replace(Environment.NewLine, "\r\n"));
		}
	}
}
