/*
 * Caches the same GameObject's PlayerController at Start; FixedUpdate does nothing.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour {

    public PlayerController PlayerController;

    private void Start()
    {
        PlayerController = transform.GetComponent<PlayerController>();
    }

    private void FixedUpdate()
    {
    }
}
