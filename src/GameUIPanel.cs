/*
 * Base for UI panels: Show and Hide route to overridable OnShow and OnHide, and Show(previous)
 * remembers a panel that Back reshows before hiding this one.
 */
using UnityEngine;

public class GameUIPanel : MonoBehaviour,IGameUIPanel
{
    public Canvas m_Canvas;
    private IGameUIPanel mPreviousPanel;
    public Transform Panel {
        get
        {
            return transform;
        }
    }
    public void Show()
    {
        OnShow();
    }
    public void Hide()
    {
        OnHide();
    }
    protected virtual void OnShow()
    {
        Panel.gameObject.SetActive(true);
        // OnShow requires m_Canvas to be assigned; the canvas is switched on only when it is not
        // already active in the hierarchy.
        if (!m_Canvas.gameObject.activeInHierarchy)
        {
            m_Canvas.gameObject.SetActive(true);
        }
    }
    protected virtual void OnHide()
    {
        Panel.gameObject.SetActive(false);
    }

    public void Show(IGameUIPanel pPrevious)
    {
        mPreviousPanel = pPrevious;
        Show();
    }

    public void Back()
    {
        if(mPreviousPanel != null)
        {
            mPreviousPanel.Show();
        }
        Hide();
    }
}
