/*
 * Turns the visible text of each page loaded in the embedded browser into a word list. When a page
 * finishes loading, its body text is written to FileToOpen. WordGrabber then counts the distinct
 * words in it, writes them to FileToSaveTo either alphabetized or most-frequent-first, and the
 * result is echoed into textBox2. Nested types also model a dictionary that round-trips through
 * XML, and a small OleDb layer copies that dictionary into and queries it from an Entries table in
 * a Jet .mdb file using hand-built SQL. A helper downloads a definition page over HTTP and strips
 * its tags. WordGrabber keeps its lists from a grab until the next save, so
 * GrabUniqueWordsFromFile must run before SaveListToFile, which empties them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;
using mshtml;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Net;
using System.Data;
using System.Data.OleDb;
namespace WordListMaker
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.TextBox textBox2;
		private AxSHDocVw.AxWebBrowser axWebBrowser1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Form1_Load sets these to Open.txt and SaveTo.txt in the application's base directory.
		/// The page text is written to FileToOpen and the finished list to FileToSaveTo.
		/// </summary>
		public string FileToOpen;
		public string FileToSaveTo;
		private SiteLink.UserControl1 userControl11;
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;
		/// <summary>
		/// Counts the new-window requests cancelled by axWebBrowser1_NewWindow2; the running total
		/// is shown in label3.
		/// </summary>
		private long popupskilled =0;

		#region WordGrabber

		/// <summary>
		/// Extracts and counts words from a text file, then writes them out. Its flags must be set
		/// before GrabUniqueWordsFromFile, which fills al and fal. SaveListToFile then reads and
		/// resets those same lists.
		/// </summary>
		public class WordGrabber
		{
			/// <summary>
			/// When true, the file is read and the list is written with Encoding.Default. Words may
			/// then contain any Unicode letter, mark, digit or apostrophe, and their case is kept
			/// as found. SaveFile always sets this flag.
			/// </summary>
			public bool AllButWordBoundry;
			public DefinitionExtractor m_DefinitionExtractor;
			public DictionaryDataBase m_DictionaryDataBase;
			public bool PreserveCase;
			public bool AllowNumbers;
			public bool DictionaryIsLoaded;
			/// <summary>
			/// al holds each distinct word once, in first-seen order until sorted. fal holds one
			/// WordFrequency per word of al, in the same order, and is built only after counting
			/// finishes.
			/// </summary>
			public ArrayList al;
			/// <summary>
			/// The constructor creates its own bar; progress goes to whichever bar this field holds
			/// when a grab or save runs.
			/// </summary>
			public System.Windows.Forms.ProgressBar progressBar1;
			public mDictionary m_mDictionary;
			public ArrayList fal;

			public WordGrabber()
			{
				AllButWordBoundry = false;
				this.m_DefinitionExtractor = new DefinitionExtractor();
				this.m_DictionaryDataBase = new DictionaryDataBase();
				PreserveCase = false;
				AllowNumbers = false;
				this.DictionaryIsLoaded = false;
				this.m_mDictionary = new mDictionary();
				this.al = new ArrayList();
				this.fal = new ArrayList();
				progressBar1 = new System.Windows.Forms.ProgressBar();

			}

			/// <summary>
			/// Reads the whole file and matches words with a pattern chosen from the flags. Each
			/// distinct word is counted, and the method returns how many distinct words were found.
			/// al and fal are replaced on every call, not appended to, and an empty file returns 0.
			/// </summary>
			public int GrabUniqueWordsFromFile(bool Allowapostrophe, string FileName)
			{
				StreamReader sr;

				if (AllButWordBoundry)
				{
					sr = new System.IO.StreamReader(FileName, System.Text.Encoding.Default);
				}
				else
				{
					sr = new StreamReader(FileName);
				}
				progressBar1.Value = 0;

				string text = sr.ReadToEnd();
				progressBar1.Value = 5;

				// AllButWordBoundry takes precedence over every other flag. Otherwise apostrophes
				// and digits are admitted per flag. For "it's 42 cats", the plain pattern yields
				// it, s and cats; allowing apostrophes yields it's and cats; allowing numbers as
				// well adds 42.
				string RegexPattern = @"\b[A-Za-z']+\b";

				if (AllButWordBoundry)
				{
					RegexPattern = @"\b[\p{L}\p{M}A-Za-z'0-9]+\b";
				}
				else if (Allowapostrophe && AllowNumbers)
				{
					RegexPattern = @"\b[A-Za-z'0-9]+\b";
				}
				else if (Allowapostrophe)
				{
					RegexPattern = @"\b[A-Za-z']+\b";
				}
				else if (AllowNumbers)
				{
					RegexPattern = @"\b[A-Za-z0-9]+\b";
				}
				else
				{
					RegexPattern = @"\b[A-Za-z]+\b";
				}

				MatchCollection matches;

				if (AllButWordBoundry)
				{
					matches = Regex.Matches(text, RegexPattern);
				}
				else
				{
					matches = Regex.Matches(text, RegexPattern);
				}

				// sd maps each word to its count, stored as a string. StringDictionary compares
				// keys without regard to case. So in the case-keeping modes, "The" followed by
				// "the" counts as one word, listed under the spelling seen first.
				System.Collections.Specialized.StringDictionary sd = new System.Collections.Specialized.StringDictionary();
				this.fal = new ArrayList();
				this.al = new ArrayList();
				// Matching moves the bar from 5 to about 85 in steps of 80/count, and the bar is
				// set to 100 at the end. With 200 matches each step is 0.4, so match 100 shows 45.
				// The count > 0 test keeps an empty file from dividing by zero.
				decimal pbcount = System.Convert.ToDecimal(matches.Count);
				decimal ptone = 1;
				if (pbcount > 0)
				{
					ptone = System.Convert.ToDecimal(80) / pbcount;
				}
				for (int i = 0; i < matches.Count; i++)
				{
					string value = matches[i].Value;
					string dictionaryword = "";
					// Only the plain ASCII mode folds case, and only when PreserveCase is false.
					// For example, "Cat" and "cat" both become "cat" with a count of 2.
					if (AllButWordBoundry)
					{
						dictionaryword = value;
					}
					else if (PreserveCase)
					{
						dictionaryword = value;
					}
					else
					{
						dictionaryword = value.ToLower();
					}
					if (!sd.ContainsKey(dictionaryword))
					{
						sd.Add(dictionaryword, "1");
						this.al.Add(dictionaryword);
					}
					else
					{
						long count = System.Convert.ToInt32(sd[dictionaryword]);
						count++;
						sd[dictionaryword] = count.ToString();
					}
					int progressbarcurrentvalue = System.Convert.ToInt16(System.Convert.ToDecimal(i) * ptone);
					progressBar1.Value = progressbarcurrentvalue + 5;
				}
				sr.Close();
				// fal is built after all counting so that each WordFrequency gets the word's final
				// count rather than a partial one.
				for(int i=0;i<al.Count;i++)
				{
					WordFrequency wf = new WordFrequency();
					wf.word = (string)al[i];				
					wf.frequency = System.Convert.ToInt32(sd[wf.word],10);
					this.fal.Add(wf);
				}
				progressBar1.Value = 100;


				return this.al.Count;
			}

			/// <summary>
			/// Loads Dictionary.xml from the application's base directory into m_mDictionary.
			/// FromXML deep-copies the entries and sorts the lookup list used by
			/// mDictionary.GetEntry.
			/// </summary>
			public void LoadDictionary()
			{
				string pathname = System.AppDomain.CurrentDomain.BaseDirectory;
				string FileName = pathname + "Dictionary.xml";
				StreamReader sr = new StreamReader(FileName);
				this.m_mDictionary.FromXML(sr.ReadToEnd());
				sr.Close();
			}

			/// <summary>
			/// Writes the lists from the last grab to FileName. When Alphabetized is true it writes
			/// al, one word per line. Otherwise it writes fal from most to least frequent,
			/// optionally with a header and counts. IncludeDefinitions fetches a web definition for
			/// each word, writes it under the word, and shows progress in currentLabel.
			/// </summary>
			public void SaveListToFile(System.Windows.Forms.Label currentLabel, bool IncludeDefinitions, string FileName, bool sort, bool Alphabetized, bool AddFrequency)
			{
				if (IncludeDefinitions && !DictionaryIsLoaded)
				{
					try
					{
						DictionaryIsLoaded = true;
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.ToString());
						DictionaryIsLoaded = false;
					}
				}
				progressBar1.Value = 0;

				StreamWriter sw;

				// Matches the encoding used for reading. In the other mode StreamWriter uses its
				// own default encoding.
				if (AllButWordBoundry)
				{
					sw = new StreamWriter(FileName, false, System.Text.Encoding.Default);
				}
				else
				{
					sw = new StreamWriter(FileName, false);
				}
				sw.AutoFlush = true;
				// Alphabetized sorts al by culture-aware string order. Otherwise fal is sorted
				// ascending by frequency, and the loop below reads it backward. When sort is
				// false, words keep their first-seen order.
				if (sort)
				{
					progressBar1.Value = 5;
					if (Alphabetized)
					{
						al.Sort();
					}
					else
					{
						fal.Sort();
					}
					progressBar1.Value = 60;
				}
				if (Alphabetized)
				{
					int arrayTotal = al.Count;

					for (int i = 0; i < al.Count; i++)
					{
						string listword = (string)al[i];						
						sw.WriteLine(listword);


						if (IncludeDefinitions)
						{
							// Shows "position/total word : definition", for example "3/120 cat :
							// ...", while each word is being looked up.
							string progressText = ((i + 1)).ToString() + "/" + arrayTotal.ToString();
							string definitionText = this.m_DefinitionExtractor.ExtractDefinition(listword);
							currentLabel.Text = progressText + " " + listword + " : " + definitionText;
							sw.WriteLine(definitionText);
							sw.WriteLine("");
							sw.WriteLine("");

							this.DictionaryIsLoaded = false;
							if (DictionaryIsLoaded)
							{
								mDictionaryEntry me = new mDictionaryEntry(this.m_DictionaryDataBase.GetEntry(listword));
								if (me.Word.Length > 0)
								{
									for (int j = 0; j < me.Definition.Length; j++)
									{
										sw.Write("Definition " + ((j + 1)).ToString() + " ");
										sw.WriteLine(" (" + me.Definition[j].WordPart + ")");
										sw.WriteLine(me.Definition[j].Definition);
									}
								}
							}
						}
					}
				}
				else
				{
					int fArrayTotal = fal.Count;
					if (AddFrequency)
					{
						sw.WriteLine("Word : Frequency");
						sw.WriteLine("");
					}

					// Walks the ascending list backward so the most frequent word comes first. For
					// example, sat:1, cat:2, the:5 are written as "the : 5", "cat : 2", "sat : 1".
					for (int i = fal.Count - 1; i > -1; i--)
					{
						Form1.WordFrequency wf = (Form1.WordFrequency)fal[i];
						if (AddFrequency == true)
						{
							sw.WriteLine(wf.word + " : " + wf.frequency);
						}
						else
						{
							sw.WriteLine(wf.word);
						}

						string listword = wf.word;
						if (IncludeDefinitions)
						{
							// Because i counts down from fArrayTotal - 1, fArrayTotal - i runs
							// from 1 up to the total, which keeps the shown position ascending.
							string progressText = (fArrayTotal - i).ToString() + "/" + fArrayTotal.ToString();
							string definitionText = this.m_DefinitionExtractor.ExtractDefinition(listword);
							currentLabel.Text = progressText + " " + listword + " : " + definitionText;
							sw.WriteLine(definitionText);
							sw.WriteLine("");
							sw.WriteLine("");

							this.DictionaryIsLoaded = false;
							if (DictionaryIsLoaded)
							{
								mDictionaryEntry me = new mDictionaryEntry(this.m_DictionaryDataBase.GetEntry(listword));
								if (me.Word.Length > 0)
								{
									for (int j = 0; j < me.Definition.Length; j++)
									{
										sw.Write("Definition " + ((j + 1)).ToString() + " ");
										sw.WriteLine(" (" + me.Definition[j].WordPart + ")");
										sw.WriteLine(me.Definition[j].Definition);
									}
								}
								sw.WriteLine("******************************");
							}

						}
					}

				}
				sw.Close();
				progressBar1.Value = 0;
				// Both lists are discarded after writing. A second save without a new grab
				// therefore writes nothing but the optional frequency header.
				al = new ArrayList();
				fal = new ArrayList();
			}
		}

		#endregion

		#region WordFrequency
		/// <summary>
		/// Pairs a word with its occurrence count so that ArrayList.Sort can order words by how
		/// often they appear.
		/// </summary>
		public class WordFrequency : IComparable
		{
			public long frequency;
			public string word;

			public WordFrequency() 
			{
				word = "";
				frequency = 0;
			}

			public WordFrequency(long f, string w)
			{
				word = w;
				frequency = f;
			}

			/// <summary>
			/// Orders by frequency ascending, using the difference cast to int. The word plays no
			/// part, so words with equal counts may end up in any relative order.
			/// </summary>
			public int CompareTo(object o) 
			{
				WordFrequency compareWordFrequency = (WordFrequency) o;
				return (int) (frequency  - compareWordFrequency.frequency);
			}
		}
		#endregion

		#region mDictionary
		/// <summary>
		/// XmlSerializer writes only the public m_Entry array. The private al is a copy of the
		/// entries sorted by word, and GetEntry binary-searches it. DeepCopy rebuilds al on every
		/// load.
		/// </summary>
		[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = true)]
		public class mDictionary
		{
			public mDictionaryEntry[] m_Entry;
			private ArrayList al;


			public mDictionary()
			{
				m_Entry = new mDictionaryEntry[0];
				this.al = new ArrayList();
			}

			public mDictionary(mDictionary m_Object)
			{
				this.al = new ArrayList();
				this.DeepCopy(m_Object);
			}

			/// <summary>
			/// Copies each entry twice: once into m_Entry in file order, and once into al, which is
			/// then sorted by word for lookups.
			/// </summary>
			public void DeepCopy(mDictionary m_Object)
			{
				this.m_Entry = new mDictionaryEntry[m_Object.m_Entry.Length];
						
				for (int i = 0; i < m_Object.m_Entry.Length; i++)
				{
					this.m_Entry[i] = new mDictionaryEntry(m_Object.m_Entry[i]);
					this.al.Add(new mDictionaryEntry(m_Object.m_Entry[i]));
				}
				this.al.Sort();
			}

			public string ToXML()
			{
				XmlSerializer XS = new XmlSerializer(typeof(mDictionary));

				StringWriter SW = new StringWriter();

				XS.Serialize(SW, this);

				string my_Xml = SW.ToString();
				SW.Close();
				return my_Xml;
			}

			/// <summary>
			/// Deserializes into a temporary mDictionary, then deep-copies it so that al is rebuilt
			/// and sorted. Malformed XML throws from Deserialize.
			/// </summary>
			public void FromXML(string xmlObject)
			{
				XmlSerializer XS = new XmlSerializer(typeof(mDictionary));

				StringReader SR = new StringReader(xmlObject);

				this.DeepCopy((mDictionary) XS.Deserialize(SR));

				SR.Close();
			}

			/// <summary>
			/// Sorts al by word and folds entries that share a word into one. It then rebuilds both
			/// m_Entry and al from the result. After it runs, m_Entry is sorted too.
			/// </summary>
			public void SortAndCleanUp()
			{
				this.al.Sort();
				ArrayList temp = new ArrayList();
				for (int i = 0; i < this.al.Count; i++)
				{
					mDictionaryEntry mde = new mDictionaryEntry((mDictionaryEntry) this.al[i]);
					// temp stays sorted because al is sorted and items are appended in that order,
					// which is what BinarySearch on temp requires.
					int found = temp.BinarySearch(mde);
					if (found < 0)
					{
						temp.Add(mde);
					}
					else
					{
						mDictionaryEntry current = new mDictionaryEntry((mDictionaryEntry) temp[found]);
						// Merge adds only the duplicate's first definition, and only if an
						// identical definition is not already present. The entry in temp is
						// replaced only when something was added.
						if (current.Merge(mde))
						{
							temp[found] = new mDictionaryEntry(current);
						}

					}
				}
				this.al = new ArrayList(temp.Count);
				this.m_Entry = new mDictionaryEntry[temp.Count];
				for (int i = 0; i < temp.Count; i++)
				{
					m_Entry[i] = new mDictionaryEntry((mDictionaryEntry) temp[i]);
					this.al.Add(new mDictionaryEntry((mDictionaryEntry) temp[i]));
				}

			}

			/// <summary>
			/// Splits raw HTML on "&lt;P&gt;&lt;B&gt;" (turned into tabs) so that each piece is one
			/// record. For example, "&lt;P&gt;&lt;B&gt;cat&lt;/B&gt; (&lt;I&gt;n.&lt;/I&gt;) A
			/// pet&lt;/P&gt;" becomes the line cat, n., A pet, separated by tabs.
			/// </summary>
			public void ImportFromFile(string filename)
			{
				StreamReader sr = new StreamReader(filename);
				string l = sr.ReadToEnd();
				sr.Close();
				string replaceThis = "\t";
				string findThis = "<P><B>";
				l = l.Replace(findThis, replaceThis);
				string[] TotalLines = l.Split(replaceThis.ToCharArray());



				// Pieces with fewer than three sections, such as the text before the first record,
				// are dropped. Records go only into al, so SortAndCleanUp must run before GetEntry
				// or ToXML sees them.
				for (int i = 0; i < TotalLines.Length; i++)
				{
					mDictionaryEntry mde = new mDictionaryEntry();
					string tabline = mde.ConvertToTabDelimLineA(TotalLines[i].Trim());
					if (mde.ImportFromTabDelimLine(tabline))
					{
						this.al.Add(mde);
					}
				}
			}

			/// <summary>
			/// Looks up a word after lowercasing and trimming it. al must be sorted, which DeepCopy
			/// and SortAndCleanUp ensure. The method returns a copy of the match, or an entry whose
			/// Word is empty when nothing matches.
			/// </summary>
			public mDictionaryEntry GetEntry(string Word)
			{
				string CurrentWord = Word.ToLower();
				CurrentWord = CurrentWord.Trim();

				mDictionaryEntry me = new mDictionaryEntry();
				me.Word = CurrentWord;


				int Found = this.al.BinarySearch(me);
				if (Found > -1)
				{
					me = new mDictionaryEntry((mDictionaryEntry)this.al[Found]);
				}
				else
				{
					me.Word = "";
				}

				return me;
			}	
	
		}
		/// <summary>
		/// One dictionary word with its definitions. Entries order by Word, which is what the
		/// binary searches in mDictionary rely on.
		/// </summary>
		[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
			public class mDictionaryEntry : IComparable
		{
			public string Word;
			public mDictionaryDefinition[] Definition;

			public mDictionaryEntry() 
			{
				this.Word = "";
				this.Definition = new mDictionaryDefinition[0];
			}

			public mDictionaryEntry(mDictionaryEntry m_Object) 
			{
				this.DeepCopy(m_Object);
			}

			public void DeepCopy(mDictionaryEntry m_Object) 
			{
				this.Word = m_Object.Word;
				this.Definition = new mDictionaryDefinition[m_Object.Definition.Length];
				for (int i = 0; i < m_Object.Definition.Length; i++) 
				{
					this.Definition[i] = new mDictionaryDefinition(m_Object.Definition[i]);
				}
			}

			public string ToXML() 
			{
				XmlSerializer XS = new XmlSerializer(typeof(mDictionaryEntry));

				StringWriter SW = new StringWriter();

				XS.Serialize(SW, this);

				string my_Xml = SW.ToString();
				SW.Close();
				return my_Xml;
			}

			public void FromXML(string xmlObject) 
			{
				XmlSerializer XS = new XmlSerializer(typeof(mDictionaryEntry));

				StringReader SR = new StringReader(xmlObject);

				this.DeepCopy((mDictionaryEntry) XS.Deserialize(SR));

				SR.Close();
			}

			/// <summary>
			/// Compares Word with culture-sensitive string ordering. Any object that is not an
			/// mDictionaryEntry throws ArgumentException.
			/// </summary>
			public int CompareTo (object obj) 
			{
				if (obj is mDictionaryEntry) 
				{ 
					mDictionaryEntry temp = (mDictionaryEntry) obj;
					return this.Word.CompareTo(temp.Word);
				}
				else
				{
					throw new ArgumentException("object is not a mDictionaryEntry");
				}
			}

			/// <summary>
			/// Turns one record into tab-separated fields. "&lt;/B&gt;" and "&lt;/I&gt;)" become
			/// tabs, while "(&lt;I&gt;" and "&lt;/P&gt;" are removed.
			/// </summary>
			public string ConvertToTabDelimLineA(string line) 
			{
				line = line.Replace("</B>", "\t");
				line = line.Replace("(<I>", "");
				line = line.Replace("</I>)", "\t");
				line = line.Replace("</P>","");
				return line;
			}

			/// <summary>
			/// Splits on tabs into word, part of speech and definition. It sets Word (lowercased)
			/// and appends the definition unless an identical one already exists. It returns true
			/// only when a definition was added. With fewer than three sections the exception is
			/// caught and false is returned, but Word has already been set to the trimmed first
			/// section.
			/// </summary>
			public bool ImportFromTabDelimLine(string line) 
			{
				try 
				{
					string[] sections = line.Split("\t".ToCharArray());
					this.Word = (sections[0]).Trim();
					string tempword = (sections[1]).Trim();
					string tempdef = (sections[2]).Trim();
					Word = Word.ToLower();
					ArrayList al = new ArrayList();
					for (int i = 0; i < this.Definition.Length; i++)
					{
						al.Add(new mDictionaryDefinition(this.Definition[i]));
					}
					mDictionaryDefinition d = new mDictionaryDefinition();
					d.Definition = tempdef;
					d.WordPart = tempword;
					// The existing definitions are sorted for BinarySearch. The new one is
					// appended after them, so Definition stays sorted except possibly its last
					// item.
					al.Sort();
					if (al.BinarySearch(d) < 0)
					{
						al.Add(new mDictionaryDefinition(d));
						this.Definition = new mDictionaryDefinition[al.Count];
						for (int i = 0; i < al.Count; i++)
						{
							Definition[i] = new mDictionaryDefinition((mDictionaryDefinition)al[i]);
						}
						return true;
					}
					else
					{
						return false;
					}
				}
				catch(Exception)
				{
				}
				return false;
			}

			/// <summary>
			/// Feeds the other entry's word and first definition through ImportFromTabDelimLine.
			/// This also sets this entry's Word to the other entry's word.
			/// </summary>
			public bool Merge(mDictionaryEntry m_Object)
			{
				string tabdelimline = m_Object.GetSimpleTabDelimLine();
				return this.ImportFromTabDelimLine(tabdelimline);

			}

			/// <summary>
			/// Returns the word, the first definition's part and that definition's text, separated
			/// by tabs. When there is no definition, it returns three tabs, which import as an
			/// empty word and an empty definition.
			/// </summary>
			public string GetSimpleTabDelimLine()
			{
				string tab = "\t";
				try
				{
					string tdLine = this.Word + tab + this.Definition[0].WordPart + tab + this.Definition[0].Definition;
					return tdLine;
				}
				catch(Exception)
				{
					return tab + tab + tab;
				}
			}
		}
		/// <summary>
		/// One part of speech and its text. Definitions are ordered and matched by the combined
		/// string from GetCompareValue.
		/// </summary>
		[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
		public class mDictionaryDefinition : IComparable
		{
			public string WordPart;
			public string Definition;

			public mDictionaryDefinition() 
			{
				Definition = "";
				WordPart = "";
			}

			public mDictionaryDefinition(mDictionaryDefinition m_Object) 
			{
				this.DeepCopy(m_Object);
			}

			public void DeepCopy(mDictionaryDefinition m_Object) 
			{
				WordPart = m_Object.WordPart;
				Definition = m_Object.Definition;
			}

			public string ToXML() 
			{
				XmlSerializer XS = new XmlSerializer(typeof(mDictionaryDefinition));

				StringWriter SW = new StringWriter();

				XS.Serialize(SW, this);

				string my_Xml = SW.ToString();
				SW.Close();
				return my_Xml;
			}

			public void FromXML(string xmlObject) 
			{
				XmlSerializer XS = new XmlSerializer(typeof(mDictionaryDefinition));

				StringReader SR = new StringReader(xmlObject);

				this.DeepCopy((mDictionaryDefinition) XS.Deserialize(SR));

				SR.Close();
			}

			/// <summary>
			/// The sort key is the part of speech, a space, then the text. For example, "n. A pet"
			/// sorts before "v. To pet".
			/// </summary>
			public string GetCompareValue() 
			{
				string CompareValue = "";
				CompareValue = CompareValue + this.WordPart + " ";
				CompareValue = CompareValue + this.Definition;
				return CompareValue;
			}
			public int CompareTo (object obj) 
			{
				if (obj is mDictionaryDefinition) 
				{
					mDictionaryDefinition temp = (mDictionaryDefinition) obj;
					string my = this.GetCompareValue();
					string their = temp.GetCompareValue();
					return my.CompareTo(their);
				}
				else
				{
					throw new ArgumentException("object is not a mDictionaryDefinition");
				}
			}
		}
		#endregion

		#region DateBaseObjects
		public class DictionaryDataBase
		{
			public DictionaryDataBase() 
			{
			}

			
			/// <summary>
			/// Copies Dictionary.xml into the Entries table of Reference.mdb, inserting one row per
			/// definition. Existing rows are not cleared first.
			/// </summary>
			public void PopulateDataBase()
			{
				mDictionary sourceDictionary = new mDictionary();
				string pathname = System.AppDomain.CurrentDomain.BaseDirectory;
				string FileName = pathname + "Dictionary.xml";
				StreamReader sr = new StreamReader(FileName);
				sourceDictionary.FromXML(sr.ReadToEnd());
				sr.Close();

				for(int i=0;i<sourceDictionary.m_Entry.Length;i++)
				{
					string word = sourceDictionary.m_Entry[i].Word;
					for (int j = 0; j < sourceDictionary.m_Entry[i].Definition.Length; j++)
					{
						EntriesRecord er = new EntriesRecord();
						er.m_entry = word;
						er.m_partofspeech = sourceDictionary.m_Entry[i].Definition[j].WordPart.Trim();
						er.m_definition = sourceDictionary.m_Entry[i].Definition[j].Definition.Trim();
						// The word and the part of speech are cut to 49 characters; the definition
						// is inserted at full length.
						if (er.m_entry.Length > 49)
						{
							er.m_entry = er.m_entry.Substring(0, 49);
						}
						if (er.m_partofspeech.Length > 49)
						{
							er.m_partofspeech = er.m_partofspeech.Substring(0, 49);
						}
						
						er.Insert();
					}
				}
			}

			/// <summary>
			/// Selects every row whose entry column equals word exactly, since word is not
			/// lowercased or trimmed here. Each row is then merged into a single entry. If no row
			/// matches, the entry has an empty Word and no definitions.
			/// </summary>
			public mDictionaryEntry GetEntry(string word)
			{
				EntriesTable et = new EntriesTable();
				EntriesTable.EntriesSelectObjects so = new EntriesTable.EntriesSelectObjects();
				so.m_entry.Use = true;
				so.m_entry.OperatorType = SQLConstants.OperatorEqualTo;
				so.m_entry.m_StringValue = word;
				et.Select(so);

				mDictionaryEntry de = new mDictionaryEntry();
				string tab = "\t";
				for (int i = 0; i < et.m_record.Length; i++)
				{

					string templinetogether = et.m_record[i].m_entry.Trim() + tab + et.m_record[i].m_partofspeech.Trim() + tab + et.m_record[i].m_definition.Trim();
					mDictionaryEntry tempde = new mDictionaryEntry();
					tempde.ImportFromTabDelimLine(templinetogether);
					de.Merge(tempde);
				}

				return de;
			}
		}
		/// <summary>
		/// Runs SQL against a .mdb file in the application's startup folder through the Jet OLE DB
		/// provider. A call does anything only when its Token equals SecurityKey.
		/// </summary>
		public class CurrentDataBaseConnection
		{
			private string m_DataBaseConnectionString;
			private System.Data.OleDb.OleDbCommand m_sqlSelectCommand1 = new System.Data.OleDb.OleDbCommand();
			private System.Data.OleDb.OleDbConnection m_sqlConnection1 = new System.Data.OleDb.OleDbConnection();
			private System.Data.OleDb.OleDbDataAdapter m_sqlDataAdapter1 = new System.Data.OleDb.OleDbDataAdapter();

			private string SecurityKey = "YOUR_SECURITY_KEY";

			public CurrentDataBaseConnection()
			{
			}

			public void SetCurrentConnectionString(string DatabaseName)
			{
				this.m_DataBaseConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + System.Windows.Forms.Application.StartupPath + "\\" + DatabaseName + ".mdb";
			}


			public DataSet GetCurrentDataSet(string Token, string DatabaseName, string SQLQuery)
			{
				DataSet dataSet1 = new DataSet();
				this.SetCurrentConnectionString(DatabaseName);
				// On a token mismatch the query is skipped, and an empty DataSet is returned.
				if (Token == this.SecurityKey)
				{
					this.m_sqlConnection1.ConnectionString = this.m_DataBaseConnectionString;
					this.m_sqlSelectCommand1.Connection = this.m_sqlConnection1;
					this.m_sqlSelectCommand1.CommandText = SQLQuery;
					this.m_sqlDataAdapter1.SelectCommand = this.m_sqlSelectCommand1;
					// Fill opens the connection itself when it is closed; Close is then called
					// explicitly.
					this.m_sqlDataAdapter1.Fill(dataSet1);
					this.m_sqlConnection1.Close();
				}

				return dataSet1;
			}

			/// <summary>
			/// Runs a non-query on a fresh connection. The finally block closes it even when the
			/// command throws. A token mismatch makes this do nothing.
			/// </summary>
			public void Execute(string Token, string DatabaseName, string SQLString)
			{
				this.SetCurrentConnectionString(DatabaseName);
				if (Token == this.SecurityKey)
				{
					System.Data.OleDb.OleDbConnection m_con = new System.Data.OleDb.OleDbConnection(this.m_DataBaseConnectionString);
					System.Data.OleDb.OleDbCommand MyCommand = new System.Data.OleDb.OleDbCommand(SQLString, m_con);
					try
					{
						MyCommand.Connection.Open();
						MyCommand.ExecuteNonQuery();
					}
					finally
					{
						m_con.Close();
					}
				}
			}
		}

		/// <summary>
		/// Supplies the stored token and a database name for each call, creating a new
		/// CurrentDataBaseConnection every time.
		/// </summary>
		public class WebDataConnectionWrapper 
		{
			public string DatabaseName;
			private string Token;

			public WebDataConnectionWrapper()
			{
				this.DatabaseName = "";
				// This value must equal CurrentDataBaseConnection.SecurityKey, or every query
				// returns nothing and every statement is skipped.
				this.Token = "YOUR_SECURITY_KEY";
			}

			public DataSet GetCurrentDataSet(string sql)
			{
				CurrentDataBaseConnection cDBC = new CurrentDataBaseConnection();
				return cDBC.GetCurrentDataSet(this.Token, this.DatabaseName, sql);
			}

			public void Execute(string sql)
			{
				CurrentDataBaseConnection cDBC = new CurrentDataBaseConnection();
				cDBC.Execute(this.Token, this.DatabaseName, sql);
			}
		}

		/// <summary>
		/// One row of the Entries table, with methods that build and run SQL against Reference.mdb.
		/// </summary>
		public class EntriesRecord
		{
				public int m_rid;
				public string m_entry;
				public string m_partofspeech;
				public string m_definition;
				private string DatabaseName;

			public EntriesRecord()
			{
				this.m_rid = 0;
				this.m_entry = "";
				this.m_partofspeech = "";
				this.m_definition = "";
				this.DatabaseName = "Reference";
			}

			public void FillRecord(DataRow CurrentDataRow)
			{
				// The casts require rid to be an integer column and the other columns to be
				// non-null text. A DBNull value would throw.
				this.m_rid = (int)CurrentDataRow["rid"];
				this.m_entry = (string)CurrentDataRow["entry"];
				this.m_partofspeech = (string)CurrentDataRow["partofspeech"];
				this.m_definition = (string)CurrentDataRow["definition"];
			}

			/// <summary>
			/// Each row overwrites the fields, so only the last row of the last table remains.
			/// </summary>
			public void FillRecordbyDataSet(DataSet CurrentDataSet)
			{
				foreach (DataTable dataTable1 in CurrentDataSet.Tables)
				{
					foreach (DataRow dataRow1 in dataTable1.Rows)
					{
						this.FillRecord(dataRow1);
					}
				}

			}

			public void FillRecordbySQL(string sql)
			{
				WebDataConnectionWrapper WDCW = new WebDataConnectionWrapper();
				WDCW.DatabaseName = this.DatabaseName;
				DataSet CurrentDataSet = WDCW.GetCurrentDataSet(sql);
				this.FillRecordbyDataSet(CurrentDataSet);
			}

			public void Execute(string sql)
			{
				WebDataConnectionWrapper WDCW = new WebDataConnectionWrapper();
				WDCW.DatabaseName = this.DatabaseName;
				WDCW.Execute(sql);
			}

			public void SelectByRecordID(int CurrentRecordID)
			{
				string SQLCommand = "select * from Entries where [rid]=" + CurrentRecordID.ToString();
				this.FillRecordbySQL(SQLCommand);
			}

			/// <summary>
			/// Single quotes are doubled inside the literals, so "don't" is sent as 'don''t'.
			/// </summary>
			public void Insert()
			{
				string SQLCommand = "insert into " + "Entries" + " ([entry],[partofspeech],[definition]) values ('" + 
					this.m_entry.Replace("'" ,"''") + "','" + 
					this.m_partofspeech.Replace("'" ,"''") + "','" + 
					this.m_definition.Replace("'" ,"''") + "') ";
				WebDataConnectionWrapper WDCW = new WebDataConnectionWrapper();
				WDCW.DatabaseName = this.DatabaseName;
				WDCW.Execute(SQLCommand);
			}
			/// <summary>
			/// Delete and Update both identify the row by m_rid, which must already be filled, for
			/// example by SelectByRecordID.
			/// </summary>
			public void Delete()
			{
				string SQLCommand = "delete from " + "Entries" + " where ([rid] = " + this.m_rid.ToString() + " ) ";
				this.Execute(SQLCommand);
			}
			public void Update()
			{
				string SQLCommand = "update " + "Entries" + " set [entry]='" + this.m_entry.Replace("'" ,"''") + "',[partofspeech]='" + this.m_partofspeech.Replace("'" ,"''") + "',[definition]='" + this.m_definition.Replace("'" ,"''") + "'  where ([rid] = " + this.m_rid.ToString() + " ) ";
				this.Execute(SQLCommand);
			}
			
		}
       
		/// <summary>
		/// Describes one column filter: its type, operator, value and whether it takes part.
		/// BuildSQLUnit renders it as one parenthesized WHERE condition.
		/// </summary>
		public class SelectFieldObject
		{
			public int Type;
			public string ColumnName;
			public bool Use;
			public int OperatorType;

			public DateTime StartDate;
			public DateTime StopDate;

			public string m_StringValue = "";
			public int m_DecimalValue;

			public string ErrorMessage;
			public bool ValueSetSuccessfully;

			/// <summary>
			/// Tries an integer parse of the trimmed text first. On failure, it stores the text and
			/// runs Verify with a number pattern, then tries the integer conversion again if that
			/// succeeds. It returns false when that second conversion throws.
			/// </summary>
			public bool SetDecimalValue(string NewValue)
			{
				this.ValueSetSuccessfully = true;
				try
				{
					this.m_DecimalValue = Convert.ToInt32(NewValue.Trim());
				}
				catch(Exception)
				{
					this.m_StringValue = NewValue.Trim();
					if (Verify(@"\d{1,20}\.\d{1,20}|\.\d{1,20}|\d{1,20}"))
					{
						try
						{
							this.m_DecimalValue = Convert.ToInt32(this.m_StringValue);
						}
						catch(Exception)
						{
							this.ValueSetSuccessfully = false;
						}
					}
				}
				return this.ValueSetSuccessfully;
			}

			/// <summary>
			/// For date ranges, checks that StartDate is earlier than StopDate, comparing year,
			/// month, day, hour, minute and second in turn. For numbers and strings, it keeps the
			/// first match of RegexPattern. Any failure sets ErrorMessage and returns false.
			/// </summary>
			public bool Verify(string RegexPattern)
			{
				bool verified = true;
				ErrorMessage = "";
				if (Type == SQLConstants.TypeDateTime)
				{
					if (this.StartDate.Year > this.StopDate.Year)
					{
						verified = false;
						this.ErrorMessage = "Beginning year must be before ending year.";

					}
					else if (this.StartDate.Year == this.StopDate.Year)
					{
						if(this.StartDate.Month > this.StopDate.Month)
						{
							verified = false;
							this.ErrorMessage = "Beginning month must be before ending month.";
						}
						else if (this.StartDate.Month == this.StopDate.Month)
						{
							if (this.StartDate.Day > this.StopDate.Day)
							{
								verified = false;
								this.ErrorMessage = "Beginning day must be before ending day.";
									
							}
							else if (this.StartDate.Day == this.StopDate.Day)
							{
								if (this.StartDate.Hour > this.StopDate.Hour)
								{
									verified = false;
									this.ErrorMessage = "Beginning hour must be before ending hour.";
									
								}
								else if (this.StartDate.Hour == this.StopDate.Hour)
								{
									if (this.StartDate.Minute > this.StopDate.Minute)
									{
										verified = false;
										this.ErrorMessage = "Beginning minute must be before ending minute.";
									
									}
									else if (this.StartDate.Minute == this.StopDate.Minute)
									{
										if (this.StartDate.Second > this.StopDate.Second)
										{
											verified = false;
											this.ErrorMessage = "Beginning second must be before ending second.";
									
										}
										else if (this.StartDate.Second == this.StopDate.Second)
										{
											// Equal start and stop times are rejected as well.
											verified = false;
											this.ErrorMessage = "Beginning time must be before ending time.";
									
										}
									}
								}
							}
						}
					}
				}
				else if (Type == SQLConstants.TypeDecimal)
				{
					// The integer is converted back to text, matched, and replaced with the first
					// match. For example, 42 against \d{1,20} stays 42.
					string text = this.m_DecimalValue.ToString();
					MatchCollection match = Regex.Matches(text, RegexPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
					string[] results = new string[match.Count];
					for (int i = 0; i < match.Count; i++)
					{
						results[i] = (match[i].Value);
					}
					if (results.Length < 1)
					{
						verified = false;
						this.ErrorMessage = "Incorrect Format.";
					}
					else
					{
						this.m_DecimalValue = Convert.ToInt32(results[0]);
					}
				}
				else if (Type == SQLConstants.TypeString)
				{
					// The string is trimmed to its first match. For example, "abc123" against \d+
					// becomes "123".
					string text = m_StringValue;
					MatchCollection match = Regex.Matches(text, RegexPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
					string[] results = new string[match.Count];
					for (int i = 0; i < match.Count; i++)
					{
						results[i] = (match[i].Value);
					}
					if (results.Length < 1)
					{
						verified = false;
						this.ErrorMessage = "Incorrect Format.";
					}
					else
					{
						this.m_StringValue = results[0];
					}
				}
				return verified;
			}

			/// <summary>
			/// Reads the Type field rather than its argument, so Type must be set before calling.
			/// Dates default to between; numbers and strings default to equal-to.
			/// </summary>
			public int GetDefaultOperatorType(int CurrentType)
			{
				int ReturnOperatorType = SQLConstants.OperatorEqualTo;
				if (Type == SQLConstants.TypeDateTime)
				{
					ReturnOperatorType = SQLConstants.OperatorBetween;
				}
				else if (Type == SQLConstants.TypeDecimal)
				{
					ReturnOperatorType = SQLConstants.OperatorEqualTo;
				}
				else if (Type == SQLConstants.TypeString)
				{
					ReturnOperatorType = SQLConstants.OperatorEqualTo;
				}
				return ReturnOperatorType;
			}

			/// <summary>
			/// Renders the filter as a condition such as "([entry] = 'cat')". Type and operator
			/// pairs that are not supported, and filters with Use false, return an empty string.
			/// </summary>
			public string BuildSQLUnit()
			{
				// The quotes are doubled in the field itself. A second call doubles them again, so
				// "a'b" becomes "a''b" and then "a''''b".
				this.m_StringValue = this.m_StringValue.Replace("'", "''");
				string sqlunit = "";
				if (this.Use == true)
				{
					if (OperatorType == SQLConstants.OperatorContains)
					{
						if (Type == SQLConstants.TypeDateTime)
						{
							sqlunit = "";
						}
						else if (Type == SQLConstants.TypeDecimal)
						{
							sqlunit = "";
						}
						else if (Type == SQLConstants.TypeString)
						{
							sqlunit += "(";
							sqlunit += "[";
							sqlunit += this.ColumnName;
							sqlunit += "]";
							sqlunit += " like" + " '%" + this.m_StringValue + "%'";
							sqlunit += ")";
						}
					}
					else if (OperatorType == SQLConstants.OperatorEndsWith)
					{
						if (Type == SQLConstants.TypeDateTime)
						{
							sqlunit = "";
						}
						else if (Type == SQLConstants.TypeDecimal)
						{
							sqlunit = "";
						}
						else if (Type == SQLConstants.TypeString)
						{
							
							sqlunit += "(";
							sqlunit += "[";
							sqlunit += this.ColumnName;
							sqlunit += "]";
							sqlunit += " like" + " '%" + this.m_StringValue  + "'";
							sqlunit += ")";
						}
					}
					else if (OperatorType == SQLConstants.OperatorEqualTo)
					{

						if (Type == SQLConstants.TypeDateTime)
						{
							sqlunit = "";
						}
						else if (Type == SQLConstants.TypeDecimal)
						{
							sqlunit += "(";
							sqlunit += "[";
							sqlunit += this.ColumnName;
							sqlunit += "]";
							sqlunit += " = " + this.m_DecimalValue.ToString();
							sqlunit += ")";
						}
						else if (Type == SQLConstants.TypeString)
						{
							sqlunit += "(";
							sqlunit += "[";
							sqlunit += this.ColumnName;
							sqlunit += "]";
							sqlunit += " =" + " '" + this.m_StringValue  + "'";
							sqlunit += ")";
						}
					}
					else if (OperatorType == SQLConstants.OperatorGreaterThan)
					{

						if (Type == SQLConstants.TypeDateTime)
						{
							sqlunit = "";
						}
						else if (Type == SQLConstants.TypeDecimal)
						{
							sqlunit += "(";
							sqlunit += "[";
							sqlunit += this.ColumnName;
							sqlunit += "]";
							sqlunit += " > " + this.m_DecimalValue.ToString();
							sqlunit += ")";
						}
						else if (Type == SQLConstants.TypeString)
						{
							sqlunit = "";
						}
					}
					else if (OperatorType == SQLConstants.OperatorLessThan)
					{
						if (Type == SQLConstants.TypeDateTime)
						{
							sqlunit = "";
						}
						else if (Type == SQLConstants.TypeDecimal)
						{
							sqlunit += "(";
							sqlunit += "[";
							sqlunit += this.ColumnName;
							sqlunit += "]";
							sqlunit += " < " + this.m_DecimalValue.ToString();
							sqlunit += ")";
						}
						else if (Type == SQLConstants.TypeString)
						{
							sqlunit = "";
						}
					}
					else if (OperatorType == SQLConstants.OperatorStartsWith)
					{
						if (Type == SQLConstants.TypeDateTime)
						{
							sqlunit = "";
						}
						else if (Type == SQLConstants.TypeDecimal)
						{
							sqlunit = "";
						}
						else if (Type == SQLConstants.TypeString)
						{
							sqlunit += "(";
							sqlunit += "[";
							sqlunit += this.ColumnName;
							sqlunit += "]";
							sqlunit += " like" + " '" + this.m_StringValue + "%'";
							sqlunit += ")";
						}
					}
					else if (OperatorType == SQLConstants.OperatorBetween)
					{
						if (Type == SQLConstants.TypeDateTime)
						{
							sqlunit += "(";
							sqlunit += "[";
							sqlunit += this.ColumnName;
							sqlunit += "]";
							sqlunit += " between" + " '" + this.StartDate.ToString() + "' and '" + this.StopDate.ToString() + "'";
							sqlunit += ")";
						}
						else if (Type == SQLConstants.TypeDecimal)
						{
							sqlunit = "";
						}
						else if (Type == SQLConstants.TypeString)
						{
							sqlunit = "";
						}
					}
				}
				return sqlunit;
			}
		}

		/// <summary>
		/// Integer codes for field types (1 to 3) and operators (4 to 10) used by
		/// SelectFieldObject. The two ranges do not overlap.
		/// </summary>
		public class SQLConstants
		{
			public const int TypeString = 1;
			public const int TypeDecimal = 2;
			public const int TypeDateTime = 3;

			public const int OperatorGreaterThan = 4;
			public const int OperatorLessThan = 5;
			public const int OperatorEqualTo = 6;
			public const int OperatorStartsWith = 7;
			public const int OperatorEndsWith = 8;
			public const int OperatorContains = 9;
			public const int OperatorBetween = 10;

			public SQLConstants()
			{
				
			}
		}
        
		/// <summary>
		/// Holds the rows of the last query on the Entries table of Reference.mdb, together with
		/// the DataSet they came from.
		/// </summary>
		public class EntriesTable
		{
			public EntriesRecord[] m_record;
			private string DatabaseName;
			public DataSet CurrentDataSet;

			/// <summary>
			/// One filter per column, all switched off. A caller sets Use to true and fills in a
			/// value for each column it wants to filter on.
			/// </summary>
			public class EntriesSelectObjects
			{
				public SelectFieldObject m_rid;
				public SelectFieldObject m_entry;
				public SelectFieldObject m_partofspeech;
				public SelectFieldObject m_definition;
			
				public EntriesSelectObjects()
				{
					this.m_rid = new SelectFieldObject();
					this.m_rid.ColumnName = "rid";
					this.m_rid.Type = SQLConstants.TypeDecimal;
					this.m_rid.OperatorType = m_rid.GetDefaultOperatorType(this.m_rid.Type);
					this.m_rid.Use = false;
				
					this.m_entry = new SelectFieldObject();
					this.m_entry.ColumnName = "entry";
					this.m_entry.Type = SQLConstants.TypeString;
					this.m_entry.OperatorType = m_entry.GetDefaultOperatorType(this.m_entry.Type);
					this.m_entry.Use = false;
				
					this.m_partofspeech = new SelectFieldObject();
					this.m_partofspeech.ColumnName = "partofspeech";
					this.m_partofspeech.Type = SQLConstants.TypeString;
					this.m_partofspeech.OperatorType = m_partofspeech.GetDefaultOperatorType(this.m_partofspeech.Type);
					this.m_partofspeech.Use = false;
				
					this.m_definition = new SelectFieldObject();
					this.m_definition.ColumnName = "definition";
					this.m_definition.Type = SQLConstants.TypeString;
					this.m_definition.OperatorType = m_definition.GetDefaultOperatorType(this.m_definition.Type);
					this.m_definition.Use = false;
				}

				/// <summary>
				/// Joins the active conditions with "and". For example, an entry filter alone gives
				/// "select * from Entries where ([entry] = 'cat')". With no active filter it
				/// returns an empty string.
				/// </summary>
				public string BuildSQLSelectString()
				{
					string FullSQL = "";
					FullSQL += "select * from Entries where";
					string sqlwheretext = "";
					if (m_rid.Use == true)
					{
						sqlwheretext += " " + m_rid.BuildSQLUnit();
						sqlwheretext += " and";
					}
					if (m_entry.Use == true)
					{
						sqlwheretext += " " + m_entry.BuildSQLUnit();
						sqlwheretext += " and";
					}
					if (m_partofspeech.Use == true)
					{
						sqlwheretext += " " + m_partofspeech.BuildSQLUnit();
						sqlwheretext += " and";
					}
					if (m_definition.Use == true)
					{
						sqlwheretext += " " + m_definition.BuildSQLUnit();
						sqlwheretext += " and";
					}
				

					// Each condition is followed by " and", so one trailing "and" is cut off after
					// trimming.
					sqlwheretext = sqlwheretext.Trim();
					if(sqlwheretext.EndsWith("and"))
					{
						int index = sqlwheretext.LastIndexOf("and");
						sqlwheretext = sqlwheretext.Remove(index, 3);
					}

					sqlwheretext = sqlwheretext.Trim();
					if (sqlwheretext.Length > 0)
					{
						FullSQL += " " + sqlwheretext;
					}
					else
					{
						FullSQL = "";
					}
					return FullSQL;
				}
			}

			public EntriesTable()
			{
				this.DatabaseName = "Reference";
				this.Initialize(0);
				this.CurrentDataSet = new DataSet();
			}

			public void Initialize(int NewSize)
			{
				this.m_record = new EntriesRecord[NewSize];
				for (int i = 0; i < NewSize; i++)
				{
					this.m_record[i] = new EntriesRecord();
				}
			}

			/// <summary>
			/// An empty query string is skipped, so with no active filter m_record keeps its
			/// previous contents.
			/// </summary>
			public void Select(EntriesSelectObjects m_Value)
			{
				string SQLCommand = m_Value.BuildSQLSelectString();
				if (SQLCommand.Length > 0)
				{
					this.FillTablebySQL(SQLCommand);
				}
			}

			public void FillTablebySQL(string sql)
			{
				WebDataConnectionWrapper WDCW = new WebDataConnectionWrapper();
				WDCW.DatabaseName = this.DatabaseName;
				this.CurrentDataSet = WDCW.GetCurrentDataSet(sql);

				// m_record is reallocated for each table, so only the rows of the last table
				// remain.
				foreach (DataTable dataTable1 in this.CurrentDataSet.Tables)
				{
					int TotalRecords = dataTable1.Rows.Count;
					this.Initialize(TotalRecords);
					int currentindex = 0;
					foreach (DataRow dataRow1 in dataTable1.Rows)
					{
						this.m_record[currentindex].FillRecord(dataRow1);
						currentindex++;
					}
				}
			}

			public void SelectAll()
			{
				string SQLCommand = "select * from" + " Entries";
				this.FillTablebySQL(SQLCommand);
			}
		}
		#endregion

		#region DefinitionExtractor
		/// <summary>
		/// Fetches a definition for a word from a web page and reduces it to plain text.
		/// </summary>
		public class DefinitionExtractor
		{
			public Random m_rand;

			public DefinitionExtractor()
			{
				this.m_rand = new Random();
			}

			/// <summary>
			/// Removes every substring that looks like a tag. Each distinct tag text is replaced
			/// everywhere it occurs, so repeated tags are removed on the first pass.
			/// </summary>
			public string CutOutHTML(string line)
			{
				string RegexPattern = @"(<.[^>]*>)";
				MatchCollection match = Regex.Matches(line, RegexPattern, RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.IgnoreCase);
				for (int i = 0; i < match.Count; i++)
				{
					try
					{
						string value = match[i].Value;
						line = line.Replace(value, "");
					}
					catch(Exception)
					{
					}
				}
				return line;
			}

			/// <summary>
			/// Downloads the page to CurrentDictionaryEntry.txt in the base directory and reads it
			/// back. It then keeps the text from "Main Entry:" up to the next "&lt;/td&gt;" and
			/// strips the tags. Download errors are not caught and reach the caller.
			/// </summary>
			public string ExtractDefinition(string word)
			{
				// Random.Next excludes its upper bound, so both values fall between 5 and 19.
				int randint = this.m_rand.Next(5,20);
				int randint1 = this.m_rand.Next(5,20);
				string def = word;

				string pathname = System.AppDomain.CurrentDomain.BaseDirectory;
				string FileName = pathname + "CurrentDictionaryEntry.txt";
				string URL = "http://www.m-w.com/cgi-bin/dictionary?book=Dictionary&va=" + word.Trim() + "&x=" + randint.ToString() + "&y=" + randint1.ToString();

				WebClient downloader = new WebClient();
				downloader.DownloadFile(URL, FileName);
				StreamReader sr = new StreamReader(FileName);
				string t = sr.ReadToEnd();
				sr.Close();

				try
				{

					int found;
					// If either marker is missing, IndexOf returns -1 and Substring throws. The
					// catch then returns an empty definition.
					found = t.IndexOf("Main Entry:");
					t = t.Substring(found, t.Length - found);
					int found2 = t.IndexOf("</td>");
					t = t.Substring(0, found2);
					t = this.CutOutHTML(t);
					def = t;
				}
				catch(Exception)
				{
					def = "";
				}
			
				return def;
			}
		}
		#endregion

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.button1 = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.userControl11 = new SiteLink.UserControl1();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).BeginInit();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(312, 8);
			this.button1.Name = "button1";
			this.button1.TabIndex = 0;
			this.button1.Text = "Go";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(64, 8);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(232, 20);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "http://www.google.com";
			// 
			// textBox2
			// 
			this.textBox2.Location = new System.Drawing.Point(416, 72);
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox2.Size = new System.Drawing.Size(192, 336);
			this.textBox2.TabIndex = 2;
			this.textBox2.Text = "textBox2";
			this.textBox2.TextChanged += new System.EventHandler(this.textBox2_TextChanged);
			// 
			// axWebBrowser1
			// 
			this.axWebBrowser1.Enabled = true;
			this.axWebBrowser1.Location = new System.Drawing.Point(8, 104);
			this.axWebBrowser1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowser1.OcxState")));
			this.axWebBrowser1.Size = new System.Drawing.Size(392, 320);
			this.axWebBrowser1.TabIndex = 4;
			this.axWebBrowser1.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.axWebBrowser1_DocumentComplete);
			this.axWebBrowser1.NewWindow2 += new AxSHDocVw.DWebBrowserEvents2_NewWindow2EventHandler(this.axWebBrowser1_NewWindow2);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(424, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(176, 24);
			this.label1.TabIndex = 5;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 23);
			this.label2.TabIndex = 6;
			this.label2.Text = "Address";
			// 
			// radioButton1
			// 
			this.radioButton1.Checked = true;
			this.radioButton1.Location = new System.Drawing.Point(16, 72);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.TabIndex = 7;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "Alphabetized";
			this.radioButton1.Click += new System.EventHandler(this.radioButton1_Click);
			// 
			// radioButton2
			// 
			this.radioButton2.Location = new System.Drawing.Point(128, 72);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(112, 24);
			this.radioButton2.TabIndex = 8;
			this.radioButton2.Text = "Word Frequency";
			this.radioButton2.Click += new System.EventHandler(this.radioButton2_Click);
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point(248, 72);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(128, 24);
			this.checkBox1.TabIndex = 9;
			this.checkBox1.Text = "Include Word Count";
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(416, 8);
			this.button2.Name = "button2";
			this.button2.TabIndex = 10;
			this.button2.Text = "back";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(512, 8);
			this.button3.Name = "button3";
			this.button3.TabIndex = 11;
			this.button3.Text = "Forward";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// checkBox2
			// 
			this.checkBox2.Checked = true;
			this.checkBox2.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox2.Location = new System.Drawing.Point(8, 40);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.TabIndex = 12;
			this.checkBox2.Text = "block popups";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(128, 40);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(192, 23);
			this.label3.TabIndex = 13;
			// 
			// userControl11
			// 
			this.userControl11.Location = new System.Drawing.Point(456, 416);
			this.userControl11.Name = "userControl11";
			this.userControl11.Size = new System.Drawing.Size(136, 16);
			this.userControl11.TabIndex = 14;
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(616, 437);
			this.Controls.Add(this.userControl11);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.checkBox2);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.radioButton2);
			this.Controls.Add(this.radioButton1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.axWebBrowser1);
			this.Controls.Add(this.textBox2);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.button1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.Text = "Word List Maker";
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		/// <summary>
		/// Navigates to the typed address. Null is passed for the optional flags, target frame,
		/// post data and headers.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			string url = this.textBox1.Text.Trim();
			object Value = null;
			axWebBrowser1.Navigate(url, ref Value, ref Value, ref Value, ref Value); 
		}

		public void OpenFile()
		{

		}

		/// <summary>
		/// Counts the words in FileToOpen in the Unicode, case-keeping mode and writes them to
		/// FileToSaveTo. It then appends the saved lines to textBox2. Definitions are never fetched
		/// from here. The Allowapostrophe argument is not passed on.
		/// </summary>
		public void SaveFile(bool Allowapostrophe)
		{
			WordGrabber wg = new WordGrabber();
			bool IncludeDefinitions = false;
			wg.AllButWordBoundry = true;
			wg.PreserveCase = false;
			wg.AllowNumbers = false;

			int TotalWords = wg.GrabUniqueWordsFromFile(false, FileToOpen);
			bool sort = false;
			bool IncludeFrequency = false;
			if (this.radioButton1.Checked)
			{
				sort = true;
			}
			if (this.checkBox1.Checked)
			{
				IncludeFrequency = true;
			}
			// Sorting is always on. The local sort is passed as Alphabetized, so radioButton1
			// chooses an alphabetical list and radioButton2 chooses the frequency list.
			wg.SaveListToFile(label1, IncludeDefinitions, FileToSaveTo, true, sort, IncludeFrequency);

			label1.Text = TotalWords + " unique words.";
		
			// load new text
			StreamReader sr = new StreamReader(FileToSaveTo, Encoding.Default);
			// The saved file is read back with the same default encoding it was written with.
			string LineBreak = "\r\n";
			string currentLine = sr.ReadLine();
			while (currentLine != null)
			{
				textBox2.Text += currentLine + LineBreak;

				currentLine = sr.ReadLine();
			}
			sr.Close();

		}

		private void textBox2_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Sets the working file paths in the base directory and opens a start page. That
		/// navigation leads to DocumentComplete, which builds the first list.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			if (!this.userControl11.Proceed())
			{
				// Close does not end this method, so the paths are still set and navigation still
				// starts.
				this.Close();
			}
			string pathname = System.AppDomain.CurrentDomain.BaseDirectory;
			this.FileToSaveTo = pathname + "SaveTo.txt";
			this.FileToOpen = pathname + "Open.txt";

			
			object Value = null;
			axWebBrowser1.Navigate("http://www.google.com", ref Value, ref Value, ref Value, ref Value); 
		}

		/// <summary>
		/// Runs after each load completes. It shows the current address, saves the body text to
		/// FileToOpen, and rebuilds the word list in textBox2. Any failure, such as a document with
		/// no body, is swallowed and leaves textBox2 empty.
		/// </summary>
		private void axWebBrowser1_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			this.textBox2.Text = "";
			try
			{
				// get url
				IHTMLDocument2 myDoc = (IHTMLDocument2) axWebBrowser1.Document;
				this.textBox1.Text = myDoc.url;
				string text = myDoc.body.innerText.Trim();

				//save text to file
				StreamWriter swopen = new StreamWriter(FileToOpen, false, System.Text.Encoding.Default);
				swopen.AutoFlush = true;
				swopen.Write(text);
				swopen.Close();
			

				SaveFile(false);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Both radio handlers show the word-count option only in frequency mode, since counts are
		/// written only there.
		/// </summary>
		private void radioButton1_Click(object sender, System.EventArgs e)
		{
			if (this.radioButton1.Checked)
			{
				this.checkBox1.Visible = false;
			}
			else
			{
				this.checkBox1.Visible = true;
			}
		}

		private void radioButton2_Click(object sender, System.EventArgs e)
		{
			if (this.radioButton1.Checked)
			{
				this.checkBox1.Visible = false;
			}
			else
			{
				this.checkBox1.Visible = true;
			}
		}

		/// <summary>
		/// GoBack and GoForward throw when there is no history in that direction; the exception is
		/// ignored.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.axWebBrowser1.GoBack();
			}
			catch(Exception)
			{
			}
		}

		private void button3_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.axWebBrowser1.GoForward();
			}
			catch(Exception)
			{

			}
		}

		/// <summary>
		/// Cancels every new-window request while "block popups" is checked and updates the count
		/// shown in label3.
		/// </summary>
		private void axWebBrowser1_NewWindow2(object sender, AxSHDocVw.DWebBrowserEvents2_NewWindow2Event e)
		{
			if (this.checkBox2.Checked ==true)
			{
				e.cancel = true;
				this.popupskilled ++;
				label3.Text = "popups blocked : " + popupskilled.ToString();
			}
		}
	}
}
