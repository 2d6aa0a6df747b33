using UnityEngine;
/// <summary>
/// 佣兵分类
/// Mercenary category. It fills its entries on Start.
/// </summary>
public class ShopMercenary : ShopCategory
{
    void Start()
    {
        Refresh();
    }
    void Update()
    {

    }
}
