/// <summary>
/// Holds string identifiers for seven point-purchase products, one constant per point amount from
/// 1,000 up to 100,000.
/// </summary>
public static class PointsPurchaseCodes
{
    /// <summary>
    /// Each value is its constant's name in lowercase, so the two stay readable side by side.
    /// </summary>
    public const string SKU_ADD_1000_Points = "sku_add_1000_points";
    public const string SKU_ADD_2500_Points = "sku_add_2500_points";
    public const string SKU_ADD_5000_Points = "sku_add_5000_points";
    public const string SKU_ADD_10000_Points = "sku_add_10000_points";
    public const string SKU_ADD_25000_Points = "sku_add_25000_points";
    public const string SKU_ADD_50000_Points = "sku_add_50000_points";
    public const string SKU_ADD_100000_Points = "sku_add_100000_points";
}
