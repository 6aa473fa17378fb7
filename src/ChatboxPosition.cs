/*
 * Moves this object to the target transform's position every frame.
 */
using UnityEngine;
using TMPro;

public class ChatboxPosition : MonoBehaviour
{
    public Transform position;
    void Update()
    {
        transform.position = position.position;
    }
}
