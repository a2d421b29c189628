using UnityEngine;

/// <summary>
/// The camera's look-at target. parking only finds it in the scene.
/// </summary>
public class lookAt : MonoBehaviour {
}
