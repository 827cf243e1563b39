using UnityEngine;

/// <summary>
/// A screen of the lobby menu; showing and hiding switch its GameObject.
/// </summary>
public class MenuPanel : MonoBehaviour
{
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual bool Hide()
    {
        gameObject.SetActive(false);
        return true;
    }
}
