// Stand-in for AxSHDocVw.AxWebBrowser, Internet Explorer's browser control: a renderer and host
// that does not run here. It loads an address with WebClient, shows the text of the page's body in
// its own area, hands out an mshtml document, raises NewWindow2 for each window.open( in the page
// and DocumentComplete after it, and keeps the history for GoBack and GoForward.
using System;
using System.Collections;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
	}

	public class DWebBrowserEvents2_NewWindow2Event
	{
		public bool cancel;
	}

	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);

	public delegate void DWebBrowserEvents2_NewWindow2EventHandler(object sender, DWebBrowserEvents2_NewWindow2Event e);

	public class AxWebBrowser : Control, ISupportInitialize
	{
		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		public event DWebBrowserEvents2_NewWindow2EventHandler NewWindow2;
		private AxHost.State m_OcxState;
		private object m_Document;
		private ArrayList history = new ArrayList();
		private int current = -1;
		private TextBox page = new TextBox();

		public AxWebBrowser()
		{
			this.page.Multiline = true;
			this.page.ReadOnly = true;
			this.page.ScrollBars = ScrollBars.Vertical;
			this.page.Dock = DockStyle.Fill;
			this.Controls.Add(this.page);
		}

		public AxHost.State OcxState
		{
			get { return this.m_OcxState; }
			set { this.m_OcxState = value; }
		}

		public object Document
		{
			get { return this.m_Document; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			if (this.LoadPage(URL))
			{
				this.history.RemoveRange(this.current + 1, this.history.Count - this.current - 1);
				this.history.Add(URL);
				this.current++;
			}
		}

		public void GoBack()
		{
			this.GoTo(this.current - 1);
		}

		public void GoForward()
		{
			this.GoTo(this.current + 1);
		}

		private void GoTo(int index)
		{
			// With nothing to go to, the index is out of range and this throws, as the real control does.
			string url = (string)this.history[index];
			this.current = index;
			this.LoadPage(url);
		}

		private bool LoadPage(string url)
		{
			string html;
			try
			{
				html = new WebClient().DownloadString(url);
			}
			catch (Exception ex)
			{
				this.page.Text = url + " can't be loaded: " + ex.Message;
				return false;
			}
			// The body's text: head, script, style and comments left out, block tags as line breaks,
			// other tags removed and entities decoded.
			string text = Regex.Replace(html, @"(?is)^.*?<body[^>]*>|</body>.*$|<(script|style)\b.*?</\1\s*>|<!--.*?-->", "");
			text = Regex.Replace(text, @"(?i)<(br|/?(p|div|li|tr|td|th|h[1-6]))\b[^>]*>", "\r\n");
			text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
			this.page.Text = text;
			this.m_Document = new mshtml.HTMLDocumentClass(url, text);
			// Whether or not a handler cancels it, no second window opens: there is none to open.
			for (int i = Regex.Matches(html, @"window\.open\(").Count; i > 0; i--)
			{
				if (this.NewWindow2 != null)
				{
					this.NewWindow2(this, new DWebBrowserEvents2_NewWindow2Event());
				}
			}
			if (this.DocumentComplete != null)
			{
				this.DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent());
			}
			return true;
		}
	}
}
