using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WordListMaker.Tests
{
	public class FormTests
	{
		[Fact]
		public void MainsFormOpensAndLoadSetsItsFiles()
		{
			Form1 form = new Form1();
			form.Show();
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			Assert.Equal("Word List Maker", form.Text);
			Assert.Equal(folder + "Open.txt", form.FileToOpen);
			Assert.Equal(folder + "SaveTo.txt", form.FileToSaveTo);
			form.Close();
		}
	}
}
