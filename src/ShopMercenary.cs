using UnityEngine;
/// <summary>
/// 佣兵分类
/// </summary>
public class ShopMercenary : ShopCategory
{
    /// <summary>
    /// Mercenary category. It fills its entries on Start.
    /// </summary>
    void Start()
    {
        Refresh();
    }
    void Update()
    {

    }
}
