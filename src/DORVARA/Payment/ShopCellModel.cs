using UnityEngine;

namespace DORVARA.Payment
{
    /// <summary>
    /// The widgets of one shop row.
    /// </summary>
    public class ShopCellModel
    {
        public GameObject CellObject;
        public UISprite CellBg;
        public UISprite Icon;
        public UILabel NameLabel;
        public UILabel DictLabel;
    }
}
