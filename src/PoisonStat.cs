/*
 * Declares a stat type that adds nothing to StatAbility.
 */
using UnityEngine;

public class PoisonStat : StatAbility 
{
}
