/*
 * Shows or hides a set of GameObjects and a box collider according to whether the player is logged
 * into Facebook. If FacebookManager is not initialized on enable, the first update is deferred to
 * a per-frame poll. A click logs in, or just hides this object if already logged in. A successful
 * login grants a one-time bonus of 3 diamond points and saves it. Separately, Update hides the
 * toggles, collider and balloon on every frame while DiamondShop.FacebookFlag is false.
 */
using System;
using System.Collections.Generic;

namespace Cross
{
    using UnityEngine;

    public class FacebookLoginButtonCustom : MonoBehaviour
    {
        [SerializeField]
        protected GameObject baloon = null;
        [SerializeField]
        protected BoxCollider boxCollider;
        [SerializeField]
        protected List<GameObject> toggle;
        /// <summary>
        /// Deferred check installed by OnEnable when FacebookManager is not ready. Update invokes
        /// it each frame until it clears itself and runs Switch.
        /// </summary>
        protected Action update;

        protected void OnEnable()
        {
            if (FacebookManager.Initialized)
            {
                Switch();
            }
            else
            {
                update = () =>
                {
                    if (FacebookManager.Initialized)
                    {
                        // Cleared before Switch so the poll fires only once per enable.
                        this.update = null;
                        Switch();
                    }
                };
            }
        }

        protected void Update()
        {
            if (this.update != null)
            {
                this.update();
            }

            // Runs every frame after the deferred check, so with the flag off it overrides
            // whatever Switch has just shown.
            if (!DiamondShop.FacebookFlag)
            {
                for (int i = 0, j = toggle.Count; i < j; i++)
                {
                    if (toggle[i] == null) continue;
                    toggle[i].SetActive(false);
                    boxCollider.enabled = false;
                }

                if (baloon != null)
                {
                    baloon.SetActive(false);
                }
            }
        }

        protected void OnClick()
        {
            if (FB.IsLoggedIn)
            {
                gameObject.SetActive(false);
            }
            else
            {
                FacebookManager.Login(result =>
                {
                    if (FB.IsLoggedIn)
                    {
                        if (this != null && gameObject != null)
                        {
                            gameObject.SetActive(false);
                        }
                        this.LoginComplete();
                    }
                });
            }
        }

        protected void LoginComplete()
        {
            // One-time bonus: when facebookFirstLogin is 0 it becomes 1, diamondPoint rises by 3
            // and the data is saved. A second login sees 1 and adds nothing, and the bonus is
            // skipped entirely while LoadUserStatusFirst is true.
            if (SaveData.instance.data.facebookFirstLogin == 0 && !MainManager.instance.LoadUserStatusFirst)
            {
                SaveData.instance.data.facebookFirstLogin = 1;
                SaveData.instance.data.diamondPoint += 3;
                SaveData.instance.Save();
            }

            this.Switch();
        }

        private void Switch()
        {
            if (toggle != null && toggle.Count > 0)
            {
                // Toggles are visible only while logged out, and the collider follows them. The
                // collider is assigned inside the loop, so it is left unchanged when every entry
                // is null.
                bool login = !FB.IsLoggedIn;

                for (int i = 0, j = toggle.Count; i < j; i++)
                {
                    if (toggle[i] == null) continue;
                    toggle[i].SetActive(login);
                    boxCollider.enabled = login;
                }
            }

            // Only an already-active balloon is considered; it is hidden once the bonus has been
            // claimed or LoadUserStatusFirst is set.
            if (baloon != null && baloon.activeSelf)
            {
                if (SaveData.instance.data.facebookFirstLogin != 0 || MainManager.instance.LoadUserStatusFirst)
                {
                    baloon.SetActive(false);
                }
            }
        }
    }
}
