// Stand-in for the Windows Phone plugin's preview base class (WPNFeaturePreview): a plain MonoBehaviour.
using UnityEngine;

public class WPNFeaturePreview : MonoBehaviour
{
}
