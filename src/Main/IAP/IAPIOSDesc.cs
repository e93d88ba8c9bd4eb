/*
 * Maps each in-app product enum value to a store product ID string and back, using one static
 * table for both directions. GetMarketID scans the table for the product and returns its paired
 * ID, while GetProduct scans for the ID string and returns its product. Both throw
 * ArgumentException when no row matches, so callers must pass values that are listed here.
 */
using DefineStruct;
using static Purchaser;

public class IAPIOSDesc : Purchaser.IAPProductDesc
{
    /// <summary>
    /// Rows are searched top to bottom and the first match wins, so every product and every ID must
    /// appear once. Otherwise a later row is never reached. For example, GEM100 maps to "gem100",
    /// and "gem100" maps back to GEM100.
    /// </summary>
    private static Tuple<IAPProduct, string>[] Datas = new[]
        {
			new Tuple<IAPProduct, string>(IAPProduct.GEM20, "gem20"),
            new Tuple<IAPProduct, string>(IAPProduct.GEM100, "gem100"),
            new Tuple<IAPProduct, string>(IAPProduct.GEM220, "gem220"),
            new Tuple<IAPProduct, string>(IAPProduct.GEM480, "gem480"),
            new Tuple<IAPProduct, string>(IAPProduct.GEM1300, "gem1300"),
            new Tuple<IAPProduct, string>(IAPProduct.GEM2800, "gem2800"),
            
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_FAIRY_1, "package.fairy.1"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_1, "package.battlesupport.1"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_2, "package.battlesupport.2"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_3, "package.battlesupport.3"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_4, "package.battlesupport.4"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_EVENT_1, "package.event.1"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_FAIRY_2, "package.fairy.2"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_GOLD_1, "package.gold.1"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BUFF_1, "package.buff.1"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BUFF_2, "package.buff.2"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BUFF_3, "package.buff.3"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_HEROSTAR_1, "package.herostar.1"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_HEROSTAR_2, "package.herostar.2"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_HEROSTAR_3, "package.herostar.3"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_HEROSTAR_4, "package.herostar.4"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_HEROSTAR_5, "package.herostar.5"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_HEROSTAR_MASTER, "package.herostar.master"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_ARTIFACT, "package.artifact.1"),
        };

    
    /// <summary>
    /// Linear search over the table, which is fine at this table size.
    /// </summary>
    public override string GetMarketID(Purchaser.IAPProduct product)
    {
        foreach (var data in Datas)
        {
            if (data.first == product)
            {
                return data.second;
            }
        }
        // Products without a row end here. For example, NUMBER_OF_PRODUCTS is not in the table, so
        // passing it throws.
        throw new System.ArgumentException();
    }

    /// <summary>
    /// This is the reverse lookup, and it is not part of the base override.
    /// </summary>
    public Purchaser.IAPProduct GetProduct(string marketId)
    {
        foreach (var data in Datas)
        {
            // String == is ordinal and case-sensitive, so "Gem100" does not match "gem100".
            if (data.second == marketId)
            {
                return data.first;
            }
        }

        // An unknown, differently cased or null ID reaches this throw, because no row holds a null
        // ID.
        throw new System.ArgumentException();
    }
}
