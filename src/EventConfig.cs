/// <summary>
/// String keys for the event manager; PlayerData passes several of them to Execute, and because the
/// fields are static but not readonly, reassigning one changes the name that is raised.
/// </summary>
public class EventConfig
{
    public static string UPDATE_GOLD = "UpdateGold";
    public static string UPDATE_PLAYER_INFO = "UpdatePlayerInfo";

    public static string GOTO_EXPLORE = "GotoExplore";
    public static string COMBACKEXPLORE = "ComebackExplore";
    public static string GETED_REWARD = "GetedReward";
    public static string END_OF_REST = "EndOfRest";
    public static string UPDATE_STAGE = "UpdateStage";

    public static string SELECTED_SUPPLY = "SelectedSupply";
    public static string SELECTED_ITEM = "SelectedItem";
}
