/*
 * Contract that exposes a Rigidbody2D and a flag for whether gravity applies.
 */
using UnityEngine;

public interface IGravity {

    Rigidbody2D rigidbody2D { get; set; }
    bool HaveGravity { get; set; }
}
