/*
 * A character's name plate; ChacaterBase holds one and uses none of its members.
 */
using UnityEngine;

public class ChacaterName : MonoBehaviour
{
}
