/*
 * On Awake, only on Android or iOS, creates the shared user object and starts the platform login;
 * other platforms do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SYVIRO
{
    public class SyviroLogin : MonoBehaviour
    {
        private void Awake()
        {
            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                SyviroUser.user=new SyviroUser();
                SyviroUser.user.Login();
            }
        }
    }
}
