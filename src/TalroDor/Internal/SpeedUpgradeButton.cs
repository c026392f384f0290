/*
 * An UpgradeButton subtype that adds no members of its own.
 */
using UnityEngine;

namespace TalroDor.Internal {
    public class SpeedUpgradeButton : UpgradeButton {
    }
}
