using UnityEngine;

/// <summary>
/// No behaviour yet; movement is handled in Man.
/// </summary>
public class MoveComponent : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
