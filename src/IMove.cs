using UnityEngine;

/// <summary>
/// JudgeMove's return value tells the caller whether the movement really happened, so a blocked
/// move reads as false.
/// </summary>
public interface IMove {
    /// <summary> 基础 </summary>
    Vector2 FaceDirection { get; set; }
    /// <summary> 最大移动速度 </summary>
    float MaxMoveSpeed { get; set; }
    /// <summary> 当前速度 </summary>
    float CurrentMoveSpeed { get; set; }

    /// <summary> 进行移动，并返回是否确实发生移动 </summary>
    /// <param name="direction"> dir * speed = 移动值 </param>
    bool JudgeMove(Vector2 direction, float speed_, int layer);
}
