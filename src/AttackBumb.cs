/*
 * Damages objects on the AttackAim layers that it touches while attacking is enabled. A hit is
 * skipped when the target's CanBeThrow reports IsSky; otherwise the target's IHealth takes the
 * damage and its IGetAttacked is notified. If that notification is accepted and health reached
 * zero, the kid is parented under this object at attackKidPos's height, recorded, and marked with
 * a shake, a sound and BeHit. Registered onAttack listeners then receive the target id. OnSpawn
 * despawns the kids carried from the previous use and removes them from the pass sign's list.
 */
using UnityEngine;
using NaughtyAttributes;
using Lean.Pool;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;

public class AttackBumb : MonoBehaviour, IOnSpawn
{
    [SerializeField] private float damage = 1;
    public string SoundName = "HitKid";
    [SerializeField] public LayerMask AttackAim;
    [Label("撞到孩子以后孩子的y坐标纠正")]
    public Transform attackKidPos;
    private bool isAttack = true;
    public ShakePreset HurtKidShake;


    private AudioManager _audioManager;
    public void SetAttackEnble(bool va)
    {
        isAttack = va;
    }

    private void Awake()
    {
        _audioManager = GetComponent<AudioManager>();
    }


    List<GameObject> Kids;
   
    void OnTriggerEnter2D(Collider2D other)
    {
        if (!isAttack)
            return;
        // Layer-mask test: a layer 3 object checks bit 1 << 3 = 8, so it counts only when the mask
        // contains that bit.
        if ((AttackAim.value & (1 << other.gameObject.layer)) != 0)
        {
            var objid = other.gameObject.GetInstanceID();
            Debug.Log($"撞到目标!{other.gameObject.name},id:{objid}");
            IHealth takedamage_ = PrefabCenter.Instance.GetIntefaceComponent<IHealth>(objid)[0];
            if(PrefabCenter.Instance.TryGetIntefaceComponent(objid,out List<CanBeThrow> kiddonothurged) &&kiddonothurged[0].IsSky)
            {
                return;
            }

            // CurrentHealth > 0 stops an already dead target from taking more hits, and Dodelta's
            // result gates everything after it.
            if (takedamage_ != null && takedamage_.CurrentHealth > 0 && takedamage_.Dodelta(damage))
            {
                if(PrefabCenter.Instance.GetIntefaceComponent<IGetAttacked>(objid)[0].GetAttack(new IGetAttacked.AttackerData(this.gameObject.GetInstanceID(), 1,transform.position,Vector2.down,1)))
                {
               if (takedamage_.CurrentHealth <= 0)// 杀死了
                {
                    var kidTransform=PrefabCenter.Instance.GetGameObj(objid).transform;
                    kidTransform.parent = transform;
                    kidTransform.position = new Vector3(kidTransform.position.x, attackKidPos.position.y, attackKidPos.position.z);
                    Kids.Add(kidTransform.gameObject);
                    ProCamera2DShake.Instance.Shake(HurtKidShake);
                     _audioManager.PlayAuidoVector3(SoundName);
                    PrefabCenter.Instance.GetIntefaceComponent<Kid>(objid)[0].BeHit();
                }
               onAttack?.Invoke(objid);
                }
                
                
            }
           
        }
    }

    private System.Action<int> onAttack;

    public void OnAttackRegist(System.Action<int> action)
    {
        onAttack += action;
    }
    public void OnSpawn()
    {
        // Kids stays null until the first OnSpawn, which this guard covers; later spawns empty the
        // old list before replacing it with a new one.
        if (Kids != null)
        {
            foreach (var kid in Kids)
          {
              LeanPool.Despawn(kid);
              Sign_Crossing_Pass.instance.RemovePassedKid(kid.GetInstanceID());
          }
        }
       
        Kids = new List<GameObject>();
    }

    public System.Action onSpawn { get; set; }
    public System.Action onSpawnClear { get; set; }
}
