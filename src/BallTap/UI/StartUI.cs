/*
 * Start panel that opens the settings panel in its place and logs a message each time it is shown.
 */
using UnityEngine;

namespace BallTap.UI
{
    public class StartUI : GameUIPanel
    {
        public GameUIPanel m_SettingsUI;

        public void SettingsBtn_OnClick()
        {
            Hide();
            // Passing this lets the settings panel's Back return here.
            m_SettingsUI.Show(this);
        }

        protected override void OnShow()
        {
            base.OnShow();
            Init();
        }
        void Init()
        {
            Debug.Log("StartUI init");
        }

        protected override void OnHide()
        {
            base.OnHide();
        }
    }
}
