/*
 * Adds nothing to GameUIPanel; it shows, hides and goes back exactly as the base does.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BallTap.UI
{
    public class PauseUI : GameUIPanel
    {
    }
}
