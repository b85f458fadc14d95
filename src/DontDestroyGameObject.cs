/*
 * Keeps the GameObject carrying this component alive across scene loads, starting from Awake.
 */
using UnityEngine;

public class DontDestroyGameObject : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad( gameObject );
    }
}
