using UnityEngine;

/// <summary>
/// Helper sold in the shop; zombies and their thrown heads lower its health.
/// </summary>
public class Pattrik : MonoBehaviour {
  public float healt = 100;
}
