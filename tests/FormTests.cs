/*
 * Drives Form1 as a user would, on pages written as local files and loaded by file URI. The tests
 * reach the form's private controls and click handlers through reflection. Each test gets a newly
 * shown form and its own temporary folder, both removed in Dispose. With parallelization off for
 * the assembly, tests that write the same files beside the program or swap the process-wide web
 * proxy run one at a time.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AxSHDocVw;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WordListMaker.Tests
{
	public class FormTests : IDisposable
	{
		private string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private Form1 form = new Form1();

		public FormTests()
		{
			Directory.CreateDirectory(this.folder);
			this.form.Show();
		}

		public void Dispose()
		{
			this.form.Close();
			Directory.Delete(this.folder, true);
		}

		private string Page(string name, string html)
		{
			string path = Path.Combine(this.folder, name);
			File.WriteAllText(path, html);
			// The absolute file: URI is what the browser control's WebClient downloads.
			return new Uri(path).AbsoluteUri;
		}

		private T Field<T>(string name)
		{
			// Reads a private instance field by name. A misspelled name makes GetField return
			// null, so this line throws NullReferenceException.
			return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.form);
		}

		private void Click(string handler)
		{
			// Invokes a private handler with a null sender and empty arguments, as a click would.
			typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this.form, new object[] { null, EventArgs.Empty });
		}

		private void Go(string url)
		{
			this.Field<TextBox>("textBox1").Text = url;
			this.Click("button1_Click");
		}

		[Fact]
		public void MainsFormOpensAndLoadSetsItsFiles()
		{
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			Assert.Equal("Word List Maker", this.form.Text);
			Assert.Equal(folder + "Open.txt", this.form.FileToOpen);
			Assert.Equal(folder + "SaveTo.txt", this.form.FileToSaveTo);
		}

		[Fact]
		public void GoListsThePagesWordsSorted()
		{
			// The head and the style block must add no words, and &amp; decodes to a lone
			// ampersand that is no word. The br and div break the text into lines, so five
			// distinct words remain.
			string url = this.Page("one.html", "<html><head><title>head</title><script>var hidden = 1;</script></head>"
				+ "<body><p>the cat saw<br>the dog</p><style>p { color: red }</style><div>ant &amp; cat</div></body></html>");
			this.Go(url);
			Assert.Equal(url, this.Field<TextBox>("textBox1").Text);
			Assert.Equal("ant\r\ncat\r\ndog\r\nsaw\r\nthe\r\n", this.Field<TextBox>("textBox2").Text);
			Assert.Equal("5 unique words.", this.Field<Label>("label1").Text);
			// Go also saves the list to FileToSaveTo, one word per line.
			Assert.Equal(new string[] { "ant", "cat", "dog", "saw", "the" }, File.ReadAllLines(this.form.FileToSaveTo));
		}

		[Fact]
		public void WordFrequencyWithCountsPutsTheMostFrequentFirst()
		{
			this.Field<RadioButton>("radioButton2").Checked = true;
			this.Click("radioButton2_Click");
			CheckBox includeCount = this.Field<CheckBox>("checkBox1");
			Assert.True(includeCount.Visible);
			includeCount.Checked = true;
			// b appears three times, a twice and c once, so the count order puts b first.
			this.Go(this.Page("freq.html", "<body>b a b c b a</body>"));
			Assert.Equal("Word : Frequency\r\n\r\nb : 3\r\na : 2\r\nc : 1\r\n", this.Field<TextBox>("textBox2").Text);
			Assert.Equal("3 unique words.", this.Field<Label>("label1").Text);
			// Switching back to the first option hides the count checkbox again.
			this.Field<RadioButton>("radioButton1").Checked = true;
			this.Click("radioButton1_Click");
			Assert.False(includeCount.Visible);
		}

		[Fact]
		public void BackAndForwardLoadTheEarlierAndLaterPage()
		{
			string first = this.Page("first.html", "<body>first</body>");
			string second = this.Page("second.html", "<body>second</body>");
			this.Go(first);
			this.Go(second);
			// Forward with no page ahead leaves the address on the second page.
			this.Click("button3_Click");
			Assert.Equal(second, this.Field<TextBox>("textBox1").Text);
			// Back reloads the first page, and its words replace the list.
			this.Click("button2_Click");
			Assert.Equal(first, this.Field<TextBox>("textBox1").Text);
			Assert.Equal("first\r\n", this.Field<TextBox>("textBox2").Text);
			this.Click("button3_Click");
			Assert.Equal(second, this.Field<TextBox>("textBox1").Text);
			Assert.Equal("second\r\n", this.Field<TextBox>("textBox2").Text);
		}

		[Fact]
		public void PopupsAreCancelledAndCountedOnlyWhileBlocked()
		{
			// Counts the NewWindow2 events that reach this handler already cancelled. Handlers run
			// in the order they were added, so the form's own handler runs first and is expected
			// to set cancel.
			int cancelled = 0;
			this.Field<AxWebBrowser>("axWebBrowser1").NewWindow2 += delegate(object sender, DWebBrowserEvents2_NewWindow2Event e)
			{
				cancelled += e.cancel ? 1 : 0;
			};
			// The browser raises NewWindow2 once for each window.open( in the page, twice here.
			string url = this.Page("popups.html", "<body>ads<script>window.open('a.html'); window.open('b.html');</script></body>");
			this.Go(url);
			Assert.Equal(2, cancelled);
			Assert.Equal("popups blocked : 2", this.Field<Label>("label3").Text);
			// With blocking unchecked, the reload raises the events uncancelled, so neither the
			// count nor the label changes.
			this.Field<CheckBox>("checkBox2").Checked = false;
			this.Go(url);
			Assert.Equal(2, cancelled);
			Assert.Equal("popups blocked : 2", this.Field<Label>("label3").Text);
		}
	}
}
