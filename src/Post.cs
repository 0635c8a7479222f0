using UnityEngine;

/// <summary>
/// Each post points to at most one next post, forming a chain.
/// </summary>
public class Post : MonoBehaviour
{
    /// <summary>
    /// Null ends the chain; assign in the Inspector or at runtime.
    /// </summary>
    public Post Link;
	// Use this for initialization
	void Start ()
    {
		
	}

	// Update is called once per frame
	void Update ()
    {
		
	}
}
