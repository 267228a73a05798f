using System.Collections.Generic;

/// <summary>
/// A QQ friend rank list in the server's order, with the player's own entry.
/// </summary>
public class QQRank
{
    public QQRankItem myRankItem;

    public List<QQRankItem> items = new List<QQRankItem>();

    public void addItem(QQRankItem item)
    {
        items.Add(item);
    }
}
