/*
 * Boarding seats on the bus. While seating is enabled and the tagged Player is within 5 units, an
 * icon shows, and the Eat input seats the first kid within findKidArea that isn't already sitting;
 * CancelEat stands up the most recently seated one. Passengers are parented to the seat transforms
 * in order, tracked by instance id, and despawned with the bus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using Lean.Pool;
using MMTM;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.InputSystem;
using Random = UnityEngine.Random;

//巴士的座位
public class Seat : MonoBehaviour,IOnDespawn
{
   public List<Transform> allSeats;
   /// <summary>
   /// Instance ids in seating order; index always equals this list's count, because adding,
   /// removing and OnEnable change both together.
   /// </summary>
   [NaughtyAttributes.HorizontalLineAttribute(2, color:EColor.Green)] private List<int> passenger; //乘客的实例id
   [SerializeField]
   LayerMask aimLayer=3;
   public GameObject icon;
   private int index=0;
   private PlayerInput _playerInput;
   [SerializeField] float findKidArea;
   private bool canUse=true;
   private bool isNearPlayer;
   private Transform player;
   [SoundGroup,SerializeField][HorizontalLine(2,color:EColor.Yellow),]private string sitAuido;
   void Awake()
   {
      passenger=new List<int>();

      _playerInput=new PlayerInput();
      _playerInput.Enable();
      _playerInput.Player.Eat.performed+=Use;
      _playerInput.Player.CancelEat.performed+=CancelEat;
      player = GameObject.FindWithTag("Player").transform;
   }

   public void SetEnble(bool va)
   {
      canUse = va;
   }
   void Use(InputAction.CallbackContext c)
   {
      if (!isNearPlayer)
      {
         return;
      }

      if (!canUse)
      {
         return;
      }
     // Picks the first overlapping collider whose ISit isn't sitting; the result is null when none
     // qualify.
     var obj= Physics2D.OverlapCircleAll(transform.position,findKidArea,aimLayer).FirstOrDefault(p => !PrefabCenter.Instance.GetIntefaceComponent<ISit>(p.gameObject.GetInstanceID())[0].IsSit);
     if (obj!=null)
     {
        AddPassenger(obj.gameObject.GetInstanceID());
     }
      
   }
   void CancelEat(InputAction.CallbackContext c)
   {
      if (!isNearPlayer)
      {
         return;
      }
      RemovePassenger();
   }

   public void AddPassenger(int aiminstanceid)
   {
      // Refuses when every seat is taken, for example 4 seats and 4 passengers, or when the target
      // already sits.
      if (passenger.Count >= allSeats.Count||(PrefabCenter.Instance.TryGetIntefaceComponent(aiminstanceid,out List<ISit> aimchildren) &&aimchildren[0].IsSit))
      {
         return;
      }
      Transform aim = PrefabCenter.Instance.GetIntefaceComponent<Transform>(aiminstanceid)[0];
      // index selects the next empty seat: the first passenger goes to allSeats[0], the second to
      // allSeats[1].
      aim.parent = allSeats[index];
      aim.localPosition=Vector3.zero;
      aimchildren[0].Sit();
      MasterAudio.PlaySound3DAtVector3(sitAuido,aim.position);
      passenger.Add(aiminstanceid);
      index++;

   }

   public void RemovePassenger()
   {  if (passenger.Count <= 0)
      {
         return;
      }
      // Undoes the last seating: the last passenger is detached and stood up, and the decrement
      // frees that seat for the next boarding.
      PrefabCenter.Instance.GetIntefaceComponent<Transform>(passenger[index-1])[0].parent = null;
      PrefabCenter.Instance.GetIntefaceComponent<ISit>(passenger[index-1])[0].StandUp();
      passenger.RemoveAt(index-1);
      index--;
   }
   void Update()
   {
      if (canUse&&Vector2.Distance(player.position, transform.position) < 5f)
      {
         isNearPlayer = true;
         icon.SetActive(true);
      }
      else
      {
         isNearPlayer = false;
         icon.SetActive(false);
      }
   }

   /// <summary>
   /// Each time the bus is enabled, seating restarts empty from the first seat.
   /// </summary>
   private void OnEnable()
   {
      index = 0;
      passenger.Clear();
   }

   /// <summary>
   /// The input actions are created per seat in Awake, so they are disabled and disposed here.
   /// </summary>
   private void OnDestroy()
   {
      _playerInput.Disable();
      _playerInput.Dispose();
   }

   private void OnDrawGizmosSelected()
   {
      Gizmos.DrawWireSphere(transform.position,findKidArea);
   }

   public void OnDespawn()
   {
      // On despawn, every object parented under a seat is returned to the pool; a failure is
      // logged with the object's name and rethrown.
      foreach (var seat in allSeats)
      {
       var childrenSeat=  MyTools.GetAllChildren(seat, 0);
       if (childrenSeat.Count > 0)
       {
           foreach (var chd in childrenSeat)
           {
               try
               {
                   LeanPool.Despawn(PrefabCenter.Instance.GetGameObj(chd.gameObject.GetInstanceID()));
                   MyDebug.Log("消失孩子:"+chd.gameObject.name);
               }
               catch (Exception e)
               {
                  MyDebug.Log("消失孩子出错:"+chd.gameObject.name);
                  throw;
               }
               
           }
           
       }
      }
      MyDebug.Log("消失车");
   }

   public Action onDespawn { get; set; }
   public Action onDespawnClear { get; set; }
}
