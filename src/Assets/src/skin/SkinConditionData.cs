/// <summary>
/// Holds the player's game and login counters that skin unlock rules compare against; SkinMgr
/// updates it and saves it as JSON.
/// </summary>
public class SkinConditionData
{
    public int OneGameKills;
    public int AllKills;
    public int OneGameCoin;
    public int AllCoin;
    public int HeightestCoin;
    public int ConsecutiveWin;
    public int AllWin;
    public int AllloginTimes=1;
    public int OneGameLv;
    public double OneGameVolum;
    public int Phase;
    public int TodayGameTimes;
    public int AllGameTimes;
    public long LoginTime;
}
