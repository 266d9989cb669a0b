using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Always reports success, and reads its products from WP8InAppPurchasesManager.instance each time
/// they are accessed.
/// </summary>
public class WP8_InAppsInitResult : WP8_Result {

	public WP8_InAppsInitResult():base(true) {}

	public List<WP8ProductTemplate> products {
		get {
			return WP8InAppPurchasesManager.instance.products;
		}
	}
}
