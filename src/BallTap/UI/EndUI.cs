/*
 * Panel whose start button hides it and shows the linked start panel through plain Show, which
 * leaves that panel's stored previous panel unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BallTap.UI
{
    public class EndUI : GameUIPanel
    {
        public Text m_ScoreText;
        public Text m_CoinText;
        public Text m_BestScoreText;
        public Text m_BallCountText;
        public GameUIPanel m_StartUIPanel;

        public void StartBtn_OnClick()
        {
            Hide();
            m_StartUIPanel.Show();
        }
        protected override void OnShow()
        {
            base.OnShow();
        }
    }
}
