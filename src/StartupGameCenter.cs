using UnityEngine;

/// <summary>
/// The game center's place on the shop; the shop only fetches it.
/// </summary>
public class StartupGameCenter : MonoBehaviour
{
}
