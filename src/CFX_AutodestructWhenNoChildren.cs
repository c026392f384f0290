/*
 * A component that adds nothing to its AAParticleSystem base class.
 */
using UnityEngine;
using TalroDor.Internal;

public class CFX_AutodestructWhenNoChildren : AAParticleSystem
{
}
