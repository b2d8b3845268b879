// Stand-in for the third-person controller asset's input component: UIScript only turns it on.
using UnityEngine;

public class vThirdPersonInput : MonoBehaviour { }
