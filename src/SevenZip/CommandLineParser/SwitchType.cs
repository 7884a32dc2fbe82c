/*
 * Kinds of command-line switch, classed by what may follow the switch name.
 */
namespace SevenZip.CommandLineParser
{
	public enum SwitchType
	{
		Simple,
		PostMinus,
		LimitedPostString,
		UnLimitedPostString,
		PostChar
	}
}
