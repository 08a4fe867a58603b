/*
 * Deals damage when this trigger collider touches an object on a layer in AttackAim: it checks the
 * enable flag, finds the target's Health, skips thrown targets still in the air, subtracts damage,
 * then lets the first IGetAttacked component accept the hit before raising onAttack and
 * AttackedEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class Attack : MonoBehaviour
{
    [SerializeField] public LayerMask AttackAim;
    [SerializeField] float damage = 1;
    bool isAttack = true;
    System.Action<int> onAttack;      //攻击到东西
    public UnityEvent AttackedEvent;
    /// <summary>
    /// 设定攻击状态
    /// </summary>
    public void SetAttackEnble(bool va)
    {
        isAttack = va;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        //不能攻击则离开
        if (!isAttack)
            return;
        //目标掩码检查
        if ((AttackAim.value & (1 << other.gameObject.layer)) != 0)
        {
            var toID = other.gameObject.GetInstanceID();
            Debug.Log($"撞到目标!{other.gameObject.name},id:{toID}");
            // 获得组件看看能不能受到攻击
            if (!PrefabCenter.Instance.TryGetIntefaceComponent<Health>(toID, out var healths))
                return;
            var health = healths[0];
            //被投掷的不吃攻击
            if (PrefabCenter.Instance.TryGetIntefaceComponent<CanBeThrow>(toID, out var canBeThrows) && canBeThrows[0].IsSky)
                return;

            //没空血则受到攻击
            if (health != null && health.CurrentHealth > 0 && health.Dodelta(damage) == true)//扣血
            {
                // The callbacks run only when GetAttack returns true.
                if (PrefabCenter.Instance.GetIntefaceComponent<IGetAttacked>(toID)[0].GetAttack(new IGetAttacked.AttackerData(this.gameObject.GetInstanceID(), 1, transform.position, Vector2.down, 1)))
                {
                    onAttack?.Invoke(toID);
                    AttackedEvent?.Invoke();
                }
            }
        }
    }
    /// <summary>
    /// Handlers receive the hit target's instance ID.
    /// </summary>
    public void OnAttackRegist(System.Action<int> action)
    {
        onAttack += action;
    }
}
