/*
 * Subclasses CrossPromotionSetup without adding anything, so it behaves exactly like its base.
 */
using UnityEngine;

public class CrosspromotionSettings : CrossPromotionSetup {

}
