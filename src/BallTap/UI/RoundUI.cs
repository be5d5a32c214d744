/*
 * Panel that writes score text into its Text field and lazily looks up the Animator on that
 * field's object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BallTap.UI
{
    public class RoundUI : GameUIPanel
    {
        public Text m_ScoreUI;
        private Animator mScoreAnimator;
        /// <summary>
        /// Fetched with GetComponent on first access and cached; later reads reuse the cached
        /// reference.
        /// </summary>
        private Animator ScoreAnimator{
            get
            {
                if(mScoreAnimator == null)
                {
                    mScoreAnimator = m_ScoreUI.GetComponent<Animator>();
                }
                return mScoreAnimator;
            }
        }
        public void SetScore(string pScoreText)
        {
            m_ScoreUI.text = pScoreText;
        }
    }
}
