/*
 * Turns this object every frame so that it faces the assigned player transform.
 */
using UnityEngine;

public class PlayerFocusLight : MonoBehaviour
{
    public Transform player;

    private Transform _transform;

    void Start()
    {
        _transform = transform;
    }

    void Update()
    {
        LookAtPlayer();
    }

    void LookAtPlayer()
    {
        _transform.LookAt(player);
    }
}
