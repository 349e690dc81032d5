// Stand-in for the camera's chromatic aberration image effect: keeps its strength; renders nothing.
using UnityEngine;

public class ChromaticAbberation : MonoBehaviour
{
    public float ChromaticAberration = 0.5f;
}
