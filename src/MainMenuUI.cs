using UnityEngine;

public class MainMenuUI : Utilities.Singleton<MainMenuUI>
{
    [SerializeField] MenuPanel _lobbyPanel;
    [SerializeField] MenuPanel[] _otherPanels;

    /// <summary>
    /// Runs after every panel's own Start, so the hidden panels are ready when they open.
    /// </summary>
    void Start()
    {
        ShowLobbyPanel();
    }

    public void ShowLobbyPanel()
    {
        foreach (MenuPanel panel in _otherPanels)
        {
            panel.Hide();
        }
        _lobbyPanel.Show();
    }
}
