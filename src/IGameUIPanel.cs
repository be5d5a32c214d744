/// <summary>
/// A panel that can be shown again by the panel it opened (see GameUIPanel.Back).
/// </summary>
public interface IGameUIPanel
{
    void Show();
}
