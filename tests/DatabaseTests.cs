/*
 * Exercises the program's Reference.mdb layer on a fresh copy of the database. It loads
 * Dictionary.xml into the database and looks words up, inserts, selects, updates and deletes one
 * record, and checks the SQL text built by select objects and single fields, plus the date checks
 * of Verify. The constructor and Dispose wrap every test with a copy and a delete of the database
 * in the startup folder, so each test begins from the copy beside the program and sees no rows
 * left by another.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace WordListMaker.Tests
{
	/// <summary>
	/// xUnit builds a new instance for each test and calls Dispose after it, so the copy and the
	/// delete run once per test.
	/// </summary>
	public class DatabaseTests : IDisposable
	{
		private string database = Path.Combine(Application.StartupPath, "Reference.mdb");

		public DatabaseTests()
		{
			// The program opens Reference.mdb in its startup folder, which under the test host is the host's
			// own: an empty copy of the one beside the program is put there for each test.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reference.mdb"), this.database, true);
		}

		/// <summary>
		/// The next constructor overwrites the file anyway, since File.Copy is called with
		/// overwrite true; deleting it here keeps the host's folder as it was once the tests end.
		/// </summary>
		public void Dispose()
		{
			File.Delete(this.database);
		}

		/// <summary>
		/// Builds an entry from alternating part-of-speech and definition strings. Entry("quince",
		/// "noun", "a hard fruit", "noun", "a tree") gives two definitions, both with WordPart
		/// noun. A trailing odd string is dropped, since Length / 2 rounds down.
		/// </summary>
		private static Form1.mDictionaryEntry Entry(string word, params string[] partsAndDefinitions)
		{
			Form1.mDictionaryEntry entry = new Form1.mDictionaryEntry();
			entry.Word = word;
			entry.Definition = new Form1.mDictionaryDefinition[partsAndDefinitions.Length / 2];
			for (int i = 0; i < entry.Definition.Length; i++)
			{
				entry.Definition[i] = new Form1.mDictionaryDefinition();
				entry.Definition[i].WordPart = partsAndDefinitions[2 * i];
				entry.Definition[i].Definition = partsAndDefinitions[2 * i + 1];
			}
			return entry;
		}

		[Fact]
		public void PopulatedDatabaseGivesAWordWithEachDefinitionOnce()
		{
			Form1.mDictionary dictionary = new Form1.mDictionary();
			dictionary.m_Entry = new Form1.mDictionaryEntry[] { Entry("quince", "noun", "a hard fruit", "noun", "a tree"), Entry("quill", "noun", "a pen") };
			// PopulateDataBase is expected to read Dictionary.xml beside the test assembly, so the
			// two-entry dictionary is written there first.
			File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "Dictionary.xml", dictionary.ToXML());
			Form1.DictionaryDataBase database = new Form1.DictionaryDataBase();
			database.PopulateDataBase();
			// Asking in capitals checks that the lookup ignores case: the word comes back as
			// stored, in lower case.
			Form1.mDictionaryEntry found = database.GetEntry("QUINCE");
			Assert.Equal("quince", found.Word);
			// The compare values are sorted before the assert, so the test does not depend on the
			// order in which rows come back. Each value is expected as part, space, definition.
			string[] definitions = Array.ConvertAll(found.Definition, delegate(Form1.mDictionaryDefinition d) { return d.GetCompareValue(); });
			Array.Sort(definitions);
			Assert.Equal(new string[] { "noun a hard fruit", "noun a tree" }, definitions);
			// A word the table lacks gives an entry whose Word is empty, not null.
			Assert.Equal("", database.GetEntry("quokka").Word);
		}

		/// <summary>
		/// Reads the whole Entries table and returns the record with exactly this word, or null
		/// when no record has it. The delete check relies on that null.
		/// </summary>
		private static Form1.EntriesRecord Find(string word)
		{
			Form1.EntriesTable all = new Form1.EntriesTable();
			all.SelectAll();
			return Array.Find(all.m_record, delegate(Form1.EntriesRecord r) { return r.m_entry == word; });
		}

		[Fact]
		public void RecordIsInsertedSelectedUpdatedAndDeleted()
		{
			// A word built from a new GUID matches no row already in the table, so Find returns
			// only the inserted record.
			string word = "w" + Guid.NewGuid().ToString("N");
			Form1.EntriesRecord record = new Form1.EntriesRecord();
			record.m_entry = word;
			record.m_partofspeech = "noun";
			record.m_definition = "it's new";
			record.Insert();
			// The record ID is set by the database on insert, so it is read back through Find
			// rather than from the record object.
			int rid = Find(word).m_rid;

			Form1.EntriesRecord selected = new Form1.EntriesRecord();
			selected.SelectByRecordID(rid);
			Assert.Equal(word, selected.m_entry);
			Assert.Equal("it's new", selected.m_definition);

			selected.m_definition = "changed";
			selected.Update();
			Form1.EntriesTable table = new Form1.EntriesTable();
			// Selecting by rid should give exactly one row holding the new definition. This shows
			// that Update changed the row in place rather than adding another.
			Form1.EntriesTable.EntriesSelectObjects byRid = new Form1.EntriesTable.EntriesSelectObjects();
			byRid.m_rid.Use = true;
			byRid.m_rid.m_DecimalValue = rid;
			table.Select(byRid);
			Assert.Single(table.m_record);
			Assert.Equal("changed", table.m_record[0].m_definition);

			selected.Delete();
			// After Delete, a search of the whole table finds nothing.
			Assert.Null(Find(word));
		}

		[Fact]
		public void SelectStringJoinsUsedFieldsWithAnd()
		{
			Form1.EntriesTable.EntriesSelectObjects so = new Form1.EntriesTable.EntriesSelectObjects();
			// With no field in use, nothing is built at all, not even the select prefix.
			Assert.Equal("", so.BuildSQLSelectString());
			so.m_rid.Use = true;
			so.m_rid.m_DecimalValue = 5;
			so.m_entry.Use = true;
			so.m_entry.m_StringValue = "o'k";
			// Each used field is wrapped in parentheses and joined with "and". The decimal goes in
			// bare, and the string is quoted with its apostrophe doubled, so o'k becomes 'o''k'.
			Assert.Equal("select * from Entries where ([rid] = 5) and ([entry] = 'o''k')", so.BuildSQLSelectString());
		}

		/// <summary>
		/// Starts-with, ends-with and contains put the percent wildcard after, before or around the
		/// value. An operator that does not suit the field's type, such as contains on a decimal or
		/// greater-than on a string, gives an empty unit.
		/// </summary>
		[Theory]
		[InlineData(Form1.SQLConstants.TypeString, Form1.SQLConstants.OperatorStartsWith, "([entry] like 'ab%')")]
		[InlineData(Form1.SQLConstants.TypeString, Form1.SQLConstants.OperatorEndsWith, "([entry] like '%ab')")]
		[InlineData(Form1.SQLConstants.TypeString, Form1.SQLConstants.OperatorContains, "([entry] like '%ab%')")]
		[InlineData(Form1.SQLConstants.TypeDecimal, Form1.SQLConstants.OperatorContains, "")]
		[InlineData(Form1.SQLConstants.TypeString, Form1.SQLConstants.OperatorGreaterThan, "")]
		public void SqlUnitFollowsOperatorAndType(int type, int operatorType, string expected)
		{
			Form1.SelectFieldObject field = new Form1.SelectFieldObject();
			field.ColumnName = "entry";
			field.Use = true;
			field.Type = type;
			field.OperatorType = operatorType;
			field.m_StringValue = "ab";
			Assert.Equal(expected, field.BuildSQLUnit());
		}

		/// <summary>
		/// When the start is not before the stop, the expected message names the first part that
		/// differs: year, day or second. Equal times give the time message, and a start before the
		/// stop passes with an empty message.
		/// </summary>
		[Theory]
		[InlineData("2020-01-01", "2019-12-31", "Beginning year must be before ending year.")]
		[InlineData("2020-05-02 10:00:00", "2020-05-01 11:00:00", "Beginning day must be before ending day.")]
		[InlineData("2020-05-01 10:30:05", "2020-05-01 10:30:01", "Beginning second must be before ending second.")]
		[InlineData("2020-05-01 10:30:05", "2020-05-01 10:30:05", "Beginning time must be before ending time.")]
		[InlineData("2019-12-31", "2020-01-01", "")]
		public void VerifyWantsStartBeforeStop(string start, string stop, string message)
		{
			Form1.SelectFieldObject field = new Form1.SelectFieldObject();
			field.Type = Form1.SQLConstants.TypeDateTime;
			field.StartDate = DateTime.Parse(start);
			field.StopDate = DateTime.Parse(stop);
			// Verify must return true exactly when ErrorMessage is left empty.
			Assert.Equal(message.Length == 0, field.Verify(""));
			Assert.Equal(message, field.ErrorMessage);
		}
	}
}
