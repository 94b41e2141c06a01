// Plain stand-in for the React behaviour-tree plug-in's Reactor component (in the global namespace, where the
// game's EnemyFleetAI.cs finds it): the game only removes it from a unit; it runs no behaviour tree.
using UnityEngine;

public class Reactor : MonoBehaviour
{
}
