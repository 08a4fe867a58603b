/*
 * Ability-card buttons: AbilityCard assets hold a name, sprite and description, and each Ability
 * picks one name from a fixed dropdown and shows the matching card's sprite. On Select it asks the
 * AbilityManager, found by object name, whether the ability was taken, and tints itself red if so
 * and white otherwise.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

using UnityEngine.UI;
[CreateAssetMenu(fileName =nameof(AbilityCard),menuName = "ScriptableObject/"+nameof(AbilityCard),order = 0)]
public class AbilityCard : ScriptableObject
{
    public string name;
    public Sprite image;
    public string info;
}

public class Ability : MonoBehaviour
{
    private Image _image;

    private List<string> AllAbilityName
    {
        get =>new List<string>(){"Speed","Strong","SchoolBus","Hold","Throw","Rivive","Gun"};
    }
    [SerializeField]
    [DropDownList(nameof(AllAbilityName))]
    private string abilityName;

    public string AbilityName => abilityName;

    private void OnValidate()
    {
      SetInmage();
    }

    public void SetInmage()
    {
        Debug.Log($"abilityName:{abilityName}");
        _image = GetComponent<Image>();
        // Loads the asset at Resources/AbilityCard/<abilityName>, so "Gun" loads AbilityCard/Gun;
        // if no AbilityCard is found there, the sprite becomes null.
        _image.sprite = (Resources.Load("AbilityCard/"+abilityName) as AbilityCard)?.image;
    }

    void Awake()
    {
        _image = GetComponent<Image>();
    }

    private AbilityManager _abilityManager;
    private void Start()
    {
        _abilityManager = GameObject.Find("AbilityManager").GetComponent<AbilityManager>();
    }

    public void Select()
    {
        if (_abilityManager.AddAAbility(abilityName))
        {
            _image.color = Color.red;
        }
        else
        {
            _image.color = Color.white;
        }
    }

    public void ShowSelect()
    {
        _image.color = Color.red;
    }
}
