/*
 * Holds one compile-time ratio constant; the sealed class cannot be subclassed.
 */
namespace App.Reporting
{
	public sealed class Tuning
	{

		public const double DefaultRatio = 0.25;
	}
}
