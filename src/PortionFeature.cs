/*
 * A global string value that also carries a sprite icon.
 */
using TalroDor.Internal;
using UnityEngine;

public class PortionFeature : GlobalString
{
    public Sprite icon;
}
