/*
 * Bobs the object up and down around its starting height along a sine wave: Speed scales how fast
 * the phase advances, and Range is the amplitude.
 */
using UnityEngine;

public class SimpleBounce : MonoBehaviour
{
    protected Vector2 startPos;
    private float time;

    public float Speed = 5;
    [Range(0, 1)]
    public float Range = 0.1f;

    private void Start()
    {
        startPos = transform.position;
    }

    private void Update()
    {
        Vector3 targetPos = transform.position;

        time += Time.deltaTime * Speed;

        targetPos.y = startPos.y + Mathf.Sin(time) * Range;

        transform.position = targetPos;
    }
}
