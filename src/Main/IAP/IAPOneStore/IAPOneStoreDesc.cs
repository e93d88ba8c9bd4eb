/*
 * Maps each in-game purchase product to its store product ID string and back, using one static
 * table of pairs. GetMarketID overrides the base description's lookup to go from product to ID,
 * and GetProduct does the reverse. Both scan the same table in order and throw ArgumentException
 * when nothing matches, so every product sold through this store needs a row here.
 */
using DefineStruct;
using static Purchaser;

namespace IAP
{

    public class IAPOneStoreDesc : Purchaser.IAPProductDesc
    {
        /// <summary>
        /// Each of the 24 products and each ID string appears once, so both directions of lookup
        /// are unambiguous. A product without a row makes GetMarketID throw.
        /// </summary>
        private static Tuple<IAPProduct, string>[] Datas = new[]
        {
			new Tuple<IAPProduct, string>(IAPProduct.GEM20, "0910067326"),
            new Tuple<IAPProduct, string>(IAPProduct.GEM100, "0910067327"),
            new Tuple<IAPProduct, string>(IAPProduct.GEM220, "0910067328"),
            new Tuple<IAPProduct, string>(IAPProduct.GEM480, "0910067329"),
            new Tuple<IAPProduct, string>(IAPProduct.GEM1300, "0910067330"),
            new Tuple<IAPProduct, string>(IAPProduct.GEM2800, "0910067331"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_FAIRY_1, "0910067337"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_1, "0910067333"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_2, "0910067334"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_3, "0910067335"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_4, "0910067336"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_EVENT_1, "0910067332"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_FAIRY_2, "0910067338"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_GOLD_1, "0910067339"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BUFF_1, "0910070672"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BUFF_2, "0910070673"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BUFF_3, "0910070674"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_HEROSTAR_1, "0910070675"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_HEROSTAR_2, "0910070676"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_HEROSTAR_3, "0910070677"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_HEROSTAR_4, "0910070678"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_HEROSTAR_5, "0910070679"),
            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_HEROSTAR_MASTER, "0910070680"),

            new Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_ARTIFACT, "0910071576"),
        };

        public override string GetMarketID(Purchaser.IAPProduct product)
        {
            // Linear scan in table order that returns the ID of the first pair whose product
            // matches.
            foreach (var data in Datas)
            {
                if (data.first == product)
                {
                    return data.second;
                }
            }
            // Reached only when the product has no row. The exception carries no message naming
            // the product.
            throw new System.ArgumentException();
        }

        /// <summary>
        /// Not an override, so callers must hold this concrete type to use it. It turns an ID
        /// string back into its product.
        /// </summary>
        public Purchaser.IAPProduct GetProduct(string marketId)
        {
            foreach (var data in Datas)
            {
                // Exact, case-sensitive string comparison. A null or unknown ID matches no row and
                // falls through to the throw.
                if (data.second == marketId)
                {
                    return data.first;
                }
            }
            throw new System.ArgumentException();
        }
    }
}
