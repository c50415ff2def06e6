// Stand-in for the mshtml document types that Internet Explorer's browser control hands out:
// only the address of the loaded page and the text of its body.
namespace mshtml
{
	public interface IHTMLElement
	{
		string innerText { get; }
	}

	public interface IHTMLDocument2
	{
		string url { get; }
		IHTMLElement body { get; }
	}

	public class HTMLBodyClass : IHTMLElement
	{
		private string m_innerText;

		public HTMLBodyClass(string innerText)
		{
			this.m_innerText = innerText;
		}

		public string innerText
		{
			get { return this.m_innerText; }
		}
	}

	public class HTMLDocumentClass : IHTMLDocument2
	{
		private string m_url;
		private HTMLBodyClass m_body;

		public HTMLDocumentClass(string url, string bodyText)
		{
			this.m_url = url;
			this.m_body = new HTMLBodyClass(bodyText);
		}

		public string url
		{
			get { return this.m_url; }
		}

		public IHTMLElement body
		{
			get { return this.m_body; }
		}
	}
}
