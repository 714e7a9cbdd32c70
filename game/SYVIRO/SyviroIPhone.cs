/*
 * Binds a natively linked iOS function that opens the login view.
 */
using System.Runtime.InteropServices;

namespace SYVIRO
{
    public class SyviroIPhone
    {
        [DllImport("__Internal", CharSet = CharSet.Ansi, EntryPoint = "_UnityIntoLoginView")]
        public static extern void _UnityIntoLoginView();
    }
}
