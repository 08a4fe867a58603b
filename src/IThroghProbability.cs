/// <summary>
/// The 0 to 1 range is only stated here, so implementers must clamp values themselves.
/// </summary>
public interface IThroghProbability {
    /// <summary> 穿越概率 范围限制：0~1 </summary>
    float ThroughProbability { get; set; }
}
