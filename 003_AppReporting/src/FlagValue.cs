/*
 * Wraps one boolean that is fixed at construction and exposed read-only through Value.
 */
namespace App.Reporting
{
	internal class FlagValue : IBoolHolder {
		private readonly bool value;
		internal FlagValue (bool value)
		{
			this.value = value;
		}
		internal bool Value
		{
			get
			{
				return value;
			}
		}
			}
}
