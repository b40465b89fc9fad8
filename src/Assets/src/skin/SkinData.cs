/// <summary>
/// One owned skin's id plus its selected, new and popup-shown flags.
/// </summary>
public class SkinData
{
    public int id;
    public bool isNew;
    public bool isChoose;

    public bool isShowedPop;
}
