// Stand-in for MicroLibrary's MicroStopwatch, which no registry serves: a plain
// System.Diagnostics.Stopwatch, whose Restart and Elapsed SoftClock calls.
namespace MicroLibrary
{
	public class MicroStopwatch : System.Diagnostics.Stopwatch
	{
	}
}
