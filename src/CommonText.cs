/// <summary>
/// Static text IDs; the fields are not readonly, so any code can reassign them.
/// </summary>
public class CommonText
{
    public static int BattleWinTextID = 20000;//探险结束探险家战斗获得胜利时说的话
    public static int BattleLoseTextID = 20001;//探险结束探险家战斗失败时说的话
}
