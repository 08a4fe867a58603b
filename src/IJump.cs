/*
 * Contract for a jump flag, a jump strength and a Jump method that takes a vector.
 */
using UnityEngine;

public interface IJump {
    bool CanJump { get; set; }

    [Tooltip("跳跃强度")]
    float JumpStrenth { get; set; }

    void Jump(Vector2 strenth);
}
