/*
 * Holds a text and an anonymous flag, both set only by the constructor and exposed read-only.
 */
namespace App.Reporting
{
	public class ColumnOption
	{
		private string text;
		private bool anonymous;

		public ColumnOption(string text, bool anonymous)
		{
			Text = text;
			Anonymous = anonymous;
		}

		public string Text
		{
			get
			{
				return text;
			}
			private set
			{
				text = value;
			}
		}
		public bool Anonymous
		{
			get
			{
				return anonymous;
			}
			private set
			{
				anonymous = value;
			}
		}
	}
}
