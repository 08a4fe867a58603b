using UnityEngine;

public interface IGetAttacked
{
    public struct AttackerData
    {
        public int end_attacker_instanceid;
        public int attackType;
        public Vector3 position;
        public Vector2 direction;
        public int power;

        public AttackerData(int attackerInstanceId, int attackType_, Vector3 position_, Vector2 direction_, int power_)
        {
            end_attacker_instanceid = attackerInstanceId;
            attackType = attackType_;
            position = position_;
            direction = direction_;
            power = power_;
        }
    }

    AttackerData GetAttackerData_ { get; set; }
    bool GetAttack(AttackerData gettackData);
}
