/*
 * Gives each listed sprite renderer a random colour on enable or on demand; Kid refills the list
 * from its child sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using NaughtyAttributes;
public class Skin : MonoBehaviour
{
    [SerializeField] private List<SpriteRenderer> AllSkin;

    private void OnEnable()
    {
        SetSkin();
    }

    public void ClearSkin()
    {
        AllSkin.Clear();
    }

    public void AddSkin(SpriteRenderer skin)
    {
        AllSkin.Add(skin);
    }
    [Button("切换衣服")]
    public void SetSkin()
    {
        foreach (var item in AllSkin)
        {
            // Each channel is drawn from 0 to 1. The three-argument Color constructor leaves alpha
            // at 1, so the sprites stay opaque.
            item.color = new Color(UnityEngine.Random.Range(0, 1f), UnityEngine.Random.Range(0, 1f), UnityEngine.Random.Range(0, 1f));
        }
    }
}
