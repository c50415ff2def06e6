// Stand-in for SiteLink.UserControl1, the author's separate site-link control, which can't be had.
// A plain UserControl; Proceed lets the form go on.
namespace SiteLink
{
	public class UserControl1 : System.Windows.Forms.UserControl
	{
		public bool Proceed()
		{
			return true;
		}
	}
}
