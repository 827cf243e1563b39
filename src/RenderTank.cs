using UnityEngine;

/// <summary>
/// A tank model in a garage slot, with the character it shows and the box that covers it until it
/// is bought.
/// </summary>
public class RenderTank : MonoBehaviour
{
    public FG_Struct.CharacterInfo m_CharacterInfo = new FG_Struct.CharacterInfo();
    public GameObject BoxInstance;

    private bool _isBuyTank = false;

    public bool IsBuyTank()
    {
        return _isBuyTank;
    }

    public void SetBuyTank(bool isBuy)
    {
        _isBuyTank = isBuy;
        BoxInstance.SetActive(!isBuy);
    }
}
