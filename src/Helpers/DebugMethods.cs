using System.Diagnostics;

namespace CaldeNo.Helpers
{
    public class DebugMethods
    {
        public static void WtLine(string format, params object[] args)
        {
#if DEBUG
		    Debug.WriteLine(format, args);
#endif

        }
    }

}
