using UnityEngine;

/// <summary>
/// Base of the panels with enter and exit animations. A button records nextState and sets the
/// exit trigger; the exit clip ends in OnExit, which applies nextState.
/// </summary>
public class BasePanel : MonoBehaviour
{
    protected const string Exit_Trigger = "Exit";

    protected Animator animator;
    protected bool canClick = true;
    protected GameStatus.GameState nextState;

    public virtual void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        canClick = true;
        OnEnter();
    }

    protected virtual void OnEnter()
    {
    }

    /// <summary>
    /// Animation event at the end of an exit clip.
    /// </summary>
    protected virtual void OnExit()
    {
        GameStatus.currentState = nextState;
    }

    /// <summary>
    /// Animation event at the end of an open clip: clicks are let through again.
    /// </summary>
    public void OnOpenEnd()
    {
        canClick = true;
    }
}
