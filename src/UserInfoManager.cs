/// <summary>
/// The signed-in user's data, as the server last sent it, and the tank chosen in the garage.
/// </summary>
public class UserInfoManager
{
    public static readonly UserInfoManager Instance = new UserInfoManager();

    public FG_Struct.UserInfo m_UserInfo = new FG_Struct.UserInfo();
    public FG_Struct.CharacterInfoList m_CharacterList = new FG_Struct.CharacterInfoList();
    public FG_Struct.InventoryInfo m_InventoryInfo = new FG_Struct.InventoryInfo();
    public int m_selectTank = 0;
}
