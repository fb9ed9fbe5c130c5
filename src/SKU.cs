/*
 * Exposes a fixed app store identifier string through a static property.
 */
using UnityEngine;

public class SKU : MonoBehaviour {
  public static string appId {
    get {
      return "YOUR_APP_STORE_ID"; 
    }
  }
}
