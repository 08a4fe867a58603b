/*
 * Accepts every hit, so Attack raises its callbacks for this target.
 */
using UnityEngine;

public class GetAttackable : MonoBehaviour, IGetAttacked
{
    public IGetAttacked.AttackerData GetAttackerData_ { get ; set ; }

    public bool GetAttack(IGetAttacked.AttackerData gettackData)
    {
        return true;
    }
}
