// Stand-in for the Puppet2D plug-in's global control: only the flip the scripts set and read.
using UnityEngine;

public class Puppet2D_GlobalControl : MonoBehaviour
{
	public bool flip;
}
