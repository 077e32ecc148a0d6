// Stand-in for the CCText text-mesh plug-in: the text a label shows.
using UnityEngine;

public class CCText : MonoBehaviour
{
	public string Text;
}
