/// <summary>
/// One friend in a QQ rank list.
/// </summary>
public class QQRankItem
{
    public string openId;
    public long rank;
    public decimal golds;
    public string image;
    public string nickName;
    public bool IsMe;
}
