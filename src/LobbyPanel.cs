/*
 * Runs the lobby panel: it starts the ad banner coroutine and steps MainLobby's selected stage
 * through the stage sprites. The stage number is 1-based and wraps around in both directions.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LobbyPanel : MenuPanel
{
    [SerializeField] Sprite[] _stageTexture;
    [SerializeField] Image _currentStageTexture;

    void Start()
    {
        StartCoroutine(Utilities.Singleton<AdmobManager>.s_Instance._BannerShow());
    }

    public void StageNext()
    {
        SoundManager.PlaySound("button");
        Utilities.Singleton<MainLobby>.s_Instance.selectStage++;
        // With 3 sprites, stepping forward from 3 gives 4, which wraps to 1. Sprite index
        // selectStage-1 then shows the first sprite.
        if(Utilities.Singleton<MainLobby>.s_Instance.selectStage > _stageTexture.Length)
        {
            Utilities.Singleton<MainLobby>.s_Instance.selectStage = 1;
        }

        _currentStageTexture.sprite = _stageTexture[Utilities.Singleton<MainLobby>.s_Instance.selectStage - 1];
    }

    public void StagePrev()
    {
        SoundManager.PlaySound("button");
        Utilities.Singleton<MainLobby>.s_Instance.selectStage--;
        // Stepping back from 1 gives 0, which wraps to the last stage, equal to the number of
        // sprites.
        if (Utilities.Singleton<MainLobby>.s_Instance.selectStage < 1)
        {
            Utilities.Singleton<MainLobby>.s_Instance.selectStage = _stageTexture.Length;
        }

        _currentStageTexture.sprite = _stageTexture[Utilities.Singleton<MainLobby>.s_Instance.selectStage - 1];
    }

    public override void Show()
    {
        base.Show();
    }

    public override bool Hide()
    {
        base.Hide();
        return true;
    }
}
