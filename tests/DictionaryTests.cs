/*
 * Imports a small HTML-formatted dictionary, then checks how the import is cleaned up, the round
 * trip through Dictionary.xml, and lookups by word.
 */
using System;
using System.IO;
using Xunit;

namespace WordListMaker.Tests
{
	public class DictionaryTests
	{
		private Form1.mDictionary Import()
		{
			string file = Path.GetTempFileName();
			// Run and run with the same definition are expected to merge into one. Broken, which
			// has no italic part of speech, is expected to be dropped.
			File.WriteAllText(file, "Dictionary<P><B>Run</B> (<I>verb</I>) to move fast</P>\r\n<P><B>run</B> (<I>verb</I>) to move fast</P>\r\n"
				+ "<P><B>run</B> (<I>noun</I>) a spell of running</P>\r\n<P><B>broken</B> no part</P>\r\n<P><B>cat</B> (<I>noun</I>) a small animal</P>");
			Form1.mDictionary dictionary = new Form1.mDictionary();
			dictionary.ImportFromFile(file);
			File.Delete(file);
			dictionary.SortAndCleanUp();
			return dictionary;
		}

		[Fact]
		public void ImportedDictionaryIsSavedLoadedAndLookedUp()
		{
			// LoadDictionary is expected to read Dictionary.xml beside the test assembly.
			File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "Dictionary.xml", this.Import().ToXML());
			Form1.WordGrabber wg = new Form1.WordGrabber();
			wg.LoadDictionary();
			// Surrounding spaces and capitals in the query are expected to be ignored.
			Form1.mDictionaryEntry entry = wg.m_mDictionary.GetEntry("  RUN ");
			Assert.Equal("run", entry.Word);
			string[] definitions = Array.ConvertAll(entry.Definition, delegate(Form1.mDictionaryDefinition d) { return d.GetCompareValue(); });
			Array.Sort(definitions);
			Assert.Equal(new string[] { "noun a spell of running", "verb to move fast" }, definitions);
		}

		[Fact]
		public void BrokenPiecesAreDroppedAndMissingWordsGiveAnEmptyWord()
		{
			Form1.mDictionary dictionary = this.Import();
			// Only cat and run remain, sorted by word.
			Assert.Equal(new string[] { "cat", "run" }, Array.ConvertAll(dictionary.m_Entry, delegate(Form1.mDictionaryEntry e) { return e.Word; }));
			Assert.Equal("", dictionary.GetEntry("dog").Word);
		}
	}
}
