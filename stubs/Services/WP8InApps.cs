// Stand-in for the Windows Phone billing plugin (WP8PurchaseCodes, WP8ProductTemplate,
// WP8InAppPurchasesManager): nothing is on sale or bought; the product list stays empty unless a
// caller adds to it.
using System.Collections.Generic;

public enum WP8PurchaseCodes
{
	SUCCESS,
	USER_CANCELLED,
}

public class WP8ProductTemplate
{
}

public class WP8InAppPurchasesManager
{
	public static WP8InAppPurchasesManager instance { get; private set; } = new WP8InAppPurchasesManager();

	public List<WP8ProductTemplate> products { get; } = new List<WP8ProductTemplate>();

	internal static void Reset()
	{
		instance = new WP8InAppPurchasesManager();
	}
}
