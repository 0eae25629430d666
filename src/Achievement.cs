/*
 * One achievement: its id, its shown title and subtitle, and whether it is unlocked.
 */
namespace Bridaro
{
	public class Achievement
	{
		public string id;
		public string title;
		public string subtitle;
		public bool achieved;

		public Achievement(string id, string title, string subtitle)
		{
			this.id = id;
			this.title = title;
			this.subtitle = subtitle;
		}
	}
}
