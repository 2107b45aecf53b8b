/*
 * Each frame, enables or disables a list of components to match the Facebook login state,
 * optionally inverted. Clicking logs in or out, whichever is the opposite of the current state.
 * Every method does nothing while DiamondShop.FacebookFlag is false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cross
{
    public class FacebookLoginLogoutButtonCustom : MonoBehaviour
    {
        [SerializeField]
        protected List<MonoBehaviour> target = new List<MonoBehaviour>();
        [SerializeField]
        protected bool @switch = true;

        protected void Update()
        {
            if (!DiamondShop.FacebookFlag)
            {
                return;
            }
            this.Refresh();
        }

        public void Refresh()
        {
            if (!DiamondShop.FacebookFlag)
            {
                return;
            }

            bool isLogin = FB.IsLoggedIn;

            if (this.@switch)
            {
                isLogin = !isLogin;
            }

            for (int i = 0, j = this.target.Count; i < j; i++)
            {
                // Null entries and components already in the wanted state are skipped, so enabled
                // is only assigned when it actually changes.
                if (this.target[i] == null || isLogin == this.target[i].enabled) continue;
                this.target[i].enabled = isLogin;
            }
        }

        protected void OnClick()
        {
            if (!DiamondShop.FacebookFlag)
            {
                return;
            }
            if (FB.IsLoggedIn)
            {
                FacebookManager.Logout();
            }
            else
            {
                FacebookManager.Login();
            }
        }
    }
}
