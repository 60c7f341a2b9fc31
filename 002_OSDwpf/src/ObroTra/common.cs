/*
 * Holds a shared static exit code, -99, as self_quit_code.
 */
namespace ObroTra
{
    public class common
    {
		public static int self_quit_code=-99;
	}
}
