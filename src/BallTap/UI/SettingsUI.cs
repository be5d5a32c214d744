/*
 * Panel whose back button shows the panel passed to Show(previous), if any, then hides itself.
 */
using UnityEngine;

namespace BallTap.UI
{
    public class SettingsUI : GameUIPanel
    {
        public void BackBtn_OnClick()
        {
            Back();
        }
    }
}
