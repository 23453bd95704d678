/*
 * Serializable in-app product list. Each entry has a name, gold, a type, Android and iOS product
 * ids, a consumable flag, and dress and etc skin numbers.
 */
using System.Collections.Generic;

[System.Serializable]
public class TableContext_Shop
{
    public class InAPP_Node
    {
        public int index;
        public string goods_name;
        public int gold;
        public int type;
        public string android_id;
        public string ios_id;
        public bool consumable;

        public int dress_skin;
        public int etc_skin;
    }

    public List<InAPP_Node> shop_list = new List<InAPP_Node>();
}
