using UnityEngine;

/// <summary>
/// Helper sold in the shop; zombies and their thrown heads lower its health.
/// </summary>
public class Garry : MonoBehaviour {
  public float healt = 100;
}
